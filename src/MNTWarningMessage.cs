/*
 * Builds warning-level message records, fixing the record kind to WarningMessage for every path it
 * offers. The short constructors fill the missing owner, node or time with null and pass on to the
 * fullest text-and-time form. Other forms hand the base a notification code with a subject and
 * text, or a notification code with a time and placeholder values. A record can also be rebuilt
 * from a BSTRX item array. The link message codes and the "%WarningMessage%" placeholder name are
 * the only behaviour that differs from the shared message base.
 */
using lorrevia.com.UCS.Common;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Monitor
{
    public class MNTWarningMessage : MNTMessageBase
    {
        //
        //コンストラクタ
        //
        public MNTWarningMessage(WatcherTypeCode inWatcherType,
                string inMessageText)
            : this(inWatcherType, null, null, null, inMessageText, null)
        { }

        /// <summary>
        /// Leaves the node ID and the occurred time null.
        /// </summary>
        public MNTWarningMessage(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD,
                string inMessageText)
            : this(inWatcherType, inOwnerID, inOwnerCD, null, inMessageText, null)
        { }

        public MNTWarningMessage(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inNodeID,
                string inMessageText)
            : this(inWatcherType, inOwnerID, inOwnerCD, inNodeID, inMessageText, null)
        { }

        /// <summary>
        /// Only the occurred time is given; the owner ID, owner code and node ID go on as null.
        /// </summary>
        public MNTWarningMessage(WatcherTypeCode inWatcherType,
                string inMessageText,
                UTCDateTime inOccurredTime)
            : this(inWatcherType, null, null, null, inMessageText, inOccurredTime)
        { }

        public MNTWarningMessage(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD,
                string inMessageText,
                UTCDateTime inOccurredTime)
            : this(inWatcherType, inOwnerID, inOwnerCD, null, inMessageText, inOccurredTime)
        { }

        /// <summary>
        /// Every text-and-time constructor above ends here, so it is the single place where the
        /// record kind is set for that form.
        /// </summary>
        public MNTWarningMessage(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inNodeID,
                string inMessageText,
                UTCDateTime inOccurredTime)
            : base(MonitorRecTypeCode.WarningMessage, inWatcherType, inOwnerID, inOwnerCD, inNodeID, inMessageText, inOccurredTime)
        { }

        /// <summary>
        /// Sends a notification code and a subject with the text, and passes null for the occurred
        /// time.
        /// </summary>
        public MNTWarningMessage(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inNodeID,
                string inNotificationCD, string inSubject, string inMessageText)
            : base(MonitorRecTypeCode.WarningMessage, inWatcherType, inOwnerID, inOwnerCD, inNodeID, inNotificationCD, inSubject, inMessageText, null)
        { }

        public MNTWarningMessage(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inNodeID,
                string inNotificationCD, string inSubject, string inMessageText,
                UTCDateTime inOccurredTime)
            : base(MonitorRecTypeCode.WarningMessage, inWatcherType, inOwnerID, inOwnerCD, inNodeID, inNotificationCD, inSubject, inMessageText, inOccurredTime)
        { }

        /// <summary>
        /// This form has no message text; the content comes from the notification code, filled in
        /// with the given placeholder values.
        /// </summary>
        public MNTWarningMessage(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inNodeID,
                string inNotificationCD,
                UTCDateTime inOccurredTime, AlterString[] inAlterStrings)
            : base(MonitorRecTypeCode.WarningMessage, inWatcherType, inOwnerID, inOwnerCD, inNodeID, inNotificationCD, inOccurredTime, inAlterStrings)
        { }

        /// <summary>
        /// All item parsing is left to the message base.
        /// </summary>
        public MNTWarningMessage(BSTRX inBSTRX)
            : base(inBSTRX)
        { }

        //-------------------------------

        public override string MessageCD_NodeLink
        {
            // Used for messages linked to a node, while the next code is used for messages linked
            // to an owner.
            get { return "0110-030-C"; }
        }

        public override string MessageCD_OwnerLink
        {
            get { return "0110-040-C"; }
        }

        public override AlterString[] GetAlterStrings()
        {
            // The base helper builds the placeholder list under the name "%WarningMessage%".
            return GetAlterStrings4MNTMessageBase("%WarningMessage%");
        }
    }
}

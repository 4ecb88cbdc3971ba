/*
 * Defines the information-message record, which fixes the record type to
 * MonitorRecTypeCode.InformationMessage and passes everything else to MNTMessageBase. The shorter
 * constructors chain to longer ones and fill in null for any owner ID, owner code, node ID or
 * occurred time they leave out. The class supplies its node-link and owner-link message codes, and
 * it builds its placeholders with the base helper under the key %InformationMessage%.
 */
using lorrevia.com.UCS.Common;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Monitor
{
	public class MNTInformationMessage : MNTMessageBase
	{

		#region Constructors
		/// <summary>
		/// With no owner or node this chains through the five-argument constructor and ends at the
		/// base with four nulls: owner ID, owner code, node ID and time.
		/// </summary>
		public MNTInformationMessage(WatcherTypeCode inWatcherType, string inMessageText)
			: this(inWatcherType, null, null, null, inMessageText)
		{
		}

		public MNTInformationMessage(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inMessageText)
			: this(inWatcherType, inOwnerID, inOwnerCD, null, inMessageText)
		{
		}

		public MNTInformationMessage(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inNodeID, string inMessageText)
			: this(inWatcherType, inOwnerID, inOwnerCD, inNodeID, inMessageText , null)
		{
		}

		public MNTInformationMessage(WatcherTypeCode inWatcherType, string inMessageText, UTCDateTime inOccurredTime)
			: this(inWatcherType, null, null, null, inMessageText, inOccurredTime)
		{
		}

		public MNTInformationMessage(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inMessageText, UTCDateTime inOccurredTime)
			: this(inWatcherType, inOwnerID, inOwnerCD, null, inMessageText, inOccurredTime)
		{
		}

		public MNTInformationMessage(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inNodeID, string inMessageText, UTCDateTime inOccurredTime)
			: base(MonitorRecTypeCode.InformationMessage, inWatcherType, inOwnerID, inOwnerCD, inNodeID, inMessageText, inOccurredTime)
		{
		}

		/// <summary>
		/// This path sets a notification code and subject, so MessageCDType is derived from that
		/// code rather than defaulting to System; the occurred time is null.
		/// </summary>
		public MNTInformationMessage(WatcherTypeCode inWatcherType,
			string inOwnerID, string inOwnerCD, string inNodeID, string inNotificationCD, string inSubject, string inMessageText)
			: base(MonitorRecTypeCode.InformationMessage, inWatcherType, inOwnerID, inOwnerCD, inNodeID, inNotificationCD, inSubject, inMessageText, null)
		{
		}

		public MNTInformationMessage(WatcherTypeCode inWatcherType,
			string inOwnerID, string inOwnerCD, string inNodeID, string inNotificationCD, string inSubject, string inMessageText, UTCDateTime inOccurredTime)
			: base(MonitorRecTypeCode.InformationMessage, inWatcherType, inOwnerID, inOwnerCD, inNodeID, inNotificationCD, inSubject, inMessageText, inOccurredTime)
		{
		}

		/// <summary>
		/// This path carries placeholder values instead of text, and the base sets the message text
		/// and subject to empty strings.
		/// </summary>
		public MNTInformationMessage(WatcherTypeCode inWatcherType,
			string inOwnerID, string inOwnerCD, string inNodeID, string inNotificationCD, UTCDateTime inOccurredTime, AlterString[] inAlterStrings)
			: base(MonitorRecTypeCode.InformationMessage, inWatcherType, inOwnerID, inOwnerCD, inNodeID, inNotificationCD, inOccurredTime, inAlterStrings)
		{
		}

		/// <summary>
		/// All fields come from the base reader, which copes with item lists that end before the
		/// later slots.
		/// </summary>
		public MNTInformationMessage(BSTRX inBSTRX)
			: base(inBSTRX)
		{
		}
		#endregion

		#region Override Method
		public override string MessageCD_NodeLink
		{
			get { return "0110-050-D"; }
		}

		public override string MessageCD_OwnerLink
		{
			get { return "0110-060-D"; }
		}

		/// <summary>
		/// The key is used only when the message type is General; Node messages return their stored
		/// placeholders and other types return none.
		/// </summary>
		public override AlterString[] GetAlterStrings()
		{
			return GetAlterStrings4MNTMessageBase("%InformationMessage%");
		}
		#endregion
	}
}

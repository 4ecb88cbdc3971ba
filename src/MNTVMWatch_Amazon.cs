/*
 * Carries the health of one Amazon virtual machine (region, instance ID, status code and text, and
 * a suppress flag) as a monitor record. A record is built either from values, where the base is
 * told to hold five items beyond its own, or from a BSTRX item array, where the five values are
 * read from the slots right after the base items. SetItem writes them back to those same slots in
 * the same order, so the constructor and SetItem must stay in step on every index. GetAlterStrings
 * supplies placeholder values for the 0010-920 message texts, and CleanupData tidies the string
 * fields after the base has tidied its own.
 */
using lorrevia.com.UCS.Common;
using lorrevia.com.Bridge.Common;
using lorrevia.com.AWS.Common;

namespace lorrevia.com.UCS.Monitor
{
    public class MNTVMWatch_Amazon : MNTBase
    {
        //
        //プロパティ
        //

        private string m_VMWatchAmazonRegionSystemName;
        public string VMWatchAmazonRegionSystemName { get { return m_VMWatchAmazonRegionSystemName; } }

        private string m_VMWatchAmazonInstanceID;
        public string VMWatchAmazonInstanceID { get { return m_VMWatchAmazonInstanceID; } }

        private VMWatchStatusCode m_VMWatchStatus;
        public VMWatchStatusCode VMWatchStatus { get { return m_VMWatchStatus; } }

        private string m_VMWatchStatusString;
        public string VMWatchStatusString { get { return m_VMWatchStatusString; } }

        private bool m_SuppressErrorNotification;
        public bool SuppressErrorNotification { get { return m_SuppressErrorNotification; } }

        //
        //コンストラクタ
        //

        public MNTVMWatch_Amazon(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inNodeID,
                string inAmazonRegionSystemName, string inAmazonInstanceID,
                VMWatchStatusCode inVMWatchStatus, string inStatusString,
                bool inSuppressErrorNotification)
            : base(MonitorRecTypeCode.VMWatch_Amazon, inWatcherType, MNTBase.NewestVersionBaseItemCount + 5, inOwnerID, inOwnerCD, inNodeID, null)
        {
            // The base was sized to NewestVersionBaseItemCount + 5, one slot for each of the five
            // values kept here.
            m_VMWatchAmazonRegionSystemName = inAmazonRegionSystemName;
            m_VMWatchAmazonInstanceID = inAmazonInstanceID;
            m_VMWatchStatus = inVMWatchStatus;
            m_VMWatchStatusString = inStatusString;
            m_SuppressErrorNotification = inSuppressErrorNotification;
        }
        
        /// <summary>
        /// Reads the layout written by SetItem: region, instance ID, status number, status text,
        /// suppress flag.
        /// </summary>
        public MNTVMWatch_Amazon(BSTRX inBSTRX)
            : base(inBSTRX)
        {
            //項目数チェックは基底クラスが行っている
            m_VMWatchAmazonRegionSystemName = BSTRX[BaseItemCount];
            m_VMWatchAmazonInstanceID = BSTRX[BaseItemCount + 1];
            // The cast does not check that the number is a defined VMWatchStatusCode, and
            // int.Parse throws if the text is not an integer.
            m_VMWatchStatus = (VMWatchStatusCode)int.Parse(BSTRX[BaseItemCount + 2]);
            m_VMWatchStatusString = BSTRX[BaseItemCount + 3];
            // bool.Parse accepts "True" or "False" in any letter case, which matches what SetItem
            // writes through bool.ToString.
            m_SuppressErrorNotification = bool.Parse(BSTRX[BaseItemCount + 4]);
        }

        //-------------------------------

        public override void SetItem()
        {
            // The slot order must match the reading constructor, because a shift of one slot would
            // make int.Parse or bool.Parse read the wrong item.
            BSTRX[BaseItemCount] = m_VMWatchAmazonRegionSystemName;
            BSTRX[BaseItemCount + 1] = m_VMWatchAmazonInstanceID;
            // Stored as the number, not the name, for example Error is written as "300".
            BSTRX[BaseItemCount + 2] = ((int)m_VMWatchStatus).ToString();
            BSTRX[BaseItemCount + 3] = m_VMWatchStatusString;
            BSTRX[BaseItemCount + 4] = m_SuppressErrorNotification.ToString();
        }

        //-------------------------------

        public override string MessageCD_A
        {
            // The A to D codes share the 0010-920 prefix and differ only in the final letter.
            get { return "0010-920-A"; }
        }
        public override string MessageCD_B
        {
            get { return "0010-920-B"; }
        }
        public override string MessageCD_C
        {
            get { return "0010-920-C"; }
        }
        public override string MessageCD_D
        {
            get { return "0010-920-D"; }
        }

        public override AlterString[] GetAlterStrings()
        {
            // The region appears twice: once as the system name as stored, and once as the display
            // name that AWSEndpoint looks up from it.
            return new AlterString[] {
				new AlterString("%RegionSystemName%", VMWatchAmazonRegionSystemName),
                new AlterString("%RegionDisplayName%", AWSEndpoint.GetAWSRegionDisplayName(VMWatchAmazonRegionSystemName)),
				new AlterString("%InstanceID%", VMWatchAmazonInstanceID),
				new AlterString("%ServerStatus%", VMWatchStatusString),
            };
        }

        //-------------------------------

        public override void CleanupData()
        {
            // The base fields are cleaned first, then the three string fields; the status code and
            // the flag are not strings and are left as they are.
            base.CleanupData();

            //クリーンアップ
            m_VMWatchAmazonRegionSystemName = ConvertMethod.CleanupString(m_VMWatchAmazonRegionSystemName);
            m_VMWatchAmazonInstanceID = ConvertMethod.CleanupString(m_VMWatchAmazonInstanceID);
            m_VMWatchStatusString = ConvertMethod.CleanupString(m_VMWatchStatusString);
        }
    }
}

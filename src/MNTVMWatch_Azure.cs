/*
 * Carries the health of one Azure virtual machine (cloud service, role, deployment, status code
 * and text, and a suppress flag) as a monitor record. A record is built either from values, where
 * the base is told to hold six items beyond its own, or from a BSTRX item array, where the six
 * values are read from the slots right after the base items. SetItem writes them back to those
 * same slots in the same order, so the constructor and SetItem must agree on every index.
 * GetAlterStrings supplies placeholder values for the 0010-910 message texts, and CleanupData
 * tidies the string fields after the base cleanup.
 */
using lorrevia.com.UCS.Common;
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Monitor
{
    public class MNTVMWatch_Azure : MNTBase
    {
        //
        //プロパティ
        //

        private string m_VMWatchAzureCloudServiceName;
        public string VMWatchAzureCloudServiceName { get { return m_VMWatchAzureCloudServiceName; } }

        private string m_VMWatchAzureRoleName;
        public string VMWatchAzureRoleName { get { return m_VMWatchAzureRoleName; } }

        private string m_VMWatchAzureDeploymentName;
        public string VMWatchAzureDeploymentName { get { return m_VMWatchAzureDeploymentName; } }

        private VMWatchStatusCode m_VMWatchStatus;
        public VMWatchStatusCode VMWatchStatus { get { return m_VMWatchStatus; } }

        private string m_VMWatchStatusString;
        public string VMWatchStatusString { get { return m_VMWatchStatusString; } }

        private bool m_SuppressErrorNotification;
        public bool SuppressErrorNotification { get { return m_SuppressErrorNotification; } }

        //
        //コンストラクタ
        //

        public MNTVMWatch_Azure(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inNodeID,
                string inAzureCloudServiceName, string inAzureRoleName, string inAzureDeploymentName,
                VMWatchStatusCode inVMWatchStatus, string inStatusString,
                bool inSuppressErrorNotification)
            : base(MonitorRecTypeCode.VMWatch_Azure, inWatcherType, MNTBase.NewestVersionBaseItemCount + 6, inOwnerID, inOwnerCD, inNodeID, null)
        {
            // The base was sized to NewestVersionBaseItemCount + 6, one slot for each of the six
            // values kept here.
            m_VMWatchAzureCloudServiceName = inAzureCloudServiceName;
            m_VMWatchAzureRoleName = inAzureRoleName;
            m_VMWatchAzureDeploymentName = inAzureDeploymentName;
            m_VMWatchStatus = inVMWatchStatus;
            m_VMWatchStatusString = inStatusString;
            m_SuppressErrorNotification = inSuppressErrorNotification;
        }
        
        /// <summary>
        /// Reads the layout written by SetItem: cloud service, role, deployment, status number,
        /// status text, suppress flag.
        /// </summary>
        public MNTVMWatch_Azure(BSTRX inBSTRX)
            : base(inBSTRX)
        {
            //項目数チェックは基底クラスが行っている
            m_VMWatchAzureCloudServiceName = BSTRX[BaseItemCount];
            m_VMWatchAzureRoleName = BSTRX[BaseItemCount + 1];
            m_VMWatchAzureDeploymentName = BSTRX[BaseItemCount + 2];
            // The cast does not check that the number is a defined VMWatchStatusCode; text that is
            // not an integer makes int.Parse throw.
            m_VMWatchStatus = (VMWatchStatusCode)int.Parse(BSTRX[BaseItemCount + 3]);
            m_VMWatchStatusString = BSTRX[BaseItemCount + 4];
            // bool.Parse accepts "True" or "False" in any letter case, which matches what SetItem
            // writes through bool.ToString.
            m_SuppressErrorNotification = bool.Parse(BSTRX[BaseItemCount + 5]);
        }

        //-------------------------------

        public override void SetItem()
        {
            // The slot order must match the reading constructor, for example the status number
            // sits at BaseItemCount + 3 in both places.
            BSTRX[BaseItemCount] = m_VMWatchAzureCloudServiceName;
            BSTRX[BaseItemCount + 1] = m_VMWatchAzureRoleName;
            BSTRX[BaseItemCount + 2] = m_VMWatchAzureDeploymentName;
            // Stored as the number, not the name, for example Ready is written as "100".
            BSTRX[BaseItemCount + 3] = ((int)m_VMWatchStatus).ToString();
            BSTRX[BaseItemCount + 4] = m_VMWatchStatusString;
            BSTRX[BaseItemCount + 5] = m_SuppressErrorNotification.ToString();
        }

        //-------------------------------

        public override string MessageCD_A
        {
            // The A to D codes share the 0010-910 prefix and differ only in the final letter.
            get { return "0010-910-A"; }
        }
        public override string MessageCD_B
        {
            get { return "0010-910-B"; }
        }
        public override string MessageCD_C
        {
            get { return "0010-910-C"; }
        }
        public override string MessageCD_D
        {
            get { return "0010-910-D"; }
        }

        public override AlterString[] GetAlterStrings()
        {
            // These placeholders fill the 0010-910 message texts; the status is given as its text,
            // not its code.
            return new AlterString[] {
				new AlterString("%CloudServiceName%", VMWatchAzureCloudServiceName),
				new AlterString("%RoleName%", VMWatchAzureRoleName),
				new AlterString("%DeploymentName%", VMWatchAzureDeploymentName),
				new AlterString("%ServerStatus%", VMWatchStatusString),
            };
        }

        //-------------------------------

        public override void CleanupData()
        {
            // The base fields are cleaned first, then the four string fields; the status code and
            // the flag are not strings and are left as they are.
            base.CleanupData();

            //クリーンアップ
            m_VMWatchAzureCloudServiceName = ConvertMethod.CleanupString(m_VMWatchAzureCloudServiceName);
            m_VMWatchAzureRoleName = ConvertMethod.CleanupString(m_VMWatchAzureRoleName);
            m_VMWatchAzureDeploymentName = ConvertMethod.CleanupString(m_VMWatchAzureDeploymentName);
            m_VMWatchStatusString = ConvertMethod.CleanupString(m_VMWatchStatusString);
        }
    }
}

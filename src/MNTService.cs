/*
 * Represents one monitored service as a record holding its name, display name and a status code,
 * and moves those three values to and from a BSTRX item list placed after the base fields. One
 * constructor maps a ServiceController, or its name, display name and ServiceControllerStatus,
 * into the record. The BSTRX constructor rebuilds the record from stored items, and SetItem writes
 * the same three slots back in the same order, so the two must stay aligned. The static checks
 * compare a name against fixed service names from UCSEnvironments, and WatcherType picks the
 * Windows or the Linux rule.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;
using System.ServiceProcess;

namespace lorrevia.com.UCS.Monitor
{
    /// <summary>
    /// 監視しているサービス情報を扱うクラス
    /// </summary>
    public class MNTService : MNTBase
    {
        /// <summary>
        /// Stored at BSTRX slot BaseItemCount; the BSTRX constructor, SetItem and CleanupData all
        /// read or change it.
        /// </summary>
        private string m_ServiceName;
        private string m_ServiceDisplayName;
        /// <summary>
        /// Written to BSTRX as the enum's integer value at BaseItemCount + 2, so changing the
        /// numeric values of ServiceStatusCode changes how stored records are read back.
        /// </summary>
        private ServiceStatusCode m_ServiceStatus;

        /// <summary>
        /// 指定したサービスがUCS Agentサービスか（Windows）
        /// </summary>
        /// <param name="inServiceName"></param>
        /// <returns></returns>
        public static bool IsUCSAgentService_Windows(string inServiceName)
        {
            // Windows names compare case-insensitively because ignoreCase is true, so a name that
            // differs from the stored one only in case still matches; four names are checked in
            // turn and the first match returns true.
            if (0 == string.Compare(inServiceName, UCSEnvironments.LeadingServiceName, true))
            {
                return true;
            }
            if (0 == string.Compare(inServiceName, UCSEnvironments.WatchServiceName, true))
            {
                return true;
            }
            if (0 == string.Compare(inServiceName, UCSEnvironments.AgentServiceName, true))
            {
                return true;
            }
            if (0 == string.Compare(inServiceName, UCSEnvironments.ConditionServiceName, true))
            {
                return true;
            }

            return false;
        }


        /// <summary>
        /// 指定したサービスがUCS Agentサービスか（Linux）
        /// </summary>
        /// <param name="inServiceName"></param>
        /// <returns></returns>
        public static bool IsUCSAgentService_Linux(string inServiceName)
        {
            // Linux names use case-sensitive equality, and only three names are checked;
            // LeadingServiceName has no Linux counterpart here.
            if (inServiceName == UCSEnvironments.WatchServiceName_Linux)
            {
                return true;
            }
            if (inServiceName == UCSEnvironments.AgentServiceName_Linux)
            {
                return true;
            }
            if (inServiceName == UCSEnvironments.ConditionServiceName_Linux)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// サービスの名称
        /// </summary>
        public string ServiceName
        {
            get
            {
                return m_ServiceName;
            }
        }

        /// <summary>
        /// UCS Agentのサービスであるか否か
        /// </summary>
        public bool IsUCSAgentService
        {
            get
            {
                // Only the Windows watcher type uses the Windows rule; every other WatcherType
                // value, not just a Linux one, falls through to the case-sensitive Linux check.
                if (WatcherType == WatcherTypeCode.UCSWindowsWatcher)
                {
                    return IsUCSAgentService_Windows(ServiceName);
                }
                return IsUCSAgentService_Linux(ServiceName);
            }
        }

        /// <summary>
        /// サービスの表示名
        /// </summary>
        public string ServiceDisplayName
        {
            get
            {
                return m_ServiceDisplayName;
            }
        }

        /// <summary>
        /// サービス状態
        /// </summary>
        public ServiceStatusCode ServiceStatus
        {
            get
            {
                return m_ServiceStatus;
            }
        }

        /// <summary>
        /// Reads ServiceName, DisplayName and Status from the controller once, when the record is
        /// built; the record does not follow later changes to the service.
        /// </summary>
        public MNTService(WatcherTypeCode inWatcherType, ServiceController inServiceController)
            : this(inWatcherType, inServiceController.ServiceName, inServiceController.DisplayName, inServiceController.Status)
        {
        }

        /// <summary>
        /// Reserves three item slots beyond the base count, for name, display name and status;
        /// owner ID, owner code, node ID and occurred time are all passed as null.
        /// </summary>
        public MNTService(WatcherTypeCode inWatcherType, string inServiceName, string inServiceDisplayName,
            ServiceControllerStatus inServiceControllerStatus)
            : base(MonitorRecTypeCode.NTService, inWatcherType, NewestVersionBaseItemCount + 3, null, null, null, null)
        {
            this.m_ServiceName = inServiceName;
            this.m_ServiceDisplayName = inServiceDisplayName;

            //サービス状態
            if (inServiceControllerStatus == ServiceControllerStatus.Running)
            {
                // Each ServiceControllerStatus maps to the ServiceStatusCode of the same name, and
                // the constructor returns at once, so only one assignment runs.
                this.m_ServiceStatus = ServiceStatusCode.Running;
                return;
            }
            if (inServiceControllerStatus == ServiceControllerStatus.Stopped)
            {
                this.m_ServiceStatus = ServiceStatusCode.Stopped;
                return;
            }
            if (inServiceControllerStatus == ServiceControllerStatus.Paused)
            {
                this.m_ServiceStatus = ServiceStatusCode.Paused;
                return;
            }
            if (inServiceControllerStatus == ServiceControllerStatus.StartPending)
            {
                this.m_ServiceStatus = ServiceStatusCode.StartPending;
                return;
            }
            if (inServiceControllerStatus == ServiceControllerStatus.ContinuePending)
            {
                this.m_ServiceStatus = ServiceStatusCode.ContinuePending;
                return;
            }
            if (inServiceControllerStatus == ServiceControllerStatus.StopPending)
            {
                this.m_ServiceStatus = ServiceStatusCode.StopPending;
                return;
            }
            // Any status not matched above ends up here; among the ServiceControllerStatus values
            // that leaves PausePending, and any other value is also recorded as PausePending.
            this.m_ServiceStatus = ServiceStatusCode.PausePending;
        }

        public MNTService(BSTRX inBSTRX)
            : base(inBSTRX)
        {
            // Must read the same slots in the same order SetItem writes them: name, then display
            // name, then status.
            this.m_ServiceName = this.BSTRX[this.BaseItemCount];
            this.m_ServiceDisplayName = this.BSTRX[this.BaseItemCount + 1];
            // int.Parse throws on a non-numeric slot, and any integer is cast to ServiceStatusCode
            // even if it matches no named member.
            this.m_ServiceStatus = (ServiceStatusCode)(int.Parse(this.BSTRX[this.BaseItemCount + 2]));
        }

        public override void SetItem()
        {
            this.BSTRX[this.BaseItemCount] = this.m_ServiceName;
            this.BSTRX[this.BaseItemCount + 1] = this.m_ServiceDisplayName;
            // Stores the status as its integer so the BSTRX constructor can parse it back with
            // int.Parse.
            this.BSTRX[this.BaseItemCount + 2] = ((int)(this.m_ServiceStatus)).ToString();
        }

        /// <summary>
        /// The four message codes share one prefix and differ only in the final letter; no field
        /// value changes which code is returned.
        /// </summary>
        public override string MessageCD_A
        {
            get
            {
                return "0030-010-A";
            }
        }
        public override string MessageCD_B
        {
            get
            {
                return "0030-010-B";
            }
        }
        public override string MessageCD_C
        {
            get
            {
                return "0030-010-C";
            }
        }
        public override string MessageCD_D
        {
            get
            {
                return "0030-010-D";
            }
        }

        public override AlterString[] GetAlterStrings()
        {
            AlterString lServiceName = new AlterString("%ServiceName%", this.ServiceName);
            AlterString lServiceDisplayName = new AlterString("%ServiceDisplayName%", this.ServiceDisplayName);
            // ServiceStatus.ToString() gives the enum member name, for example Running, and that
            // name replaces %ServiceStatus% in message text.
            AlterString lServiceStatus = new AlterString("%ServiceStatus%", this.ServiceStatus.ToString());
            return new AlterString[] { lServiceName, lServiceDisplayName, lServiceStatus };
        }

        public override void CleanupData()
        {
            // Runs the base cleanup before cleaning this class's two strings; the status code
            // needs no cleaning.
            base.CleanupData();

            this.m_ServiceName = ConvertMethod.CleanupString(this.m_ServiceName);
            this.m_ServiceDisplayName = ConvertMethod.CleanupString(this.m_ServiceDisplayName);
        }
    }
}

/*
 * Holds the result of probing one TCP endpoint over a period. It keeps a display endpoint, a
 * TCPPortInfo with FQDN, port type and number, success and failure counts, minimum, maximum and
 * average response times in milliseconds, and a connect message. The field constructor fills these
 * directly, the BSTRX constructor parses eight items that follow the base fields, and SetItem
 * writes the same eight back in the same order. GetAlterStrings turns the values into
 * %placeholder% replacements for message text, and MessageCD_A picks its code by whether any
 * attempt succeeded.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Monitor
{
    /// <summary>
    /// 監視しているTCPポート情報を扱うクラス
    /// </summary>
    public class MNTTCPPort : MNTBase
    {
        /// <summary>
        /// Serialized at slot BaseItemCount and cleaned in CleanupData.
        /// </summary>
        private string m_ForDisplayEndpoint;
        private int m_SuccessCount;
        private int m_FailureCount;
        private long m_MinimumResponseTimeMilliSeconds;
        private long m_MaximumResponseTimeMilliSeconds;
        /// <summary>
        /// Stored as a single whole-number long; TotalAverageResponseTimeMilliSeconds multiplies it
        /// back by SuccessCount.
        /// </summary>
        private long m_AverageResponseTimeMilliSeconds;
        private string m_Message;

        /// <summary>
        /// 画面表示用のEndpointを取得する。
        /// </summary>
        public string ForDisplayEndpoint
        {
            get
            {
                return m_ForDisplayEndpoint;
            }
        }

        /// <summary>
        /// TCPポート情報を取得する。
        /// </summary>
        public TCPPortInfo TCPPortInfo
        {
            // Crosses BSTRX as one encoded string in slot BaseItemCount + 1, produced by
            // EncodeString and read back through TCPPortInfo's string constructor.
            get;
            private set;
        }

        /// <summary>
        /// 成功回数を取得する。
        /// </summary>
        public int SuccessCount
        {
            get
            {
                return m_SuccessCount;
            }
        }

        /// <summary>
        /// 失敗回数を取得する。
        /// </summary>
        public int FailCount
        {
            get
            {
                return m_FailureCount;
            }
        }

        /// <summary>
        /// 最小応答時間を取得する（ミリ秒単位）
        /// </summary>
        public long MinimumResponseTimeMilliSeconds
        {
            get
            {
                return m_MinimumResponseTimeMilliSeconds;
            }
        }

        /// <summary>
        /// 最大応答時間を取得する（ミリ秒単位）
        /// </summary>
        public long MaximumResponseTimeMilliSeconds
        {
            get
            {
                return m_MaximumResponseTimeMilliSeconds;
            }
        }

        /// <summary>
        /// 平均応答時間を取得する（ミリ秒単位）
        /// </summary>
        public long AverageResponseTimeMilliSeconds
        {
            get
            {
                return m_AverageResponseTimeMilliSeconds;
            }
        }

        /// <summary>
        /// 平均応答時間に成功回数を乗じた値（応答時間の合計）を取得する
        /// </summary>
        public long TotalAverageResponseTimeMilliSeconds
        {
            get
            {
                // Rebuilds an approximate total: an average of 120 ms over 5 successes gives 600.
                // The average is already a whole number, so the product is only as exact as that
                // average; it is computed as a long.
                return this.AverageResponseTimeMilliSeconds * this.SuccessCount;
            }
        }

        /// <summary>
        /// 接続時のメッセージを取得する。
        /// </summary>
        public string Message
        {
            get
            {
                return m_Message;
            }
        }

        /// <summary>
        /// Reserves eight slots beyond the base items; owner ID, owner code and node ID go to the
        /// base, while the occurred time is left null.
        /// </summary>
        public MNTTCPPort(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inNodeID,
            string inForDisplayEndpoint, TCPPortInfo inTCPPortInfo, int inSuccessCount, int inFailCount,
            long inMinimumResponseTimeMilliSeconds, long inMaximumResponseTimeMilliSeconds, long inAverageResponseTimeMilliSeconds, string inMessage)
            : base(MonitorRecTypeCode.TCPPort, inWatcherType, NewestVersionBaseItemCount + 8, inOwnerID, inOwnerCD, inNodeID, null)
        {
            this.m_ForDisplayEndpoint = inForDisplayEndpoint;
            // CleanupData later sets FQDN on this same object, so a caller still holding
            // inTCPPortInfo sees that change.
            this.TCPPortInfo = inTCPPortInfo;
            this.m_SuccessCount = inSuccessCount;
            this.m_FailureCount = inFailCount;
            this.m_MinimumResponseTimeMilliSeconds = inMinimumResponseTimeMilliSeconds;
            this.m_MaximumResponseTimeMilliSeconds = inMaximumResponseTimeMilliSeconds;
            this.m_AverageResponseTimeMilliSeconds = inAverageResponseTimeMilliSeconds;
            this.m_Message = inMessage;
        }

        public MNTTCPPort(BSTRX inBSTRX)
            : base(inBSTRX)
        {
            // The slot order here must match SetItem exactly: endpoint, encoded port info,
            // success, failure, minimum, maximum, average, message.
            this.m_ForDisplayEndpoint = this.BSTRX[this.BaseItemCount];
            this.TCPPortInfo = new TCPPortInfo(this.BSTRX[this.BaseItemCount + 1]);
            // int.Parse and long.Parse throw on empty or non-numeric slots, so a malformed record
            // fails to construct instead of reading as zero.
            this.m_SuccessCount = int.Parse(this.BSTRX[this.BaseItemCount + 2]);
            this.m_FailureCount = int.Parse(this.BSTRX[this.BaseItemCount + 3]);
            this.m_MinimumResponseTimeMilliSeconds = long.Parse(this.BSTRX[this.BaseItemCount + 4]);
            this.m_MaximumResponseTimeMilliSeconds = long.Parse(this.BSTRX[this.BaseItemCount + 5]);
            this.m_AverageResponseTimeMilliSeconds = long.Parse(this.BSTRX[this.BaseItemCount + 6]);
            this.m_Message = this.BSTRX[this.BaseItemCount + 7];
        }

        public override void SetItem()
        {
            this.BSTRX[this.BaseItemCount] = this.m_ForDisplayEndpoint;
            // Writes the port info in its encoded one-string form, which the BSTRX constructor
            // hands back to TCPPortInfo's string constructor.
            this.BSTRX[this.BaseItemCount + 1] = this.TCPPortInfo.EncodeString;
            this.BSTRX[this.BaseItemCount + 2] = this.m_SuccessCount.ToString();
            this.BSTRX[this.BaseItemCount + 3] = this.m_FailureCount.ToString();
            this.BSTRX[this.BaseItemCount + 4] = this.m_MinimumResponseTimeMilliSeconds.ToString();
            this.BSTRX[this.BaseItemCount + 5] = this.m_MaximumResponseTimeMilliSeconds.ToString();
            this.BSTRX[this.BaseItemCount + 6] = this.m_AverageResponseTimeMilliSeconds.ToString();
            this.BSTRX[this.BaseItemCount + 7] = this.m_Message;
        }

        public override string MessageCD_A
        {
            get
            {
                // No successful connection in the period selects the 030 code, and one or more
                // successes select 031; B, C and D always use 030.
                if (this.SuccessCount == 0)
                {
                    return "0010-030-A";
                }
                return "0010-031-A";
            }
        }
        public override string MessageCD_B
        {
            get
            {
                return "0010-030-B";
            }
        }
        public override string MessageCD_C
        {
            get
            {
                return "0010-030-C";
            }
        }
        public override string MessageCD_D
        {
            get
            {
                return "0010-030-D";
            }
        }

        public override AlterString[] GetAlterStrings()
        {
            AlterString lForDisplayEndpoint = new AlterString("%ForDisplayEndpoint%", this.ForDisplayEndpoint);
            AlterString lFQDN = new AlterString("%FQDN%", this.TCPPortInfo.FQDN);
            AlterString lPortType = new AlterString("%PortType%", this.TCPPortInfo.PortType.ToString());
            AlterString lPortNumber = new AlterString("%PortNumber%", this.TCPPortInfo.PortNumber.ToString());
            AlterString lConnectMessage = new AlterString("%ConnectMessage%", this.Message);
            // Counts and times use the #,##0 format, so 1234567 shows as 1,234,567, with the group
            // separator taken from the current culture.
            AlterString lSuccessCount = new AlterString("%SuccessCount%", this.SuccessCount.ToString("#,##0"));
            AlterString lFailCount = new AlterString("%FailCount%", this.FailCount.ToString("#,##0"));
            AlterString lMinimumResponseTime = new AlterString("%MinimumResponseTime%", this.MinimumResponseTimeMilliSeconds.ToString("#,##0"));
            AlterString lAverageResponseTime = new AlterString("%AverageResponseTime%", this.AverageResponseTimeMilliSeconds.ToString("#,##0"));
            AlterString lMaximumResponseTime = new AlterString("%MaximumResponseTime%", this.MaximumResponseTimeMilliSeconds.ToString("#,##0"));
            return new AlterString[] { lForDisplayEndpoint, lFQDN, lPortType, lPortNumber, lConnectMessage,
                                    lSuccessCount, lFailCount, lMinimumResponseTime, lAverageResponseTime, lMaximumResponseTime};
        }

        public override void CleanupData()
        {
            base.CleanupData();

            this.m_ForDisplayEndpoint = ConvertMethod.CleanupString(this.m_ForDisplayEndpoint);
            // Cleans the FQDN inside the TCPPortInfo object the record holds, changing that object
            // in place.
            this.TCPPortInfo.FQDN = ConvertMethod.CleanupString(this.TCPPortInfo.FQDN);
            // The connect message may span several lines, so it gets the multi-line cleanup
            // instead of the single-line cleanup used for the endpoint and FQDN.
            this.m_Message = ConvertMethod.CleanupString_MultiLine(this.m_Message);
        }
    }
}

/*
 * Holds one Azure instance's name and status and turns them into, or rebuilds them from, a
 * two-item Plain BSTRX string through EncodeString. MNTAzureInstance keeps one such string per
 * instance inside its error and warning lists.
 */
using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Monitor
{
    /// <summary>
    /// Azureインスタンス情報
    /// </summary>
    public class MNTAzureInstanceInfo
    {
        /// <summary>
        /// Azureインスタンス名
        /// </summary>
        private string m_AzureInstanceName;

        /// <summary>
        /// Azureステータス名
        /// </summary>
        private string m_AzureStatus;

        /// <summary>
        /// Azureインスタンス名
        /// </summary>
        public string AzureInstanceName
        {
            get { return m_AzureInstanceName; }
            set { m_AzureInstanceName = value; }
        }

        /// <summary>
        /// Azureステータス名
        /// </summary>
        public string AzureStatus
        {
            get { return m_AzureStatus; }
            set { m_AzureStatus = value; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MNTAzureInstanceInfo()
        {
            // Empty strings rather than null, so EncodeString always has two values to pack.
            m_AzureInstanceName = string.Empty;
            m_AzureStatus = string.Empty;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="inEncodeString">文字列</param>
        public MNTAzureInstanceInfo(string inEncodeString)
        {
            this.EncodeString = inEncodeString;
        }

        /// <summary>
        /// 文字列
        /// </summary>
        public string EncodeString
        {
            get
            {
                // Item 0 is the name and item 1 the status; the private setter reads the same two
                // positions, so both sides must change together.
                BSTRX bstrx = new BSTRX(2);

                bstrx[0] = m_AzureInstanceName;
                bstrx[1] = m_AzureStatus;

                return bstrx.Plain;
            }
            private set
            {
                BSTRX bstrx = new BSTRX(value, BSTRX.StringStyle.Plain);

                m_AzureInstanceName = bstrx[0];
                m_AzureStatus = bstrx[1];
            }
        }
    }
}

using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// The instance settings of a multi-instance node in INI/UCSInstanceENV.ini, read again when
    /// the file changes; every value is empty when absent
    /// </summary>
    public static class INIInstanceENV
    {
        /// <summary>File name</summary>
        private const string c_FileName = "UCSInstanceENV.ini";

        /// <summary>File</summary>
        private static readonly INIFile s_INIFile = new INIFile(INISystem.INIFileFolderPath, c_FileName, false, false);

        /// <summary>Node instance ID</summary>
        public static string NodeInstanceID
        {
            get { return doGetValue("NodeInstanceID"); }
        }

        /// <summary>Node instance name</summary>
        public static string NodeInstanceName
        {
            get { return doGetValue("NodeInstanceName"); }
        }

        /// <summary>Azure role name</summary>
        public static string AzureRoleName
        {
            get { return doGetValue("AzureRoleName"); }
        }

        /// <summary>Azure deployment ID</summary>
        public static string AzureDeploymentID
        {
            get { return doGetValue("AzureDeploymentID"); }
        }

        /// <summary>Azure instance name</summary>
        public static string AzureInstanceName
        {
            get { return doGetValue("AzureInstanceName"); }
        }

        /// <summary>Amazon instance ID</summary>
        public static string AmazonInstanceID
        {
            get { return doGetValue("AmazonInstanceID"); }
        }

        /// <summary>
        /// Value of the key, empty when absent
        /// </summary>
        /// <param name="inKey">Key</param>
        /// <returns>Value</returns>
        private static string doGetValue(string inKey)
        {
            lock (s_INIFile)
            {
                s_INIFile.Refresh();
                return s_INIFile[inKey].GetStringSingleValue(string.Empty);
            }
        }
    }
}

using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// The agent's own settings in INI/UCSAgentENV.ini, read again when the file changes
    /// </summary>
    public static class INIAgentENV
    {
        /// <summary>File name</summary>
        private const string c_FileName = "UCSAgentENV.ini";

        /// <summary>File</summary>
        private static readonly INIFile s_INIFile = new INIFile(INISystem.INIFileFolderPath, c_FileName, false, false);

        /// <summary>Owner ID</summary>
        public static string OwnerID
        {
            get { return doGetValue("OwnerID"); }
        }

        /// <summary>Owner code</summary>
        public static string OwnerCD
        {
            get { return doGetValue("OwnerCD"); }
        }

        /// <summary>Node ID</summary>
        public static string NodeID
        {
            get { return doGetValue("NodeID"); }
        }

        /// <summary>Node type; a single node when absent</summary>
        public static AgentNodeTypeCode AgentNodeType
        {
            get
            {
                AgentNodeTypeCode agentNodeType;
                if (!EnumMethod.TryParse_Number<AgentNodeTypeCode>(doGetValue("AgentNodeType"), out agentNodeType))
                {
                    return AgentNodeTypeCode.SingleNode;
                }
                return agentNodeType;
            }
        }

        /// <summary>Whether several instances share this node; false when absent</summary>
        public static bool IsMultiInstanceNode
        {
            get
            {
                bool isMultiInstanceNode;
                return bool.TryParse(doGetValue("IsMultiInstanceNode"), out isMultiInstanceNode) && isMultiInstanceNode;
            }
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

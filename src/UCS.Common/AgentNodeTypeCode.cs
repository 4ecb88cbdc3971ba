namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// How the agent's node runs; stored in UCSAgentENV.ini as its number
    /// </summary>
    public enum AgentNodeTypeCode
    {
        /// <summary>One node on its own computer</summary>
        SingleNode = 100,
        /// <summary>Azure instances sharing one node</summary>
        AzureInstanceNodeShared = 200,
        /// <summary>Amazon instances sharing one node</summary>
        AmazonInstanceNodeShared = 300,
    }
}

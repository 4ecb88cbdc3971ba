namespace lorrevia.com.UCS.Common
{
    /// <summary>
    /// Fixed names of the system
    /// </summary>
    public static class UCSEnvironments
    {
        /// <summary>Queue folder under Pool/OwnerCD</summary>
        public const string PoolQueueFolderName = "UCSQueue";

        /// <summary>System code</summary>
        public const string SystemCD = "UCS";

        /// <summary>Windows service names of the agent</summary>
        public const string LeadingServiceName = "UCSLeadingService";
        public const string WatchServiceName = "UCSWatchService";
        public const string AgentServiceName = "UCSAgentService";
        public const string ConditionServiceName = "UCSConditionService";

        /// <summary>Linux service names of the agent</summary>
        public const string WatchServiceName_Linux = "ucswatch";
        public const string AgentServiceName_Linux = "ucsagent";
        public const string ConditionServiceName_Linux = "ucscondition";
    }
}

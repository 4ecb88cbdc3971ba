/*
 * Defines the numeric codes that monitor records carry: the record kind, event log levels, service
 * states, watcher and VM health, Azure deployment slot, extra-info kind and the watcher program
 * that made a record. Every member has an explicit value, spaced in steps so related kinds share a
 * range, such as 100 to 196 for reachability and VM checks. Records in this document store
 * VMWatchStatusCode as its integer text, so changing a value here changes the data those records
 * write and read back.
 */
namespace lorrevia.com.UCS.Monitor
{
    /// <summary>
    /// Each record subclass passes one of these to its base constructor, for example VMWatch_Amazon
    /// (196) or WarningMessage (901).
    /// </summary>
    public enum MonitorRecTypeCode
    {
        Ping = 100,
        Http = 110,
        TCPPort = 120,
        AzureInstance = 190,
        VMWatch_Azure = 195,
        VMWatch_Amazon = 196,
        EventLog = 200,
        NTService = 300,
        Process = 310,
        DiskSpace = 400,
        DiskBusy = 410,
        CPUBusy = 500,
        PhysicalMemory = 600,
        VirtualMemory = 610,
        Network = 700,
        TextLog = 800,
        ErrorMessage = 900,
        WarningMessage = 901,
        InformationMessage = 902,
        DBSpace = 1000,
        DBQuery = 1010,
        Operation = 2001,
        Custom0 = 3000,
        Custom1 = 3010,
        Dummy = 9999,
    }

    public enum EventLogTypeCode
    {
        Information = 10,
        Warning = 20,
        Error = 30,
        SuccessAudit = 100,
        FailureAudit = 110,
        LogAlways = 200,
        Verbose = 210,
        Critical = 220
    }

    public enum ServiceStatusCode
    {
        Running = 10,
        Stopped = 20,
        Paused = 30,
        StartPending = 110,
        ContinuePending = 120,
        StopPending = 210,
        PausePending = 310,
        UnknownStatus = 9999,
    }

    public enum WatcherStatusCode
    {
        Good = 100,
        Error = 500,
        Unknown = 900
    }

    /// <summary>
    /// Serialized by the VM watch records as its number, for example Warning becomes "200".
    /// </summary>
    public enum VMWatchStatusCode
    {
        Ready = 100,
        Warning = 200,
        Error = 300,
    }

    public enum AzureDeploymentSlotTypeCode
    {
        Production = 100,
        Staging = 200,
    }

    public enum AdditionalInfoTypeCode
    {
        None = 100,
        Azure = 200,
        Amazon = 300,
    }

    /// <summary>
    /// Identifies which watcher program produced a record, and is passed alongside the record kind
    /// to the record constructors.
    /// </summary>
    public enum WatcherTypeCode
    {
        UCSWindowsWatcher = 100,
        UCSLinuxWatch = 110,
        UCSInterop = 180,
        UCSCommand = 181,
        UCSDBMonitor = 190,
        UCSDBCleaner = 191,
        UCSWebHookWorker = 192, // WebHook Worker
        UCSPhoneMonitor = 197,
        UCSTransportMonitor = 198,
        UCSPingWatcher = 200,
        UCSHttpWatcher = 210,
        UCSTCPPortWatcher = 211,
        UCSAzureInstanceWatcher = 220,
        UCSAPIWatch = 230,
        UCSVMScheduler = 240, //VMスケジューラー
        UCSWebGate = 900,
        UCSWebPublish = 910,
        UCSIntelligence = 920,
        UCSAPI = 930,  
    }
}

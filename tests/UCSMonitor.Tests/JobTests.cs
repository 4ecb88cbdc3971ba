/*
 * Exercises the monitor-record library end to end: records are built as a watcher would build
 * them, written to an owner's queue or statistics folder, read back, and compared field by field
 * or through their encoded lines. Most tests share on-disk state under the program folder, so each
 * one first clears or deletes the queue or statistics folder it writes to, or uses an owner code
 * of its own. Further tests drive name parsing, message placeholder filling, sample merging, size
 * trimming, re-owning, and the settings and INI files. The settings and INI tests change files
 * other tests read, so they restore them when they finish.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.ServiceProcess;
using System.Text;

using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Monitor;

using Xunit;

namespace lorrevia.com.UCS.Monitor.Tests
{
    /// <summary>
    /// One test for each job a watcher agent calls the library for
    /// </summary>
    public class JobTests : OutputTestBase
    {
        /// <summary>
        /// Most records are built with this watcher type; tests that need the type a real watcher
        /// would send pass their own.
        /// </summary>
        private const WatcherTypeCode c_Watcher = WatcherTypeCode.UCSWindowsWatcher;
        /// <summary>
        /// Fixed UTC base so that times, durations and averages in the asserts come out the same on
        /// every run and in every time zone.
        /// </summary>
        private static readonly UTCDateTime s_Time0 = new UTCDateTime(new DateTime(2026, 12, 14, 9, 0, 0, DateTimeKind.Utc));

        /// <summary>
        /// Returns a time that is the given number of milliseconds after s_Time0; for example,
        /// doAt(1500) is 1.5 seconds later, which gives merged samples known lengths.
        /// </summary>
        private static UTCDateTime doAt(double inMilliseconds)
        {
            return new UTCDateTime(s_Time0.DateTime.AddMilliseconds(inMilliseconds));
        }

        [Fact]
        public void SavedRecordsLandInOwnersPoolQueueOneLineEach()
        {
            // Emptied first so that the file and line counts below see only what this test writes.
            TestHelper.ClearQueue(TestHelper.c_OwnerCD);
            MNTPing ping = TestHelper.NewPing(null, null, null);
            // Saves the ping on its own first, then two records in one call, so both save paths
            // are covered.
            ping.SaveUCSMonitorFile();
            // Three records in total come from the two save calls, which is why three lines are
            // expected further down.
            MNTBase.SaveUCSMonitorFiles(TestHelper.c_OwnerCD, new MNTBase[] {
                new MNTProcess(c_Watcher, "sshd", 2, "OpenSSH"), new MNTDummy(c_Watcher) });

            string[] filePaths = Directory.GetFiles(TestHelper.QueueFolderPath(TestHelper.c_OwnerCD));
            // Every queue file name is UTC, a 14-digit stamp, an underscore and 32 zeros, with the
            // .ucsmonitor extension.
            Assert.All(filePaths, path => Assert.Matches(@"^UTC[0-9]{14}_0{32}\.ucsmonitor$", Path.GetFileName(path)));
            // Counts lines across every file, so the check holds however the three records are
            // spread over files; each record takes exactly one line.
            Assert.Equal(3, filePaths.Sum(path => File.ReadAllLines(path).Length));
            MNTBase[] records = TestHelper.ReadQueue(TestHelper.c_OwnerCD);
            Assert.Equal(new[] { MonitorRecTypeCode.Ping, MonitorRecTypeCode.Process, MonitorRecTypeCode.Dummy }, records.Select(record => record.MonitorRecType));
            // The record built without an owner or node takes the agent's OwnerID, OwnerCD and
            // NodeID from the TestHelper constants.
            Assert.Equal(new[] { TestHelper.c_OwnerID, TestHelper.c_OwnerCD, TestHelper.c_NodeID }, new[] { records[0].OwnerID, records[0].OwnerCD, records[0].NodeID });

            // Another owner's record with no node is linked to that owner, not to the agent's node.
            MNTDummy otherOwner = new MNTDummy(c_Watcher, "OTHERID", "OTHER01", null);
            // Null NodeID is stored as empty, and the record is flagged as linked to its owner
            // rather than to a node.
            Assert.Equal(string.Empty, otherOwner.NodeID);
            Assert.True(otherOwner.OwnerLinkMonitorRec);

            // Saving fails before anything is written, because a record needs an OwnerCD; the
            // check is on the exact message text.
            UserException error = Assert.Throws<UserException>(() => new MNTDummy(c_Watcher, "OTHERID", string.Empty, null).SaveUCSMonitorFile());
            Assert.Equal("OwnerCD is Empty!", error.Message);
        }

        [Fact]
        public void EveryRecordTypeReadsBackAsItsOwnClassWithItsFields()
        {
            EventLogData eventLogData = new EventLogData(doAt(0), "System", EventLogTypeCode.Error, "Disk", 7, "bad block");
            // One record of each type in this list, built with fields that differ from their
            // defaults, so that a field lost in the round trip changes the encoded line.
            MNTBase[] records = new MNTBase[] {
                TestHelper.NewPing(null, null, null),
                new MNTHttp(WatcherTypeCode.UCSHttpWatcher, null, null, null, "Site", "http://localhost/", 3, 1, 10, 30, 20, "slow"),
                new MNTTCPPort(WatcherTypeCode.UCSTCPPortWatcher, null, null, null, "DB", new TCPPortInfo("/TCPPortWatch/,localhost,100,5432"), 2, 0, 1, 3, 2, "open"),
                new MNTAzureInstance(WatcherTypeCode.UCSAzureInstanceWatcher, null, null, null, "svc", "WebRole", AzureDeploymentSlotTypeCode.Staging, 2, 1,
                                     new[] { new MNTAzureInstanceInfo { AzureInstanceName = "WebRole_IN_1", AzureStatus = "Busy" } }, new MNTAzureInstanceInfo[0]),
                new MNTVMWatch_Azure(WatcherTypeCode.UCSVMScheduler, null, null, null, "svc", "WebRole", "dep1", VMWatchStatusCode.Warning, "Starting", true),
                new MNTVMWatch_Amazon(WatcherTypeCode.UCSVMScheduler, null, null, null, "us-east-1", "i-0abc", VMWatchStatusCode.Ready, "running", false),
                new MNTEventLog(c_Watcher, eventLogData, true, false),
                new MNTService(c_Watcher, "Spooler", "Print Spooler", ServiceControllerStatus.Paused),
                new MNTProcess(c_Watcher, "sshd", 2, "OpenSSH"),
                new MNTDiskSpace(c_Watcher, "c:\\", "SYSTEM", 1000, 250, doAt(0)),
                new MNTDiskBusy(c_Watcher, doAt(0), "C:", 12.5f, doAt(2000)),
                new MNTCPUBusy(c_Watcher, doAt(0), "CPU0", 33.3f, doAt(1500)),
                new MNTPhysicalMemory(c_Watcher, doAt(0), 8000, 3000, doAt(120000)),
                new MNTVirtualMemory(c_Watcher, doAt(0), 9000, 4000, doAt(180000)),
                new MNTNetwork(c_Watcher, doAt(0), "eth0", 1000000, 120.5f, 80.25f, doAt(60000)),
                new MNTTextLog(c_Watcher, "/var/log", "app.log", "App log", "started", true),
                new MNTErrorMessage(c_Watcher, "failed"),
                new MNTWarningMessage(c_Watcher, null, null, null, "0500-100-B", "Subject", "careful"),
                new MNTInformationMessage(c_Watcher, null, null, null, "9950-100-D", doAt(0), new[] { new AlterString("%Key%", "value") }),
                new MNTDBSpace(WatcherTypeCode.UCSDBMonitor, null, "MainDB", 5000, 4000, 3000),
                new MNTDBQuery(WatcherTypeCode.UCSDBMonitor, null, "MainDB", "Q1", "select 1", 1, 15, "ok"),
                new MNTOperation(MNTOperation.FunctionCode.ChangeNotification, c_Watcher, new[] { "a", "b" }),
                new MNTCustom0(c_Watcher, doAt(1000), doAt(0), "Order", "Members", "1234", "K1", "K2", "K3", "K4", "K5", MNTCustomBase.CustomStatusCode.Warning, "OWN", 2.5f, 1f, 4f),
                new MNTCustom1(c_Watcher, doAt(1000), doAt(0), "Order", "Rate", "12", "K1", "K2", "K3", "K4", "K5", MNTCustomBase.CustomStatusCode.Good, "OWN", 5000.0, 1f, 9f, MNTCustom1.GraphTypeCode.Rate),
                new MNTDummy(c_Watcher) };

            // Writes the list under its own owner code and reads it back in order.
            MNTBase[] readRecords = TestHelper.SaveAndReadBack("READBACK", records);

            Assert.Equal(records.Select(record => record.GetType()), readRecords.Select(record => record.GetType()));
            // Twenty-five distinct record types come back, one for each record in the list.
            Assert.Equal(25, readRecords.Select(record => record.MonitorRecType).Distinct().Count());
            // Re-encoding a record read back gives the saved line only when every field was read.
            Assert.Equal(records.Select(record => record.EncodeString), readRecords.Select(record => record.EncodeString));
            // Index 14 is the MNTNetwork entry in the list above.
            MNTNetwork network = (MNTNetwork)readRecords[14];
            // The totals equal the per-second rates times the 60-second period: 120.5 × 60 = 7230
            // and 80.25 × 60 = 4815.
            Assert.Equal(new[] { 7230.0, 4815.0 }, new[] { network.TotalReceivedBytesPerSec, network.TotalSentBytesPerSec });

            // Writes a line whose record type is not one the reader knows, so reading that queue
            // must throw UserException rather than skip the line.
            MNTBase.WriteMonitorFile("BADTYPE", new[] { new BSTRX(new[] { "4242" }).Base64Extension });
            Assert.Throws<UserException>(() => TestHelper.ReadQueue("BADTYPE"));
            // Removed afterwards so the unreadable file does not stay in the pool.
            TestHelper.ClearQueue("BADTYPE");
        }

        [Fact]
        public void StatisticsFileHoldsRecordsAndUncommittedCreateTimeFallsBackToOccurredTime()
        {
            // Each owner code has its own statistics folder; it is deleted first so exactly one
            // file can be expected.
            string folderPath = Path.Combine(INISystem.StatisticsFolderPath, "STATS01");
            if (Directory.Exists(folderPath))
            {
                Directory.Delete(folderPath, true);
            }
            // An hour in the past, so the CreateTime set by CommitData is told apart from the
            // occurred time.
            UTCDateTime hourAgo = new UTCDateTime(DateTime.UtcNow.AddHours(-1));
            MNTProcess uncommitted = new MNTProcess(c_Watcher, null, "STATS01", null, "cron", 1, "Cron", hourAgo);
            MNTProcess committed = new MNTProcess(c_Watcher, null, "STATS01", null, "cron", 2, "Cron", hourAgo);
            // Only this record is committed; the first stays uncommitted, to show the fallback.
            committed.CommitData();

            MNTBase.WriteStatisticsFile("STATS01", new MNTBase[] { uncommitted, committed });

            string filePath = Assert.Single(Directory.GetFiles(folderPath));
            // Statistics files are named by 32 upper-case hex digits only, with no UTC stamp,
            // unlike queue files.
            Assert.Matches(@"^[0-9A-F]{32}\.ucsmonitor$", Path.GetFileName(filePath));
            MNTBase[] records = MNTBase.GetUCSMonitorFile(filePath);
            // Records come back in the order they were given, so counts 1 and 2 identify them.
            Assert.Equal(new[] { 1, 2 }, records.Cast<MNTProcess>().Select(record => record.ProcessCount));
            // The uncommitted record has no create time of its own, so it reads back with its
            // occurred time, hourAgo.
            Assert.Equal(hourAgo.SaveDateTimeWithMillisec, records[0].CreateTime.SaveDateTimeWithMillisec);
            Assert.Equal(committed.CreateTime.SaveDateTimeWithMillisec, records[1].CreateTime.SaveDateTimeWithMillisec);
            // CommitData set the committed record's create time later than its occurred time.
            Assert.True(records[1].CreateTime.DateTime > hourAgo.DateTime);
        }

        [Fact]
        public void MonitorFileNamesAreRecognisedAndLockNamesBuilt()
        {
            TestHelper.ClearQueue("NAMES01");
            new MNTDummy(c_Watcher, null, "NAMES01", null).SaveUCSMonitorFile();
            FileInfo savedFile = new FileInfo(Assert.Single(Directory.GetFiles(TestHelper.QueueFolderPath("NAMES01"))));

            UTCDateTime fileStamp;
            // A real saved file is recognised, and the out stamp holds the 14 digits after UTC at
            // index 3.
            Assert.True(MNTBase.IsMonitorFile(savedFile, out fileStamp));
            Assert.Equal(savedFile.Name.Substring(3, 14), fileStamp.SaveDateTime);
            string zeros = new string('0', 32);
            // Each name breaks one rule: wrong extension, a 13-digit stamp, G in the 32-character
            // ID (not hex), and month 13.
            foreach (string name in new[] { "UTC20261214093015_" + zeros + ".txt", "UTC2026121409301_" + zeros + ".ucsmonitor",
                                            "UTC20261214093015_" + new string('G', 32) + ".ucsmonitor", "UTC20261399093015_" + zeros + ".ucsmonitor" })
            {
                Assert.False(MNTBase.IsMonitorFile(new FileInfo(name), out fileStamp));
                // On failure the out stamp is null, not a default time.
                Assert.Null(fileStamp);
            }

            // The owner code and file name are upper-cased in the mutex name, so different casings
            // of one file share one lock.
            Assert.Equal("lorrevia.com.UTC.Common.MNTBase.MonitorFile.OWNER01.UTC1_A.UCSMONITOR", MNTBase.GetMutexNameMonitorFile("owner01", "utc1_a.ucsmonitor"));
            // The statistics lock name keeps the file name's case as given.
            Assert.Equal("lorrevia.com.UTC.Common.MNTBase.Statistics.a.ucsmonitor", MNTBase.GetMutexNameStatisticsFile("a.ucsmonitor"));
        }

        [Fact]
        public void ReplaceMessageFillsCommonAndRecordPlaceholders()
        {
            MNTPing ping = TestHelper.NewPing(null, null, null);
            // Set so the subject's node part shows the instance name after the node code.
            ping.NodeInstanceName = "web1";
            MessageConstantObject template = new MessageConstantObject("0010-011-A", "%Status% %MessageCD% %OwnerCD% %NodeCD%",
                                                                       "%HostName%|%GenerateTime%|%OccurredTime%|%PingMessage%|%Unknown%");

            // Passes the node code and the status text; these fill %NodeCD% and %Status%.
            MessageConstantObject message = ping.ReplaceMessage(template, "SRV01", "new");

            string occurredTime = ping.OccurredTime.ToDisplayLocalDateTime();
            Assert.Equal("0010-011-A", message.MessageCD);
            // %NodeCD% becomes node code, colon and instance name, SRV01:web1.
            Assert.Equal("new 0010-011-A OWNER01 SRV01:web1", message.Subject);
            // %GenerateTime% and %OccurredTime% both show the occurred time as local display text;
            // %PingMessage% takes the ping's message, and a placeholder the record does not know,
            // %Unknown%, is left as written.
            Assert.Equal(ping.HostName + "|" + occurredTime + "|" + occurredTime + "|1 of 5 timed out|%Unknown%", message.Body);
            ping.NodeInstanceName = string.Empty;
            // With the instance name empty, the colon and name are left out.
            Assert.Equal("new 0010-011-A OWNER01 SRV01", ping.ReplaceMessage(template, "SRV01", "new").Subject);

            // The subject is placed into the template where %subject% stands.
            message.ReplaceSubject4Template("[UCS] %subject%");
            Assert.Equal("[UCS] new 0010-011-A OWNER01 SRV01:web1", message.Subject);
            // %BODY% and %Body% are both filled, so the body placeholder is matched without regard
            // to case.
            message.ReplaceBodyTemplate("%BODY%");
            Assert.StartsWith(ping.HostName + "|", message.Body);
            message.ReplaceBodyTemplate("Body: %Body%");
            Assert.StartsWith("Body: " + ping.HostName + "|", message.Body);
        }

        [Fact]
        public void AppendMonitorMergesSamplesOverThePeriod()
        {
            // First sample 30% over 0–1000 ms; the appended one 60% over 1000–1500 ms.
            MNTCPUBusy cpuBusy = new MNTCPUBusy(c_Watcher, doAt(0), "CPU0", 30f, doAt(1000));
            cpuBusy.AppendMonitor(new MNTCPUBusy(c_Watcher, doAt(1000), "CPU0", 60f, doAt(1500)));
            // Weighted by duration: (30 × 1000 + 60 × 500) / 1500 = 40, not the plain mean of 45.
            Assert.Equal(40f, cpuBusy.BusyPercent_Average, 3);
            Assert.Equal(new[] { 30f, 60f }, new[] { cpuBusy.BusyPercent_Min, cpuBusy.BusyPercent_Max });
            // After the merge the period ends at the later sample's end and still starts at the
            // first sample's start.
            Assert.Equal(doAt(1500).DateTime, cpuBusy.OccurredTime.DateTime);
            Assert.Equal(doAt(0).DateTime, cpuBusy.WatchStartTime.DateTime);

            MNTDiskBusy diskBusy = new MNTDiskBusy(c_Watcher, doAt(0), "C:", 40f, doAt(1000));
            diskBusy.AppendMonitor(new MNTDiskBusy(c_Watcher, doAt(1000), "C:", 80f, doAt(4000)));
            // (40 × 1000 + 80 × 3000) / 4000 = 70.
            Assert.Equal(70f, diskBusy.BusyPercent_Average, 3);
            Assert.Equal(new[] { 40f, 80f }, new[] { diskBusy.BusyPercent_Min, diskBusy.BusyPercent_Max });

            MNTDiskSpace diskSpace = new MNTDiskSpace(c_Watcher, "C:", "SYS", 1000, 250, doAt(0));
            diskSpace.AppendMonitor(new MNTDiskSpace(c_Watcher, "C:", "SYS", 1000, 351, doAt(60000)));
            // Disk space is averaged per sample, not by time: (250 + 351) / 2 = 300.5, kept as the
            // whole number 300; WatchCount counts the two samples.
            Assert.Equal(new long[] { 300, 250, 351, 1000 }, new[] { diskSpace.FreeSpaceBytes_Average, diskSpace.FreeSpaceBytes_Min, diskSpace.FreeSpaceBytes_Max, diskSpace.CapacityBytes_Average });
            Assert.Equal(2, diskSpace.WatchCount);
            Assert.Equal(doAt(60000).DateTime, diskSpace.OccurredTime.DateTime);

            MNTPhysicalMemory physicalMemory = new MNTPhysicalMemory(c_Watcher, doAt(0), 4000, 500, doAt(180000));
            physicalMemory.AppendMonitor(new MNTPhysicalMemory(c_Watcher, doAt(180000), 8000, 2000, doAt(240000)));
            // Weighted by time: (500 × 180000 + 2000 × 60000) / 240000 = 875.
            Assert.Equal(new long[] { 875, 500, 2000, 8000 }, new[] { physicalMemory.FreeSpaceBytes_Average, physicalMemory.FreeSpaceBytes_Min, physicalMemory.FreeSpaceBytes_Max, physicalMemory.CapacityBytes });

            MNTVirtualMemory virtualMemory = new MNTVirtualMemory(c_Watcher, doAt(0), 9000, 2000, doAt(180000));
            virtualMemory.AppendMonitor(new MNTVirtualMemory(c_Watcher, doAt(180000), 6000, 1000, doAt(300000)));
            // (2000 × 180000 + 1000 × 120000) / 300000 = 1600; here and in the physical-memory
            // case the capacity kept is the larger of the two.
            Assert.Equal(new long[] { 1600, 1000, 2000, 9000 }, new[] { virtualMemory.FreeSpaceBytes_Average, virtualMemory.FreeSpaceBytes_Min, virtualMemory.FreeSpaceBytes_Max, virtualMemory.CapacityBytes });

            MNTCustom0 custom = new MNTCustom0(c_Watcher, doAt(1000), doAt(0), "O", "K", "V", "K1", "K2", "K3", "K4", "K5", MNTCustomBase.CustomStatusCode.Good, "W", 2f, 2f, 2f);
            custom.AppendMonitor(new MNTCustom0(c_Watcher, doAt(4000), doAt(1000), "O", "K", "V", "K1", "K2", "K3", "K4", "K5", MNTCustomBase.CustomStatusCode.Good, "W", 4f, 4f, 4f));
            // Each sample runs from its second time argument to its first: (2 × 1000 + 4 × 3000) /
            // 4000 = 3.5.
            Assert.Equal(3.5f, custom.CustomValue_Average, 3);
            Assert.Equal(new[] { 2f, 4f }, new[] { custom.CustomValue_Minimum, custom.CustomValue_Maximum });

            // Merging a record of another type throws rather than mixing fields.
            Assert.Throws<InvalidCastException>(() => cpuBusy.AppendMonitor(diskBusy));
            // Ping records are not merged at all.
            Assert.Throws<NotSupportedException>(() => TestHelper.NewPing(null, null, null).AppendMonitor(TestHelper.NewPing(null, null, null)));
        }

        [Fact]
        public void CleanupAndShrinkPrepareRecordsForStorage()
        {
            // Endpoint and message hold apostrophes, a tab and a line break, which CleanupData
            // treats differently.
            MNTPing ping = new MNTPing(WatcherTypeCode.UCSPingWatcher, null, null, null, "Bob's gateway", "localhost", 1, 0, 1, 1, 1, "line 1\r\nit's\tdone");
            ping.CleanupData();
            // Apostrophe becomes an underscore in the endpoint.
            Assert.Equal("Bob_s_gateway", ping.ForDisplayEndpoint);
            // The tab and apostrophe become underscores, while the CR LF line break is kept.
            Assert.Equal("line 1\r\nit_s_done", ping.Message);

            MNTDBQuery dbQuery = new MNTDBQuery(WatcherTypeCode.UCSDBMonitor, null, "MainDB", "Q1", "select 1\r\nfrom dual where name = 'a'", 1, 15, "ok");
            dbQuery.CleanupData();
            Assert.Equal("select 1\r\nfrom dual where name = _a_", dbQuery.QueryString);

            // With two leading BOMs, construction drops one and CleanupData drops the other.
            MNTTextLog textLog = new MNTTextLog(c_Watcher, "/var/log", "app.log", "App", MNTTextLog.BOM + MNTTextLog.BOM + "started", false);
            Assert.Equal(MNTTextLog.BOM + "started", textLog.LogText);
            textLog.CleanupData();
            Assert.Equal("started", textLog.LogText);

            MNTEventLog eventLog = new MNTEventLog(c_Watcher, new EventLogData(doAt(0), "System", EventLogTypeCode.Error, "Disk", 7, new string('x', 9000)), false, false);
            eventLog.ShrinkData();
            // The ellipsis takes three bytes in UTF-8, so 7997 characters plus it fill the
            // 8000-byte event-log default exactly.
            Assert.Equal(new string('x', 7997) + "…", eventLog.Message);

            MNTErrorMessage errorMessage = new MNTErrorMessage(c_Watcher, null, null, null, "0500-100-A", new string('s', 600), new string('b', 9000));
            errorMessage.ShrinkData();
            // 509 + 3 = 512 bytes for the subject, 7997 + 3 = 8000 bytes for the body, the message
            // defaults.
            Assert.Equal(new string('s', 509) + "…", errorMessage.Subject);
            Assert.Equal(new string('b', 7997) + "…", errorMessage.MessageText);
        }

        [Fact]
        public void GetGrowDataReownsTheLineAndLeavesTheRecord()
        {
            MNTPing ping = TestHelper.NewPing(null, null, null);
            ping.NodeInstanceID = "INST1";
            // Kept to show afterwards that GetGrowData leaves the source record unchanged.
            string savedLine = ping.EncodeString;

            // The grown data is read as a plain tab-separated line into a new record.
            MNTPing grown = new MNTPing(new BSTRX(ping.GetGrowData("NEWOWNERID", "NEWCD", "NEWNODE"), BSTRX.StringStyle.PlainTab));

            // The grown copy gets a fresh 32-digit hex record ID.
            Assert.NotEqual(ping.RecID, grown.RecID);
            Assert.Matches("^[0-9A-F]{32}$", grown.RecID);
            Assert.Equal(new[] { "NEWOWNERID", "NEWCD", "NEWNODE" }, new[] { grown.OwnerID, grown.OwnerCD, grown.NodeID });
            // The new instance ID is the upper-case hex MD5 of the UTF-8 text of new OwnerID, new
            // NodeID and the old instance ID, joined in that order.
            Assert.Equal(Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes("NEWOWNERIDNEWNODEINST1"))), grown.NodeInstanceID);
            Assert.Equal(savedLine, ping.EncodeString);

            MNTPing ownerLinked = TestHelper.NewPing("OTHERID", "OTHER01", null);
            ownerLinked.NodeInstanceID = "INST2";
            MNTPing grownOwnerLinked = new MNTPing(new BSTRX(ownerLinked.GetGrowData("NEWOWNERID", "NEWCD", "NEWNODE"), BSTRX.StringStyle.PlainTab));
            // A record linked to its owner stays without a node and keeps its instance ID
            // untouched.
            Assert.Equal(string.Empty, grownOwnerLinked.NodeID);
            Assert.Equal("INST2", grownOwnerLinked.NodeInstanceID);
        }

        [Fact]
        public void MessagesKeepCodeSubjectAndSubstitutionsAndPickTheirCode()
        {
            // Saved and read back together so that the codes, subjects and substitutions are
            // checked after a round trip.
            MNTBase[] records = TestHelper.SaveAndReadBack("MESSAGES", new MNTBase[] {
                new MNTErrorMessage(c_Watcher, null, null, null, "0500-100-A", "Disk full", "C: is full"),
                new MNTWarningMessage(c_Watcher, null, null, null, "9950-100-B", doAt(0), new[] { new AlterString("%Disk%", "C:") }),
                new MNTInformationMessage(c_Watcher, "started"),
                new MNTInformationMessage(c_Watcher, "OTHERID", "OTHER01", "started"),
                new MNTWarningMessage(c_Watcher, null, null, null, "0500-10-B", "Bad code", "text") });

            MNTErrorMessage error = Assert.IsType<MNTErrorMessage>(records[0]);
            Assert.Equal(new[] { "0500-100-A", "Disk full", "C: is full" }, new[] { error.NotificationCD, error.Subject, error.MessageText });
            // The message code decides the code type: General for the first record here, Node for
            // the second and System for the fifth.
            Assert.Equal(Code_MessageCD.MessageCDTypeCode.General, error.MessageCDType);
            Assert.Equal("0500-100-A", error.GetMessageCD(SystemMessageVersionCode.Standard));
            // An error message given as text exposes that text as a single %ErrorMessage%
            // substitution.
            AlterString errorText = Assert.Single(error.GetAlterStrings());
            Assert.Equal(new[] { "%ErrorMessage%", "C: is full" }, new[] { errorText.Key, errorText.Value });

            MNTWarningMessage warning = Assert.IsType<MNTWarningMessage>(records[1]);
            Assert.Equal(Code_MessageCD.MessageCDTypeCode.Node, warning.MessageCDType);
            AlterString disk = Assert.Single(warning.GetAlterStrings());
            Assert.Equal(new[] { "%Disk%", "C:" }, new[] { disk.Key, disk.Value });

            MNTInformationMessage nodeInformation = Assert.IsType<MNTInformationMessage>(records[2]);
            MNTInformationMessage ownerInformation = Assert.IsType<MNTInformationMessage>(records[3]);
            // A message given without a code picks one by whether the record belongs to the node
            // or to another owner.
            Assert.Equal("0110-050-D", nodeInformation.GetMessageCD(SystemMessageVersionCode.Standard));
            Assert.Equal("0110-060-D", ownerInformation.GetMessageCD(SystemMessageVersionCode.Standard));
            // The owner information record reports the agent's owner code as its notification
            // owner.
            Assert.Equal(TestHelper.c_OwnerCD, ownerInformation.NotificationOwnerCD);

            Assert.Equal(Code_MessageCD.MessageCDTypeCode.System, ((MNTMessageBase)records[4]).MessageCDType);
            Assert.True(MNTMessageBase.CheckFCMSpecialCode("9912-FCM-A"));
            // The special-code check accepts exactly one trailing letter; two are refused.
            Assert.False(MNTMessageBase.CheckFCMSpecialCode("9912-FCM-AB"));
        }

        [Fact]
        public void ChangeNotificationFlagsSurviveAMonitorFile()
        {
            // The three flags are given as true, false, true so that a swapped pair would show.
            MNTOperation_ChangeNotification change = new MNTOperation_ChangeNotification(c_Watcher, true, false, true);

            // The wrapper's inner MNTOperation is what gets saved; one record comes back.
            MNTBase record = Assert.Single(TestHelper.SaveAndReadBack("OPERATION", change.MNTOperation));

            MNTOperation_ChangeNotification readChange = new MNTOperation_ChangeNotification(record);
            Assert.Equal(MNTOperation.FunctionCode.ChangeNotification, readChange.MNTOperation.Function);
            Assert.Equal(new[] { true, false, true }, new[] { readChange.WriteMessage, readChange.UseMail, readChange.UsePhone });
            // Only operation records can be wrapped; any other record throws.
            Assert.Throws<InvalidCastException>(() => new MNTOperation_ChangeNotification(new MNTDummy(c_Watcher)));
        }

        [Fact]
        public void TCPPortSettingsRoundTripAndBadSettingsAreRefused()
        {
            TCPPortInfo portInfo = new TCPPortInfo { FQDN = "db, primary", PortType = TCPPortInfo.PortTypeCode.UDP, PortNumber = 5432 };
            // The FQDN is quoted because it holds a comma, and UDP is written as 200.
            Assert.Equal("/TCPPortWatch/,\"db, primary\",200,5432", portInfo.EncodeString);

            MNTTCPPort port = Assert.IsType<MNTTCPPort>(Assert.Single(TestHelper.SaveAndReadBack("TCPPORT",
                new MNTTCPPort(WatcherTypeCode.UCSTCPPortWatcher, null, null, null, "DB", new TCPPortInfo(portInfo.EncodeString), 3, 0, 1, 5, 2, "open"))));
            Assert.Equal(new object[] { "db, primary", TCPPortInfo.PortTypeCode.UDP, 5432 }, new object[] { port.TCPPortInfo.FQDN, port.TCPPortInfo.PortType, port.TCPPortInfo.PortNumber });
            // The port type is offered to messages as its name, UDP.
            Assert.Equal("UDP", port.GetAlterStrings().Single(alterString => alterString.Key == "%PortType%").Value);

            // An empty setting gives a TCP port.
            Assert.Equal(TCPPortInfo.PortTypeCode.TCP, new TCPPortInfo(string.Empty).PortType);
            // Each bad setting carries the error number its message must contain: too few fields
            // (1), wrong header (2), port type not a known number (3), port not a number (4).
            foreach (var badSetting in new[] { ("/TCPPortWatch/,db,100", 1), ("/Other/,db,100,80", 2), ("/TCPPortWatch/,db,TCP,80", 3),
                                               ("/TCPPortWatch/,db,150,80", 3), ("/TCPPortWatch/,db,100,http", 4) })
            {
                UserException error = Assert.Throws<UserException>(() => new TCPPortInfo(badSetting.Item1));
                Assert.Contains("Error " + badSetting.Item2 + ":", error.Message);
            }
        }

        [Fact]
        public void MonitorSettingsDefaultSaveRefreshAndReload()
        {
            string filePath = Path.Combine(INISystem.INIFileFolderPath, INIMonitorData.c_FileName);
            INIMonitorData settings = INIMonitorData.INIInstance;
            // The settings file is shared by the whole program, so the finally block puts it back
            // to defaults.
            try
            {
                // With no file, Reload gives every default.
                File.Delete(filePath);
                settings.Reload();
                Assert.Equal(new[] { 8000, 8000, 512, 8000, 5, 100 }, new[] { settings.MaximumByteLengthInUTF8_EventLog, settings.MaximumByteLengthInUTF8_TextLog,
                    settings.MaximumByteLengthInUTF8_Message_Subject, settings.MaximumByteLengthInUTF8_Message_Body, settings.SaveRetryCount, settings.SaveRetryIntervalMilliseconds });
                Assert.Equal("%pss% (%vb%)", settings.OSVersionPattern);
                WindowsOSVersion osVersion = new WindowsOSVersion();
                // The default pattern expands to the short product name and service pack, then
                // version and build in brackets.
                Assert.Equal(osVersion.ProductName_CSDVersdion_Short + " (" + osVersion.Version_Build + ")", settings.OSVersion);

                settings.SaveRetryCount = 7;
                settings.MaximumByteLengthInUTF8_TextLog = 8000;
                settings.Save();
                // Only values that differ from their defaults are written; the text-log limit was
                // set to its default, 8000, so it is left out.
                Assert.Equal(new[] { "SaveRetryCount=7" }, File.ReadAllLines(filePath));

                // Reload reads the file again even where nothing asked whether it changed.
                File.AppendAllText(filePath, "SaveRetryIntervalMilliseconds=250" + Environment.NewLine);
                settings.Reload();
                Assert.Equal(new[] { 7, 250 }, new[] { settings.SaveRetryCount, settings.SaveRetryIntervalMilliseconds });

                settings.SaveRetryCount = 9;
                // With the file unchanged, Refresh keeps the in-memory 9 instead of reading the
                // file.
                settings.Refresh();
                Assert.Equal(9, settings.SaveRetryCount);
                // A value that is not a number falls back to its default.
                File.WriteAllText(filePath, "SaveRetryCount=8" + Environment.NewLine + "SaveRetryIntervalMilliseconds=soon" + Environment.NewLine);
                settings.Refresh();
                Assert.Equal(new[] { 8, 100 }, new[] { settings.SaveRetryCount, settings.SaveRetryIntervalMilliseconds });
            }
            finally
            {
                // Deleting and reloading leaves every setting at its default for the other tests.
                File.Delete(filePath);
                settings.Reload();
            }
        }

        [Fact]
        public void ServiceRecordsMapStatusAndRecogniseAgentServices()
        {
            // Each ServiceControllerStatus maps to the ServiceStatusCode of the same name.
            foreach (var status in new[] { (ServiceControllerStatus.Running, ServiceStatusCode.Running), (ServiceControllerStatus.Stopped, ServiceStatusCode.Stopped),
                                           (ServiceControllerStatus.Paused, ServiceStatusCode.Paused), (ServiceControllerStatus.StartPending, ServiceStatusCode.StartPending),
                                           (ServiceControllerStatus.ContinuePending, ServiceStatusCode.ContinuePending), (ServiceControllerStatus.StopPending, ServiceStatusCode.StopPending),
                                           (ServiceControllerStatus.PausePending, ServiceStatusCode.PausePending) })
            {
                Assert.Equal(status.Item2, new MNTService(c_Watcher, "svc", "Service", status.Item1).ServiceStatus);
            }

            // The names differ in case from the agent's own names, to test how each watcher type
            // compares them.
            MNTBase[] records = TestHelper.SaveAndReadBack("SERVICES",
                new MNTService(WatcherTypeCode.UCSWindowsWatcher, UCSEnvironments.AgentServiceName.ToLower(), "Agent", ServiceControllerStatus.Running),
                new MNTService(WatcherTypeCode.UCSLinuxWatch, UCSEnvironments.AgentServiceName_Linux.ToUpper(), "Agent", ServiceControllerStatus.Stopped),
                new MNTService(WatcherTypeCode.UCSLinuxWatch, UCSEnvironments.WatchServiceName_Linux, "Watch", ServiceControllerStatus.Running));

            MNTService[] services = records.Cast<MNTService>().ToArray();
            Assert.Equal(new[] { ServiceStatusCode.Running, ServiceStatusCode.Stopped, ServiceStatusCode.Running }, services.Select(service => service.ServiceStatus));
            // For the Windows watcher the name matches without regard to case; for the Linux
            // watcher the upper-cased name does not match, while the exact lower-case name does.
            Assert.Equal(new[] { true, false, true }, services.Select(service => service.IsUCSAgentService));
            Assert.True(MNTService.IsUCSAgentService_Windows(UCSEnvironments.LeadingServiceName.ToUpper()));
            Assert.False(MNTService.IsUCSAgentService_Windows("sshd"));
        }

        [Fact]
        public void PerformanceMonitorRecordsAreFilledBeforeSaveAndCustom1KeepsItsGraph()
        {
            TestHelper.ClearQueue(TestHelper.c_OwnerCD);
            // Key1 marks this as a performance-monitor record, so the name, key and value
            // placeholders are filled from K2, K3 and K4 and from the values.
            new MNTCustom0(c_Watcher, doAt(1000), doAt(0), "%CategoryName%: %CounterName%", "%InstanceName% " + new string('x', 200),
                           "%Number_Average% %Unit_Average%B (min %Number_Minimum%, max %Unit_Maximum%B)", MNTCustomBase.c_PerformanceMonitorWatch_Key1,
                           "Memory", "Available Bytes", "_Total", string.Empty, MNTCustomBase.CustomStatusCode.Good, "W1", 2048f, 1024f, 3145728f).SaveUCSMonitorFile();
            new MNTCustom1(c_Watcher, doAt(1000), doAt(0), "%CategoryName%", "Key", "Value", "Plain", "Memory", "K3", "K4", "K5",
                           MNTCustomBase.CustomStatusCode.Good, "W1", 5f, 1f, 9f, MNTCustom1.GraphTypeCode.Rate).SaveUCSMonitorFile();

            MNTBase[] records = TestHelper.ReadQueue(TestHelper.c_OwnerCD);

            MNTCustom0 performance = Assert.IsType<MNTCustom0>(records[0]);
            Assert.Equal("Memory: Available Bytes", performance.CustomOrderName);
            // The filled key string is cut to 128 characters.
            Assert.Equal(("_Total " + new string('x', 200)).Substring(0, 128), performance.CustomKeyString);
            // Numbers get thousands separators and two decimals, units are scaled: 2048 is 2.0KB
            // and 3145728 is 3.0MB.
            Assert.Equal("2,048.00 2.0KB (min 1,024.00, max 3.0MB)", performance.CustomValueString);
            MNTCustom1 custom1 = Assert.IsType<MNTCustom1>(records[1]);
            Assert.Equal(MNTCustom1.GraphTypeCode.Rate, custom1.GraphType);
            // Without the performance-monitor key the placeholder stays as written.
            Assert.Equal("%CategoryName%", custom1.CustomOrderName);
        }

        [Fact]
        public void CloudRecordsKeepInstancesAndStatus()
        {
            MNTAzureInstanceInfo[] errors = { new MNTAzureInstanceInfo { AzureInstanceName = "WebRole_IN_0", AzureStatus = "Stopped" } };
            MNTAzureInstanceInfo[] warnings = { new MNTAzureInstanceInfo { AzureInstanceName = "WebRole_IN_1", AzureStatus = "Busy" },
                                                new MNTAzureInstanceInfo { AzureInstanceName = "WebRole_IN_2", AzureStatus = "Starting" } };
            MNTBase[] records = TestHelper.SaveAndReadBack("CLOUD",
                new MNTAzureInstance(WatcherTypeCode.UCSAzureInstanceWatcher, null, null, null, "svc", "WebRole", AzureDeploymentSlotTypeCode.Production, 3, 0, errors, warnings),
                new MNTVMWatch_Azure(WatcherTypeCode.UCSVMScheduler, null, null, null, "svc", "WebRole", "dep1", VMWatchStatusCode.Warning, "Starting", true),
                new MNTVMWatch_Amazon(WatcherTypeCode.UCSVMScheduler, null, null, null, "ap-northeast-1", "i-0abc", VMWatchStatusCode.Error, "stopped", false));

            MNTAzureInstance azure = Assert.IsType<MNTAzureInstance>(records[0]);
            Assert.Equal(new[] { "WebRole_IN_0:Stopped" }, azure.MNTAzureInstanceErrorInfos.Select(info => info.AzureInstanceName + ":" + info.AzureStatus));
            Assert.Equal(new[] { "WebRole_IN_1:Busy", "WebRole_IN_2:Starting" }, azure.MNTAzureInstanceWarningInfos.Select(info => info.AzureInstanceName + ":" + info.AzureStatus));
            // The placeholder counts the warning instances, here two.
            Assert.Equal("2", azure.GetAlterStrings().Single(alterString => alterString.Key == "%WarningInstanceNumber%").Value);

            MNTVMWatch_Azure vmAzure = Assert.IsType<MNTVMWatch_Azure>(records[1]);
            Assert.Equal(new object[] { "dep1", VMWatchStatusCode.Warning, true }, new object[] { vmAzure.VMWatchAzureDeploymentName, vmAzure.VMWatchStatus, vmAzure.SuppressErrorNotification });

            MNTVMWatch_Amazon vmAmazon = Assert.IsType<MNTVMWatch_Amazon>(records[2]);
            Assert.Equal(new object[] { "i-0abc", VMWatchStatusCode.Error, false }, new object[] { vmAmazon.VMWatchAmazonInstanceID, vmAmazon.VMWatchStatus, vmAmazon.SuppressErrorNotification });
            // The region code is shown by its display name.
            Assert.Equal("Asia Pacific (Tokyo)", vmAmazon.GetAlterStrings().Single(alterString => alterString.Key == "%RegionDisplayName%").Value);
        }

        [Fact]
        public void MultiInstanceNodeRecordsCarryTheirInstance()
        {
            // The agent settings for the scope mark a multi-instance node on shared Azure
            // instances.
            using (new INIScope("UCSAgentENV.ini", "IsMultiInstanceNode=True\nAgentNodeType=200"))
            {
                using (new INIScope("UCSInstanceENV.ini", "NodeInstanceID=INST01\nNodeInstanceName=web1\nAzureRoleName=WebRole\nAzureDeploymentID=dep1\nAzureInstanceName=WebRole_IN_0"))
                {
                    MNTBase record = Assert.Single(TestHelper.SaveAndReadBack("MULTI", new MNTDummy(c_Watcher)));

                    Assert.Equal(new[] { "INST01", "web1" }, new[] { record.NodeInstanceID, record.NodeInstanceName });
                    // Node type 200 gives Azure additional information; the Amazon ID stays empty.
                    Assert.Equal(AdditionalInfoTypeCode.Azure, record.AdditionalInfoType);
                    Assert.Equal(new[] { "WebRole", "dep1", "WebRole_IN_0", string.Empty }, new[] { record.AzureRoleName, record.AzureDeploymentID, record.AzureInstanceName, record.AmazonInstanceID });
                    // Another owner's record carries no instance ID even on a multi-instance node.
                    Assert.Equal(string.Empty, new MNTDummy(c_Watcher, "OTHERID", "OTHER01", null).NodeInstanceID);
                }
                using (new INIScope("UCSInstanceENV.ini", "NodeInstanceName=web1"))
                {
                    // On a multi-instance node a record cannot be built while the instance ID is
                    // empty.
                    Assert.Equal("NodeInstanceID is Empty!", Assert.Throws<UserException>(() => new MNTDummy(c_Watcher)).Message);
                }
            }
        }
    }
}

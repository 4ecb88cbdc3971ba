/*
 * Checks how monitor records encode and decode their fields through save-and-read round trips and
 * direct construction. It covers reading short or older layouts with fallback values and growing
 * them on save, picking up node-instance settings from INI contents, cutting long texts, and
 * filling message templates. Most tests build records or raw lines and pass them through
 * TestHelper into a named queue folder. They then compare the read-back objects, their item counts
 * and their encoded strings. INIScope blocks supply the INI contents that record constructors read
 * inside them, so the nesting decides which settings each constructor sees.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;

using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Monitor;

using Xunit;

namespace lorrevia.com.UCS.Monitor.Tests
{
    /// <summary>
    /// The rules, branches and error paths the jobs rest on
    /// </summary>
    public class RuleTests : OutputTestBase
    {
        /// <summary>
        /// Watcher type stamped on most records built here; the Azure and Linux cases pass their
        /// own.
        /// </summary>
        private const WatcherTypeCode c_Watcher = WatcherTypeCode.UCSWindowsWatcher;
        private static readonly UTCDateTime s_StartTime = new UTCDateTime(TestHelper.c_StartTime);

        /// <summary>
        /// Builds a raw record line in the 1.2 record version for the shared watcher, so each test
        /// only lists the type-specific items.
        /// </summary>
        private static BSTRX doNewLine(MonitorRecTypeCode inMonitorRecType, params string[] inItems)
        {
            return TestHelper.NewRecordLine(MNTBase.c_RecVersion010200, inMonitorRecType, c_Watcher, "020300", inItems);
        }

        [Fact]
        public void RecordEncodingKeepsTabsLineBreaksBackslashesAndNestedLists()
        {
            // Mixes real tabs and line breaks with literal backslash sequences and a trailing
            // backslash, so decoding must not confuse the two.
            string text = "tab\there\r\nnext line\\t is no tab\\";
            MNTAzureInstanceInfo[] errors = { new MNTAzureInstanceInfo { AzureInstanceName = "IN\t0\\", AzureStatus = "Stopped\r\nhard" } };

            MNTBase[] records = TestHelper.SaveAndReadBack("ENCODING",
                new MNTErrorMessage(c_Watcher, null, null, null, "0500-100-A", "subject\twith tab", text),
                new MNTWarningMessage(c_Watcher, null, null, null, "9950-100-B", s_StartTime, new[] { new AlterString("%Path%", "C:\\logs\\\tnew\n"), new AlterString("%Empty%", string.Empty) }),
                new MNTWarningMessage(c_Watcher, null, null, null, "9950-100-B", s_StartTime, new AlterString[0]),
                new MNTAzureInstance(WatcherTypeCode.UCSAzureInstanceWatcher, null, null, null, "svc", "role", AzureDeploymentSlotTypeCode.Production, 1, 0, errors, new MNTAzureInstanceInfo[0]));

            // Four records must give exactly four lines across all queue files, which shows that
            // embedded line breaks never split a record.
            Assert.Equal(4, Directory.GetFiles(TestHelper.QueueFolderPath("ENCODING")).Sum(path => File.ReadAllLines(path).Length));
            MNTErrorMessage error = (MNTErrorMessage)records[0];
            Assert.Equal(new[] { "subject\twith tab", text }, new[] { error.Subject, error.MessageText });
            // Alter strings come back as ordered key and value pairs, with the empty value kept
            // rather than dropped.
            Assert.Equal(new[] { "%Path%", "C:\\logs\\\tnew\n", "%Empty%", string.Empty },
                         ((MNTWarningMessage)records[1]).AlterStrings.SelectMany(alterString => new[] { alterString.Key, alterString.Value }));
            // An empty alter-string array round-trips as empty, not as one blank entry.
            Assert.Empty(((MNTWarningMessage)records[2]).AlterStrings);
            MNTAzureInstance azure = (MNTAzureInstance)records[3];
            Assert.Equal(new[] { "IN\t0\\", "Stopped\r\nhard" }, new[] { azure.MNTAzureInstanceErrorInfos[0].AzureInstanceName, azure.MNTAzureInstanceErrorInfos[0].AzureStatus });
            Assert.Empty(azure.MNTAzureInstanceWarningInfos);
            // The error-instance substitution joins name and status with a colon and ends each
            // entry with a new line, escaped characters included.
            Assert.Equal("IN\t0\\:Stopped\r\nhard" + Environment.NewLine, azure.GetAlterStrings().Single(alterString => alterString.Key == "%ErrorInstanceInfos%").Value);
        }

        [Fact]
        public void OlderRecordVersionsReadAndSaveInTheirOwnLayout()
        {
            MNTBase[] records = TestHelper.WriteAndReadBack("OLDVERSION",
                TestHelper.NewRecordLine(MNTBase.c_RecVersion010000, MonitorRecTypeCode.Process, c_Watcher, "010000", "sshd", string.Empty, "2", "OpenSSH"),
                TestHelper.NewRecordLine(MNTBase.c_RecVersion010100, MonitorRecTypeCode.Process, c_Watcher, "010100", "cron", string.Empty, "1", "Cron"));

            // A 1.0 line reads 12 items and has no instance fields, so NodeInstanceID is empty.
            MNTProcess version1 = Assert.IsType<MNTProcess>(records[0]);
            Assert.Equal(new object[] { 12, string.Empty, "sshd", 2, "OpenSSH" }, new object[] { version1.BaseItemCount, version1.NodeInstanceID, version1.ProcessName, version1.ProcessCount, version1.DisplayProcessName });
            Assert.Equal(TestHelper.c_OccurredTime, version1.OccurredTime.SaveDateTimeWithMillisec);
            // The line carries the initial creation time, which falls back to the occurred time.
            Assert.Equal(TestHelper.c_OccurredTime, version1.CreateTime.SaveDateTimeWithMillisec);
            // A 1.1 line reads 14 items and yields instance ID and name fields that the 1.0 line
            // lacks.
            MNTProcess version2 = Assert.IsType<MNTProcess>(records[1]);
            Assert.Equal(new object[] { 14, "INST1", "web1", "cron", 1 }, new object[] { version2.BaseItemCount, version2.NodeInstanceID, version2.NodeInstanceName, version2.ProcessName, version2.ProcessCount });

            MNTBase[] saved = TestHelper.SaveAndReadBack("OLDVERSION", records);
            // Saving keeps each record's own version instead of upgrading it.
            Assert.Equal(new[] { MNTBase.c_RecVersion010000, MNTBase.c_RecVersion010100 }, saved.Select(record => record.RecVersion));
            // Each saved line gains four items (12 to 16, 14 to 18), yet the encoded strings below
            // stay identical, so the added items do not change the record's content.
            Assert.Equal(new[] { 16, 18 }, saved.Select(TestHelper.ItemCount));
            Assert.Equal(records.Select(record => record.EncodeString), saved.Select(record => record.EncodeString));
        }

        [Fact]
        public void ShortSampleLayoutsReadWithFallbacksAndGrowOnSave()
        {
            MNTBase[] records = TestHelper.WriteAndReadBack("OLDSAMPLES",
                doNewLine(MonitorRecTypeCode.CPUBusy, TestHelper.c_StartTime, "CPU0", "25"),
                doNewLine(MonitorRecTypeCode.DiskBusy, TestHelper.c_StartTime, "C:", "50"),
                doNewLine(MonitorRecTypeCode.DiskSpace, "C:", "SYS", "1000", "250"),
                doNewLine(MonitorRecTypeCode.PhysicalMemory, "1000", "400"),
                doNewLine(MonitorRecTypeCode.PhysicalMemory, "1000", "800", "300", "500", "2"),
                TestHelper.NewRecordLine(MNTBase.c_RecVersion010200, MonitorRecTypeCode.PhysicalMemory, WatcherTypeCode.UCSWindowsWatcher, "01060100",
                                         "1000", "1200", "500", "700", "2", TestHelper.c_StartTime),
                doNewLine(MonitorRecTypeCode.VirtualMemory, "1000", "400"));

            MNTCPUBusy cpuBusy = (MNTCPUBusy)records[0];
            // With one CPU sample, the single value 25 fills the average, minimum and maximum.
            Assert.Equal(new[] { 25f, 25f, 25f }, new[] { cpuBusy.BusyPercent_Average, cpuBusy.BusyPercent_Min, cpuBusy.BusyPercent_Max });
            // Missing watch length and status fall back to 60000 milliseconds and Unknown.
            Assert.Equal(60000.0, cpuBusy.WatchMilliSeconds);
            Assert.Equal(WatcherStatusCode.Unknown, cpuBusy.WatcherStatus);
            MNTDiskBusy diskBusy = (MNTDiskBusy)records[1];
            Assert.Equal(new[] { 50f, 50f, 50f }, new[] { diskBusy.BusyPercent_Average, diskBusy.BusyPercent_Min, diskBusy.BusyPercent_Max });
            MNTDiskSpace diskSpace = (MNTDiskSpace)records[2];
            // A single disk-space sample gives equal minimum and maximum for capacity (1000) and
            // free space (250) and a watch count of 1.
            Assert.Equal(new long[] { 1000, 1000, 250, 250, 1 }, new long[] { diskSpace.CapacityBytes_Min, diskSpace.CapacityBytes_Max, diskSpace.FreeSpaceBytes_Min, diskSpace.FreeSpaceBytes_Max, diskSpace.WatchCount });
            // The three memory layouts all read a free average of 400; the two short ones derive
            // different start times, while the longest reads the start time it carries.
            foreach (var memory in new[] { (records[3], "20261214090000000"), (records[4], "20261214085900000"), (records[5], TestHelper.c_StartTime) })
            {
                MNTPhysicalMemory physicalMemory = (MNTPhysicalMemory)memory.Item1;
                Assert.Equal(400, physicalMemory.FreeSpaceBytes_Average);
                Assert.Equal(memory.Item2, physicalMemory.WatchStartTime.SaveDateTimeWithMillisec);
            }
            Assert.Equal(new long[] { 300, 500 }, new[] { ((MNTPhysicalMemory)records[5]).FreeSpaceBytes_Min, ((MNTPhysicalMemory)records[5]).FreeSpaceBytes_Max });
            MNTVirtualMemory virtualMemory = (MNTVirtualMemory)records[6];
            Assert.Equal(new long[] { 400, 400, 400 }, new[] { virtualMemory.FreeSpaceBytes_Average, virtualMemory.FreeSpaceBytes_Min, virtualMemory.FreeSpaceBytes_Max });
            // Virtual memory without a watch length falls back to one minute.
            Assert.Equal(1.0, virtualMemory.WatchMinutes);

            MNTBase[] grown = TestHelper.SaveAndReadBack("OLDSAMPLES", records);
            // Saving grows every short layout to the current item count; the disk-space record has
            // more items than the others.
            Assert.Equal(new[] { 23, 23, 26, 22, 22, 22, 22 }, grown.Select(TestHelper.ItemCount));
            Assert.Equal(records.Select(record => record.EncodeString), grown.Select(record => record.EncodeString));

            // A used-bytes record merged with a later sample is saved with the merged figures.
            grown[5].AppendMonitor(new MNTPhysicalMemory(c_Watcher, s_StartTime, 1000, 200, new UTCDateTime(s_StartTime.DateTime.AddMinutes(2))));
            // Merging the 200 free-byte sample into the record with average 400, minimum 300 and
            // maximum 500 gives average 300 and minimum 200, and the maximum stays 500.
            MNTPhysicalMemory merged = (MNTPhysicalMemory)TestHelper.SaveAndReadBack("OLDSAMPLES", grown[5])[0];
            Assert.Equal(new long[] { 300, 200, 500 }, new[] { merged.FreeSpaceBytes_Average, merged.FreeSpaceBytes_Min, merged.FreeSpaceBytes_Max });
        }

        [Fact]
        public void ShortTextLayoutsReadWithFallbacksAndGrowOnSave()
        {
            // Encodes one instance info and wraps it as a nested list item, the form the Azure
            // line carries.
            string errorInfos = new BSTRX(new[] { new MNTAzureInstanceInfo { AzureInstanceName = "IN_0", AzureStatus = "Stopped" }.EncodeString }).Plain;
            MNTBase[] records = TestHelper.WriteAndReadBack("OLDTEXTS",
                doNewLine(MonitorRecTypeCode.EventLog, "System", "30", "Disk", "7", "bad block"),
                doNewLine(MonitorRecTypeCode.TextLog, "/var/log", "app.log", "App", "text"),
                doNewLine(MonitorRecTypeCode.Process, "sshd", string.Empty, "2"),
                doNewLine(MonitorRecTypeCode.DBSpace, "maindb", "-1", "100", "50"),
                doNewLine(MonitorRecTypeCode.DBQuery, "maindb", "q1", "select 1", "1", "15", "ok"),
                doNewLine(MonitorRecTypeCode.AzureInstance, "svc", "role", "100", "2", "1", errorInfos),
                doNewLine(MonitorRecTypeCode.ErrorMessage, "hello"));

            MNTEventLog eventLog = (MNTEventLog)records[0];
            // The event-log flags missing from the short layout default to false.
            Assert.Equal(new object[] { EventLogTypeCode.Error, "bad block", false, false }, new object[] { eventLog.EventLogType, eventLog.Message, eventLog.IsLocalChecked, eventLog.IgnoredMessage });
            Assert.False(((MNTTextLog)records[1]).IsLocalChecked);
            // Display names missing from the short layouts fall back to the plain process,
            // database and query names.
            Assert.Equal("sshd", ((MNTProcess)records[2]).DisplayProcessName);
            MNTDBSpace dbSpace = (MNTDBSpace)records[3];
            Assert.Equal("maindb", dbSpace.DBNameForDisplay);
            // A maximum given as -1 reads back as 4294967295.
            Assert.Equal(4294967295L, dbSpace.MaximumBytes);
            MNTDBQuery dbQuery = (MNTDBQuery)records[4];
            Assert.Equal(new[] { "maindb", "q1" }, new[] { dbQuery.DBNameForDisplay, dbQuery.QueryCDForDisplay });
            MNTAzureInstance azure = (MNTAzureInstance)records[5];
            Assert.Equal("IN_0", Assert.Single(azure.MNTAzureInstanceErrorInfos).AzureInstanceName);
            Assert.Empty(azure.MNTAzureInstanceWarningInfos);
            MNTErrorMessage message = (MNTErrorMessage)records[6];
            // An error message carrying only its text takes the owner code from TestHelper and
            // leaves the notification code and instance ID empty.
            Assert.Equal(new[] { "hello", TestHelper.c_OwnerCD, string.Empty, string.Empty }, new[] { message.MessageText, message.NotificationOwnerCD, message.NotificationCD, message.NotificationNodeInstanceID });
            Assert.Empty(message.AlterStrings);

            MNTBase[] grown = TestHelper.SaveAndReadBack("OLDTEXTS", records);
            // Each short text layout grows to its own current item count on save, and the content
            // stays unchanged.
            Assert.Equal(new[] { 23, 21, 20, 21, 24, 23, 24 }, grown.Select(TestHelper.ItemCount));
            Assert.Equal(records.Select(record => record.EncodeString), grown.Select(record => record.EncodeString));
        }

        [Fact]
        public void MultiInstanceBranchesOfTheRecordConstructor()
        {
            // AgentNodeType 300 is what lets the Amazon instance ID take effect; compare the block
            // below, where the same ID is dropped without it.
            using (new INIScope("UCSAgentENV.ini", "IsMultiInstanceNode=True\nAgentNodeType=300"))
            {
                using (new INIScope("UCSInstanceENV.ini", "NodeInstanceID=INST02\nNodeInstanceName=app2\nAmazonInstanceID=i-0123\nAzureRoleName=Ignored"))
                {
                    MNTBase record = Assert.Single(TestHelper.SaveAndReadBack("MULTI", new MNTDummy(c_Watcher)));
                    Assert.Equal(AdditionalInfoTypeCode.Amazon, record.AdditionalInfoType);
                    // With the Amazon type, the Azure role name in the instance file is ignored
                    // and reads back empty.
                    Assert.Equal(new[] { "INST02", "app2", "i-0123", string.Empty }, new[] { record.NodeInstanceID, record.NodeInstanceName, record.AmazonInstanceID, record.AzureRoleName });
                }
                using (new INIScope("UCSInstanceENV.ini", "NodeInstanceID=INST06\nNodeInstanceName=app6"))
                {
                    MNTBase record = Assert.Single(TestHelper.SaveAndReadBack("MULTI", new MNTProcess(WatcherTypeCode.UCSLinuxWatch, "java", 1, "Batch")));
                    Assert.Equal(AdditionalInfoTypeCode.Amazon, record.AdditionalInfoType);
                    // The Amazon type is set even when the instance file has no Amazon ID, which
                    // then reads as empty.
                    Assert.Equal(string.Empty, record.AmazonInstanceID);
                }
                using (new INIScope("UCSInstanceENV.ini", "NodeInstanceName=app4"))
                {
                    // Messages ignore a missing instance ID and stay linked to the node alone.
                    MNTErrorMessage message = new MNTErrorMessage(c_Watcher, "text");
                    Assert.Equal(new[] { string.Empty, string.Empty }, new[] { message.NodeInstanceID, message.NodeInstanceName });
                    Assert.Equal(AdditionalInfoTypeCode.None, message.AdditionalInfoType);
                }
                using (new INIScope("UCSInstanceENV.ini", "NodeInstanceID=INST0005"))
                {
                    // A multi-instance node with an instance ID but no instance name makes the
                    // constructor throw.
                    Assert.Equal("NodeInstanceName is Empty!", Assert.Throws<UserException>(() => new MNTDummy(c_Watcher)).Message);
                }
            }
            using (new INIScope("UCSAgentENV.ini", "IsMultiInstanceNode=True"))
            {
                using (new INIScope("UCSInstanceENV.ini", "NodeInstanceID=INST03\nNodeInstanceName=app3\nAmazonInstanceID=i-0123"))
                {
                    MNTDummy record = new MNTDummy(c_Watcher);
                    // Without the node type, the additional info type is None and the Amazon ID is
                    // dropped, while the instance ID is still taken.
                    Assert.Equal(AdditionalInfoTypeCode.None, record.AdditionalInfoType);
                    Assert.Equal(new[] { "INST03", string.Empty }, new[] { record.NodeInstanceID, record.AmazonInstanceID });
                }
            }
        }

        [Fact]
        public void ShrinkDataCutsAtWholeCharacters()
        {
            MNTTextLog textLog = new MNTTextLog(c_Watcher, "/var/log", "app.log", "App", "a" + string.Concat(Enumerable.Repeat("😀", 2100)), false);
            textLog.ShrinkData();
            // The 1 + 1999 × 4 bytes of text plus the three-byte ellipsis make exactly 8000 UTF-8
            // bytes; one more four-byte emoji would overshoot, and no surrogate pair is split.
            Assert.Equal("a" + string.Concat(Enumerable.Repeat("😀", 1999)) + "…", textLog.LogText);

            MNTEventLog eventLog = new MNTEventLog(c_Watcher, new EventLogData(s_StartTime, "System", EventLogTypeCode.Error, "Disk", 7, new string('あ', 2700)), false, false);
            eventLog.ShrinkData();
            // 2665 × 3 + 3 = 7998 bytes, while 2666 characters would need 8001, so the cut stops
            // below 8000 at a whole character.
            Assert.Equal(new string('あ', 2665) + "…", eventLog.Message);
            Assert.Equal(7998, Encoding.UTF8.GetByteCount(eventLog.Message));

            MNTEventLog fitting = new MNTEventLog(c_Watcher, new EventLogData(s_StartTime, "System", EventLogTypeCode.Error, "Disk", 7, new string('x', 8000)), false, false);
            fitting.ShrinkData();
            // Text of exactly 8000 one-byte characters already fits and gets no ellipsis.
            Assert.Equal(new string('x', 8000), fitting.Message);
        }

        [Fact]
        public void ReplaceMessageTakesTheLongestPlaceholderInOnePass()
        {
            MNTWarningMessage warning = new MNTWarningMessage(c_Watcher, null, null, null, "9950-100-B", s_StartTime,
                new[] { new AlterString("%Disk%", "C:"), new AlterString("%Disk%Free%", "10GB"), new AlterString("%Echo%", "%OwnerCD%") });
            // The template uses a lower-case placeholder and one that contains a shorter key, to
            // show case-insensitive matching and longest-key-first matching.
            MessageConstantObject template = new MessageConstantObject("9950-100-B", "%Disk%Free% on %disk%", "%Echo% %OWNERCD%");

            MessageConstantObject message = warning.ReplaceMessage(template, "SRV01", "new");

            // The longer %Disk%Free% wins over %Disk%, and %disk% still matches %Disk% despite the
            // case.
            Assert.Equal("10GB on C:", message.Subject);
            // The inserted %OwnerCD% text is not replaced again, while the template's own
            // %OWNERCD% becomes the owner code.
            Assert.Equal("%OwnerCD% OWNER01", message.Body);
        }

        [Fact]
        public void MessageCodeTypesDecideCustomizationAndSubstitutions()
        {
            // Each row gives the message code, its expected type, whether it is customizable, and
            // the single substitution key expected, or null when there is none.
            foreach (var code in new[] { ("0500-100-A", Code_MessageCD.MessageCDTypeCode.General, true, "%WarningMessage%"),
                                         ("9950-100-A", Code_MessageCD.MessageCDTypeCode.Node, true, "%Key%"),
                                         ("9950-FCM-A", Code_MessageCD.MessageCDTypeCode.Node, false, "%Key%"),
                                         ("9901-200-A", Code_MessageCD.MessageCDTypeCode.System, false, null),
                                         ("0500-1a0-A", Code_MessageCD.MessageCDTypeCode.System, false, null) })
            {
                MNTWarningMessage warning = new MNTWarningMessage(c_Watcher, null, null, null, code.Item1, s_StartTime, new[] { new AlterString("%Key%", "value") });
                warning.MessageText = "text";
                Assert.Equal(code.Item2, warning.MessageCDType);
                Assert.Equal(code.Item3, warning.IsCustomizableMessage);
                // General codes expose the text under %WarningMessage%, Node codes keep their own
                // alter strings, and System codes expose none.
                Assert.Equal(code.Item4, warning.GetAlterStrings().SingleOrDefault()?.Key);
            }
            // A warning built from text alone has no code and counts as a non-customizable System
            // message.
            MNTWarningMessage withoutCode = new MNTWarningMessage(c_Watcher, "text");
            Assert.Equal(Code_MessageCD.MessageCDTypeCode.System, withoutCode.MessageCDType);
            Assert.False(withoutCode.IsCustomizableMessage);
        }
    }
}

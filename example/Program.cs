using System;
using System.IO;
using System.Text;

using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Monitor;

namespace lorrevia.com.UCS.Monitor.Example
{
    /// <summary>
    /// Records a ping result, two merged CPU busy samples and an error message with the shipped
    /// settings, then reads the agent's pool queue back and prints each record's message
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Saves the three records, then reads and prints the queue
        /// </summary>
        public static void Main()
        {
            UTCDateTime startTime = new UTCDateTime(DateTime.UtcNow.AddSeconds(-20));
            UTCDateTime middleTime = new UTCDateTime(startTime.DateTime.AddSeconds(10));
            UTCDateTime endTime = new UTCDateTime(startTime.DateTime.AddSeconds(20));

            new MNTPing(WatcherTypeCode.UCSPingWatcher, null, null, null, "Local host", "localhost", 4, 1, 2, 9, 4, "1 of 5 pings timed out").SaveUCSMonitorFile();

            MNTCPUBusy cpuBusy = new MNTCPUBusy(WatcherTypeCode.UCSWindowsWatcher, startTime, "CPU0", 30.0f, middleTime);
            cpuBusy.AppendMonitor(new MNTCPUBusy(WatcherTypeCode.UCSWindowsWatcher, middleTime, "CPU0", 60.0f, endTime));
            cpuBusy.SaveUCSMonitorFile();

            new MNTErrorMessage(WatcherTypeCode.UCSWindowsWatcher, null, null, null, "0500-100-A", "Backup failed", "The nightly backup stopped.").SaveUCSMonitorFile();

            // The queue is consumed: each Monitor file is read in name order, then removed.
            string[] filePaths = Directory.GetFiles(Path.Combine(INISystem.PoolFolderPath, INIAgentENV.OwnerCD, UCSEnvironments.PoolQueueFolderName));
            Array.Sort(filePaths, StringComparer.Ordinal);
            foreach (string filePath in filePaths)
            {
                UTCDateTime fileStamp;
                if (!MNTBase.IsMonitorFile(new FileInfo(filePath), out fileStamp))
                {
                    continue;
                }
                foreach (MNTBase mntBase in MNTBase.GetUCSMonitorFile(filePath))
                {
                    doPrint(mntBase);
                }
                File.Delete(filePath);
            }
        }

        /// <summary>
        /// Prints the record and the message filled from a template of its placeholders
        /// </summary>
        /// <param name="inMNTBase">Record</param>
        private static void doPrint(MNTBase inMNTBase)
        {
            MNTMessageBase mntMessage = inMNTBase as MNTMessageBase;
            string messageCD = (mntMessage == null) ? inMNTBase.MessageCD_A : mntMessage.GetMessageCD(SystemMessageVersionCode.Standard);
            StringBuilder body = new StringBuilder();
            foreach (AlterString alterString in inMNTBase.GetAlterStrings())
            {
                body.AppendLine("  " + alterString.Key.Trim('%') + ": " + alterString.Key);
            }
            MessageConstantObject template = new MessageConstantObject(messageCD, "[%Status%] %MessageCD% from %NodeCD% at %OccurredTime%", body.ToString());
            MessageConstantObject message = inMNTBase.ReplaceMessage(template, inMNTBase.HostName, "new");

            Console.WriteLine(inMNTBase.MonitorRecType + " record of " + inMNTBase.OwnerCD + ", occurred " + inMNTBase.OccurredTime.ToDisplayLocalDateTime());
            Console.WriteLine("  " + message.Subject);
            Console.Write(message.Body);
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;
using lorrevia.com.UCS.Monitor;

using Xunit;

// Tests change the shipped INI files and the pool folders, so none run in parallel.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace lorrevia.com.UCS.Monitor.Tests
{
    /// <summary>
    /// Saving, reading and settings helpers shared by the tests
    /// </summary>
    internal static class TestHelper
    {
        /// <summary>Values of the shipped UCSAgentENV.ini</summary>
        public const string c_OwnerID = "5A0C3E7B9D2F4A61B8E05C7D3F1A9B24";
        public const string c_OwnerCD = "OWNER01";
        public const string c_NodeID = "C41E8F2A6B3D4975A0E1D2C3B4A59687";

        /// <summary>Watch start and occurred times of hand-made records, one minute apart</summary>
        public const string c_StartTime = "20261214090000000";
        public const string c_OccurredTime = "20261214090100000";

        /// <summary>
        /// Pool queue folder of the owner
        /// </summary>
        public static string QueueFolderPath(string inOwnerCD)
        {
            return Path.Combine(INISystem.PoolFolderPath, inOwnerCD, UCSEnvironments.PoolQueueFolderName);
        }

        /// <summary>
        /// Empties the owner's pool queue
        /// </summary>
        public static void ClearQueue(string inOwnerCD)
        {
            if (Directory.Exists(QueueFolderPath(inOwnerCD)))
            {
                Directory.Delete(QueueFolderPath(inOwnerCD), true);
            }
        }

        /// <summary>
        /// Every record in the owner's pool queue, files in name order
        /// </summary>
        public static MNTBase[] ReadQueue(string inOwnerCD)
        {
            return Directory.GetFiles(QueueFolderPath(inOwnerCD)).OrderBy(path => path, StringComparer.Ordinal)
                            .SelectMany(path => MNTBase.GetUCSMonitorFile(path)).ToArray();
        }

        /// <summary>
        /// Saves the records to an empty queue of the owner and reads them back
        /// </summary>
        public static MNTBase[] SaveAndReadBack(string inOwnerCD, params MNTBase[] inRecords)
        {
            ClearQueue(inOwnerCD);
            MNTBase.SaveUCSMonitorFiles(inOwnerCD, inRecords);
            return ReadQueue(inOwnerCD);
        }

        /// <summary>
        /// Writes hand-made record lines to an empty queue of the owner and reads them back
        /// </summary>
        public static MNTBase[] WriteAndReadBack(string inOwnerCD, params BSTRX[] inLines)
        {
            ClearQueue(inOwnerCD);
            MNTBase.WriteMonitorFile(inOwnerCD, inLines.Select(line => line.Base64Extension).ToArray());
            return ReadQueue(inOwnerCD);
        }

        /// <summary>
        /// A record line in the layout of the record version, owned by the agent, followed by the
        /// record's own items
        /// </summary>
        public static BSTRX NewRecordLine(string inRecVersion, MonitorRecTypeCode inMonitorRecType, WatcherTypeCode inWatcherType, string inWatcherVersion, params string[] inItems)
        {
            List<string> items = new List<string> { ((int)inMonitorRecType).ToString(), "Test OS", ((int)inWatcherType).ToString(), inWatcherVersion,
                                                    inRecVersion, "REC1", "00010101000000000", "HOST1", c_OwnerID, c_OwnerCD, c_NodeID };
            if (inRecVersion == MNTBase.c_RecVersion010100)
            {
                items.AddRange(new string[] { "INST1", "web1" });
            }
            else if (inRecVersion == MNTBase.c_RecVersion010200)
            {
                items.AddRange(new string[] { string.Empty, string.Empty, ((int)AdditionalInfoTypeCode.None).ToString(), string.Empty });
            }
            items.Add(c_OccurredTime);
            items.AddRange(inItems);
            return new BSTRX(items.ToArray());
        }

        /// <summary>
        /// Number of items in the record's encoded line
        /// </summary>
        public static int ItemCount(MNTBase inRecord)
        {
            return new BSTRX(inRecord.EncodeString, BSTRX.StringStyle.PlainTab).Items.Length;
        }

        /// <summary>
        /// A ping result of the given owner and node
        /// </summary>
        public static MNTPing NewPing(string inOwnerID, string inOwnerCD, string inNodeID)
        {
            return new MNTPing(WatcherTypeCode.UCSPingWatcher, inOwnerID, inOwnerCD, inNodeID, "Gateway", "localhost", 4, 1, 2, 9, 4, "1 of 5 timed out");
        }
    }

    /// <summary>
    /// Base of the test classes: removes the pool and statistics folders a test wrote
    /// </summary>
    public abstract class OutputTestBase : IDisposable
    {
        public void Dispose()
        {
            foreach (string folderPath in new[] { INISystem.PoolFolderPath, INISystem.StatisticsFolderPath })
            {
                if (Directory.Exists(folderPath))
                {
                    Directory.Delete(folderPath, true);
                }
            }
        }
    }

    /// <summary>
    /// Adds lines to a shipped INI file (a later key wins) and puts the file back on Dispose
    /// </summary>
    internal sealed class INIScope : IDisposable
    {
        private readonly string m_FilePath;
        private readonly string m_OriginalText;

        public INIScope(string inFileName, string inLines)
        {
            m_FilePath = Path.Combine(INISystem.INIFileFolderPath, inFileName);
            m_OriginalText = File.ReadAllText(m_FilePath);
            File.WriteAllText(m_FilePath, m_OriginalText + inLines + Environment.NewLine);
        }

        public void Dispose()
        {
            File.WriteAllText(m_FilePath, m_OriginalText);
        }
    }
}

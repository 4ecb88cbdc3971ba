/*
 * Records a drive's capacity and free space in bytes and accumulates repeated measurements into
 * running totals, minimums, maximums and a measurement count. Each value constructor starts the
 * count at 1, with totals, minimums and maximums equal to one reading taken from explicit values
 * or from a System.IO.DriveInfo. AppendMonitor adds further readings, and the averages divide the
 * totals by the count. The BSTRX constructor and SetItem map the same fields to fixed offsets
 * after the base items, falling back for shorter records without min, max, count or status.
 * GetAlterStrings turns the averages into message replacement strings.
 */
using System;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;


namespace lorrevia.com.UCS.Monitor
{
    /// <summary>硬碟空間偵測結果資料(2014/5/29追加)。</summary>
    public class MNTDiskSpace : MNTBase_WithStatus
    {
        /// <summary>硬碟名稱。</summary>
        private string m_DriveName;

        /// <summary>磁碟區標籤。</summary>
        private string m_VolumeLabel;

        /// <summary>硬碟容量的累計。</summary>
        private long m_CapacityBytes_Total;

        /// <summary>硬碟容量的最小値。</summary>
        private long m_CapacityBytes_Min;

        /// <summary>硬碟容量的最大値。</summary>
        private long m_CapacityBytes_Max;

        /// <summary>硬碟剩餘空間的累計。</summary>
        private long m_FreeSpaceBytes_Total;

        /// <summary>硬碟剩餘空間的最小値。</summary>
        private long m_FreeSpaceBytes_Min;

        /// <summary>硬碟剩餘空間的最大値。</summary>
        private long m_FreeSpaceBytes_Max;

        /// <summary>測定累計次數。</summary>
        private int m_WatchCount;

        /// <summary>取得硬碟名稱。</summary>
        public string DriveName
        {
            get
            {
                return this.m_DriveName;
            }
        }

        /// <summary>取得磁碟區標籤。</summary>
        public string VolumeLabel
        {
            get
            {
                return this.m_VolumeLabel;
            }
        }

        /// <summary>取得硬碟容量的累計。</summary>
        public long CapacityBytes_Total
        {
            get
            {
                return this.m_CapacityBytes_Total;
            }
        }

        /// <summary>取得硬碟容量的平均。</summary>
        public long CapacityBytes_Average
        {
            get
            {
                // Integer division truncates; for example, a total of 1001 bytes over 2 readings
                // gives 500. The count is set to 1 by the value constructors and summed in
                // AppendMonitor.
                return this.m_CapacityBytes_Total / this.m_WatchCount;
            }
        }

        /// <summary>取得硬碟容量的最小値。</summary>
        public long CapacityBytes_Min
        {
            get
            {
                return this.m_CapacityBytes_Min;
            }
        }

        /// <summary>取得硬碟容量的最大値。</summary>
        public long CapacityBytes_Max
        {
            get
            {
                return this.m_CapacityBytes_Max;
            }
        }

        /// <summary>取得硬碟剩餘空間的累計。</summary>
        public long FreeSpaceBytes_Total
        {
            get
            {
                return this.m_FreeSpaceBytes_Total;
            }
        }

        /// <summary>取得硬碟剩餘空間的平均。</summary>
        public long FreeSpaceBytes_Average
        {
            get
            {
                // Same truncating division as the capacity average, using the same count.
                return this.m_FreeSpaceBytes_Total / this.m_WatchCount;
            }
        }

        /// <summary>取得硬碟剩餘空間的平均百份比。</summary>
        public float FreeSpacePercent_Average
        {
            get
            {
                // Multiplies the long average by 100 first, then divides as double: a 250-byte
                // free average over a 1000-byte capacity average gives 25000 / 1000 = 25.
                return (float)((double)(this.FreeSpaceBytes_Average * 100) / this.CapacityBytes_Average);
            }
        }

        /// <summary>取得硬碟剩餘空間的最小値。</summary>
        public long FreeSpaceBytes_Min
        {
            get
            {
                return this.m_FreeSpaceBytes_Min;
            }
        }

        /// <summary>取得硬碟剩餘空間的最大値。</summary>
        public long FreeSpaceBytes_Max
        {
            get
            {
                return this.m_FreeSpaceBytes_Max;
            }
        }

        /// <summary>取得測定累計次數。</summary>
        public int WatchCount
        {
            get
            {
                return this.m_WatchCount;
            }
        }

        /// <summary>物件的連結作業用(實裝在子代物件)。對讀出的資料進行更新處理。不過取得監視開始時間保持原狀</summary>
        /// <param name="inMNTBase">讀出資料</param>
        public override void AppendMonitor(MNTBase inMNTBase)
        {
            MNTDiskSpace tDiskSpace;
            // The cast throws InvalidCastException if the appended record is not an MNTDiskSpace.
            tDiskSpace = (MNTDiskSpace)inMNTBase;
            // Takes the appended record's occurrence time; the other base fields of this record
            // stay as they were.
            this.OccurredTime = tDiskSpace.OccurredTime;
            // The count is summed alongside the totals so each average stays the mean over all
            // merged readings. For example, free readings of 100 and 120 give a total of 220, a
            // count of 2 and an average of 110.
            this.m_WatchCount = this.m_WatchCount + tDiskSpace.WatchCount;
            this.m_CapacityBytes_Total = this.m_CapacityBytes_Total + tDiskSpace.CapacityBytes_Total;
            // Minimums and maximums only widen to cover the appended record's range.
            if (this.m_CapacityBytes_Min > tDiskSpace.CapacityBytes_Min) this.m_CapacityBytes_Min = tDiskSpace.CapacityBytes_Min;
            if (this.m_CapacityBytes_Max < tDiskSpace.CapacityBytes_Max) this.m_CapacityBytes_Max = tDiskSpace.CapacityBytes_Max;
            this.m_FreeSpaceBytes_Total = this.m_FreeSpaceBytes_Total + tDiskSpace.m_FreeSpaceBytes_Total;
            if (this.m_FreeSpaceBytes_Min > tDiskSpace.FreeSpaceBytes_Min) this.m_FreeSpaceBytes_Min = tDiskSpace.FreeSpaceBytes_Min;
            if (this.m_FreeSpaceBytes_Max < tDiskSpace.FreeSpaceBytes_Max) this.m_FreeSpaceBytes_Max = tDiskSpace.FreeSpaceBytes_Max;
        }

        /// <summary>建構函式：新規。</summary>
        /// <param name="inWatcherType">監視種別。</param>
        /// <param name="inDriveName">硬碟名稱。</param>
        /// <param name="inVolumeLabel">磁碟區標籤。</param>
        /// <param name="inCapacityBytes">硬碟大小。</param>
        /// <param name="inFreeSpaceBytes">硬碟剩餘空間。</param>
        /// <param name="inOccurredTime">發生時間。</param>
        public MNTDiskSpace(WatcherTypeCode inWatcherType, string inDriveName, string inVolumeLabel, long inCapacityBytes,
                            long inFreeSpaceBytes, UTCDateTime inOccurredTime) :
            this(inWatcherType, null, null, null, inDriveName, inVolumeLabel, inCapacityBytes, inFreeSpaceBytes, inOccurredTime)
        {
        }

        /// <summary>建構函式：新規。</summary>
        /// <param name="inWatcherType">監視種別。</param>
        /// <param name="inOwnerID">監視物件設定資料的子代ID。</param>
        /// <param name="inOwnerCD">監視物件設定資料的子代CD。</param>
        /// <param name="inNodeID">監視物件實施資料ID。</param>
        /// <param name="inDriveName">硬碟名稱。</param>
        /// <param name="inVolumeLabel">磁碟區標籤。</param>
        /// <param name="inCapacityBytes">硬碟大小。</param>
        /// <param name="inFreeSpaceBytes">硬碟剩餘空間。</param>
        /// <param name="inOccurredTime">發生時間。</param>
        public MNTDiskSpace(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inNodeID, string inDriveName, string inVolumeLabel,
                            long inCapacityBytes, long inFreeSpaceBytes, UTCDateTime inOccurredTime) :
            base(MonitorRecTypeCode.DiskSpace, inWatcherType, NewestVersionBaseItemCount + 10, inOwnerID, inOwnerCD, inNodeID, inOccurredTime)
        {
            // The drive name is normalized, so "c:\" is stored as "C:", the same form the
            // DriveInfo constructor produces.
            this.m_DriveName = EditDriveName(inDriveName);
            this.m_VolumeLabel = inVolumeLabel;
            this.m_CapacityBytes_Total = inCapacityBytes;
            this.m_CapacityBytes_Min = inCapacityBytes;
            this.m_CapacityBytes_Max = inCapacityBytes;
            this.m_FreeSpaceBytes_Total = inFreeSpaceBytes;
            this.m_FreeSpaceBytes_Min = inFreeSpaceBytes;
            this.m_FreeSpaceBytes_Max = inFreeSpaceBytes;
            this.m_WatchCount = 1;
        }

        /// <summary>建構函式：新規。</summary>
        /// <param name="inWatcherType">監視物件實施資料的監視種別。</param>
        /// <param name="inDriveInfo">硬碟資訊。</param>
        public MNTDiskSpace(WatcherTypeCode inWatcherType, System.IO.DriveInfo inDriveInfo) :
            this(inWatcherType, null, null, null, inDriveInfo)
        {
        }

        /// <summary>建構函式：新規。</summary>
        /// <param name="inWatcherType">監視種別。</param>
        /// <param name="inOwnerID">監視物件設定資料的子代ID。</param>
        /// <param name="inOwnerCD">監視物件設定資料的子代CD。</param>
        /// <param name="inNodeID">監視物件實施資料ID。</param>
        /// <param name="inDriveInfo">硬碟資訊。</param>
        public MNTDiskSpace(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inNodeID, System.IO.DriveInfo inDriveInfo) :
            base(MonitorRecTypeCode.DiskSpace, inWatcherType, NewestVersionBaseItemCount + 10, inOwnerID, inOwnerCD, inNodeID, null)
        {
            // DriveInfo.TotalSize and TotalFreeSpace throw IOException when the drive is not
            // ready, so this constructor needs a ready drive. TotalFreeSpace counts all free
            // bytes, not only those available to the current user.
            this.m_DriveName = EditDriveName(inDriveInfo.Name);
            this.m_VolumeLabel = inDriveInfo.VolumeLabel;
            this.m_CapacityBytes_Total = inDriveInfo.TotalSize;
            this.m_CapacityBytes_Min = inDriveInfo.TotalSize;
            this.m_CapacityBytes_Max = inDriveInfo.TotalSize;
            this.m_FreeSpaceBytes_Total = inDriveInfo.TotalFreeSpace;
            this.m_FreeSpaceBytes_Min = inDriveInfo.TotalFreeSpace;
            this.m_FreeSpaceBytes_Max = inDriveInfo.TotalFreeSpace;
            // One reading so far; the averages divide by this count.
            this.m_WatchCount = 1;
        }

        /// <summary>編輯硬碟名稱。</summary>
        /// <param name="inDriveName">要編輯的硬碟名稱。</param>
        /// <returns>編輯結果。</returns>
        public static string EditDriveName(string inDriveName)
        {
            // Drops at most one trailing backslash and upper-cases the rest with the current
            // culture: "d:\" gives "D:" and "e:" gives "E:". A null name throws
            // NullReferenceException here.
            if (inDriveName.EndsWith("\\"))
            {
                return inDriveName.Substring(0, inDriveName.Length - 1).ToUpper();
            }
            else
            {
                return inDriveName.ToUpper();
            }
        }

        /// <summary>建構函式：BSTRX型式todan。</summary>
        /// <param name="inBSTRX">BSTRX型式庋。</param>
        public MNTDiskSpace(BSTRX inBSTRX) :
            base(inBSTRX)
        {
            this.m_DriveName = this.BSTRX[BaseItemCount];
            this.m_VolumeLabel = this.BSTRX[BaseItemCount + 1];
            // long.Parse throws FormatException on non-numeric text, so a damaged record fails
            // construction.
            this.m_CapacityBytes_Total = long.Parse(this.BSTRX[BaseItemCount + 2]);
            this.m_FreeSpaceBytes_Total = long.Parse(this.BSTRX[BaseItemCount + 3]);
            // Records without the min, max and count slots are read as one reading. The extremes
            // equal the totals and the count is 1, so the averages equal the stored totals.
            if (inBSTRX.Items.Length < BaseItemCount + 9)
            {
                this.m_CapacityBytes_Min = this.m_CapacityBytes_Total;
                this.m_CapacityBytes_Max = this.m_CapacityBytes_Total;
                this.m_FreeSpaceBytes_Min = this.m_FreeSpaceBytes_Total;
                this.m_FreeSpaceBytes_Max = this.m_FreeSpaceBytes_Total;
                this.m_WatchCount = 1;
            }
            else
            {
                this.m_CapacityBytes_Min = long.Parse(this.BSTRX[BaseItemCount + 4]);
                this.m_CapacityBytes_Max = long.Parse(this.BSTRX[BaseItemCount + 5]);
                this.m_FreeSpaceBytes_Min = long.Parse(this.BSTRX[BaseItemCount + 6]);
                this.m_FreeSpaceBytes_Max = long.Parse(this.BSTRX[BaseItemCount + 7]);
                this.m_WatchCount = int.Parse(this.BSTRX[BaseItemCount + 8]);
            }
            // Status is parsed only when its slot exists; shorter records get Unknown.
            if (inBSTRX.Items.Length < BaseItemCount + 10)
            {
                this.WatcherStatus = WatcherStatusCode.Unknown;
            }
            else
            {
                this.WatcherStatus = (WatcherStatusCode)(int.Parse(this.BSTRX[BaseItemCount + 9]));
            }
        }

        /// <summary>設定內部資料到BSTRX的各項目欄位。</summary>
        public override void SetItem()
        {
            this.BSTRX[BaseItemCount] = this.m_DriveName;
            this.BSTRX[BaseItemCount + 1] = this.m_VolumeLabel;
            this.BSTRX[BaseItemCount + 2] = this.m_CapacityBytes_Total.ToString();
            this.BSTRX[BaseItemCount + 3] = this.m_FreeSpaceBytes_Total.ToString();
            // A short list gets min, max and the two free-space extremes, then the count, appended
            // in slot order. They line up with offsets +4 to +8 only when the list ends right
            // after the free-space total.
            if (this.BSTRX.Items.Length < BaseItemCount + 9)
            {
                this.BSTRX.ItemList.Add(this.m_CapacityBytes_Min.ToString());
                this.BSTRX.ItemList.Add(this.m_CapacityBytes_Max.ToString());
                this.BSTRX.ItemList.Add(this.m_FreeSpaceBytes_Min.ToString());
                this.BSTRX.ItemList.Add(this.m_FreeSpaceBytes_Max.ToString());
                this.BSTRX.ItemList.Add(this.m_WatchCount.ToString());
            }
            else
            {
                this.BSTRX[BaseItemCount + 4] = this.m_CapacityBytes_Min.ToString();
                this.BSTRX[BaseItemCount + 5] = this.m_CapacityBytes_Max.ToString();
                this.BSTRX[BaseItemCount + 6] = this.m_FreeSpaceBytes_Min.ToString();
                this.BSTRX[BaseItemCount + 7] = this.m_FreeSpaceBytes_Max.ToString();
                this.BSTRX[BaseItemCount + 8] = this.m_WatchCount.ToString();
            }
            // The length is read again after any appends above, so the status follows the count at
            // the next slot.
            if (this.BSTRX.Items.Length < BaseItemCount + 10)
            {
                this.BSTRX.ItemList.Add(((int)WatcherStatus).ToString());
            }
            else
            {
                this.BSTRX[BaseItemCount + 9] = ((int)WatcherStatus).ToString();
            }
        }

        /// <summary>取得本物件的訊息CD(正常發生時)=10。 </summary>
        public override string MessageCD_A
        {
            get { return "0050-010-A"; }
        }

        /// <summary>取得本物件的訊息CD(擴大警戒發生時)=10。 </summary>
        public override string MessageCD_B
        {
            get { return "0050-010-B"; }
        }

        /// <summary>
        /// This record has no release codes; reading MessageCD_C or MessageCD_D throws
        /// NotSupportedException, so only MessageCD_A and MessageCD_B may be requested.
        /// </summary>
        public override string MessageCD_C
        {
            get { throw new NotSupportedException(); }
        }

        public override string MessageCD_D
        {
            get { throw new NotSupportedException(); }
        }

        /// <summary>作成替換字串的陣列。</summary>
        /// <returns>替換字串的陣列。</returns>
        public override AlterString[] GetAlterStrings()
        {
            AlterString[] tAlterStrings = new AlterString[5];
            // Without a label only the drive name is shown; otherwise the label follows in
            // parentheses, as in "C:(DATA)".
            if (this.VolumeLabel.Length == 0)
            {
                tAlterStrings[0] = new AlterString("%DriveName%", this.DriveName);
            }
            else
            {
                tAlterStrings[0] = new AlterString("%DriveName%", this.DriveName + "(" + this.VolumeLabel + ")");
            }
            // The raw byte counts use the current culture's group separator; for example, 1234567
            // shows as "1,234,567". The edited forms come from FileControl.EditFileSize.
            tAlterStrings[1] = new AlterString("%TotalDiskSize%", this.CapacityBytes_Average.ToString("#,##0"));
            tAlterStrings[2] = new AlterString("%TotalDiskSizeEdit%", FileControl.EditFileSize(this.CapacityBytes_Average));
            tAlterStrings[3] = new AlterString("%FreeDiskSize%", this.FreeSpaceBytes_Average.ToString("#,##0"));
            tAlterStrings[4] = new AlterString("%FreeDiskSizeEdit%", FileControl.EditFileSize(this.FreeSpaceBytes_Average));
            return tAlterStrings;
        }

        /// <summary>
        /// 清理：處理StringTable不允許存在的文字字碼
        /// </summary>
        public override void CleanupData()
        {
            // The base cleanup runs first, then drive name and volume label each go through
            // CleanupString.
            base.CleanupData();
            this.m_DriveName = ConvertMethod.CleanupString(this.m_DriveName);
            this.m_VolumeLabel = ConvertMethod.CleanupString(this.m_VolumeLabel);
        }
    }
}

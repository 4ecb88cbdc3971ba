/*
 * Summarizes the free memory a watcher saw over a span of time. It keeps the largest capacity
 * seen, the minimum and maximum free bytes, and a time-weighted sum of free bytes together with
 * the minutes watched. A new sample becomes a span running from its watch start to its occurred
 * time, and AppendMonitor merges later records into this one by adding sums and minutes and
 * widening min, max and capacity. The average free space comes from dividing the weighted sum by
 * the total minutes. Stored records come in three lengths, and both the BSTRX constructor and
 * SetItem branch on the item count to read or write the matching layout.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;
using System;

namespace lorrevia.com.UCS.Monitor
{
    /// <summary>
    /// メモリ使用状況の情報を扱うクラス
    /// </summary>
    public class MNTVirtualMemory : MNTBase_WithStatus
    {
        /// <summary>
        /// Only ever raised, in AppendMonitor, when a merged record reports more capacity; it never
        /// shrinks.
        /// </summary>
        private long m_CapacityBytes; //物理メモリ領域の容量（単位はByte）　※容量は常に最大のものを採用する

        //統計を取る
        private double m_FreeSpaceBytes_Total; //監視中での空きメモリ領域の容量の合計（単位はByte） 但し、1分間隔で特定時間保持している情報だが、その間隔時間（分）を乗算しておく。稼働時間で除算して使用可能な容量を取得する
        private long m_FreeSpaceBytes_Min; //監視中での最少の空きメモリ領域の容量（単位はByte）
        private long m_FreeSpaceBytes_Max; //監視中での最大の空きメモリ領域の容量（単位はByte）

        //特別扱いの属性
        private double m_WatchMinutes; //監視していた分数（逆算にて監視開始時間を求め、本クラスの統計時間内にて変化する場合があるので、累積にて加算する必要がある。合計を取ったりはしない）

        /// <summary>
        /// 物理メモリ領域の容量を取得する（単位はByte）　※容量は常に最大のものを採用する
        /// </summary>
        public long CapacityBytes
        {
            get
            {
                return this.m_CapacityBytes;
            }
        }

        /// <summary>
        /// 監視中での空きメモリ領域の容量の合計（単位はByte）
        /// ※1分間毎の監視であり、その間隔時間をここでは分単位で乗算したもの
        /// 平均を出したい時には稼働分数で除算する
        /// </summary>
        public double FreeSpaceBytes_Total
        {
            get
            {
                return this.m_FreeSpaceBytes_Total;
            }
        }

        /// <summary>
        /// 監視中での空きメモリ領域の容量の平均（単位はByte）
        /// </summary>
        public long FreeSpaceBytes_Average
        {
            get
            {
                // A record whose watch start equals its occurred time has zero minutes, and
                // returning 0 avoids dividing by zero.
                if (m_WatchMinutes == 0)
                {
                    return 0;
                }

                // Example: 4,000,000,000 free bytes for 30 minutes merged with 2,000,000,000 for
                // 10 minutes gives a total of 140,000,000,000 over 40 minutes, so the average is
                // 3,500,000,000; the cast drops any fraction.
                return (long)(this.m_FreeSpaceBytes_Total / this.m_WatchMinutes);
            }
        }

        /// <summary>
        /// 監視中での空きメモリ領域の容量の平均（パーセント表記）
        /// </summary>
        public float FreeSpacePercent_Average
        {
            get
            {
                // With 3,500,000,000 free out of 8,000,000,000, 350,000,000,000 / 8,000,000,000
                // gives 43.75. The multiply by 100 is done on a long before the conversion to
                // double, and a zero capacity gives a floating-point division by zero instead of
                // an exception.
                return (float)((double)(FreeSpaceBytes_Average * 100) / CapacityBytes);
            }
        }

        /// <summary>
        /// 監視中での最少のメモリ領域（単位はByte）
        /// </summary>
        public long FreeSpaceBytes_Min
        {
            get
            {
                return this.m_FreeSpaceBytes_Min;
            }
        }

        /// <summary>
        /// 監視中での最大のメモリ領域（単位はByte）
        /// </summary>
        public long FreeSpaceBytes_Max
        {
            get
            {
                return this.m_FreeSpaceBytes_Max;
            }
        }

        /// <summary>
        /// 監視していた分数（逆算にて監視開始時間を求め、本クラスの統計時間内にて変化する場合があるので、累積にて加算する必要がある。合計を取ったりはしない）
        /// </summary>
        public double WatchMinutes
        {
            get
            {
                return this.m_WatchMinutes;
            }
        }

        /// <summary> 
        /// 提供する記録の監視開始日時
        /// </summary>
        /// <returns></returns>
        public override UTCDateTime WatchStartTime { get; protected set; }

        /// <summary>
        /// 統合
        /// （監視開始時間は統合元のものを利用する）
        /// </summary>
        /// <param name="inMNTBase"></param>
        public override void AppendMonitor(MNTBase inMNTBase)
        {
            // The cast throws InvalidCastException for any other record type, so only
            // MNTVirtualMemory records can be merged here.
            MNTVirtualMemory lAddMNTMemory = (MNTVirtualMemory)inMNTBase;
            // The occurred time becomes the merged record's while WatchStartTime stays this
            // record's own, so merging later records stretches the span from this start to the
            // newest report.
            this.OccurredTime = lAddMNTMemory.OccurredTime;
            // Adding minutes and weighted sums keeps the average time-weighted: each record's free
            // bytes count in proportion to the time it covers.
            this.m_WatchMinutes += lAddMNTMemory.WatchMinutes;
            this.m_FreeSpaceBytes_Total += lAddMNTMemory.FreeSpaceBytes_Total;

            // Min and max can only widen; merging never narrows the range.
            if (this.m_FreeSpaceBytes_Min > lAddMNTMemory.FreeSpaceBytes_Min)
            {
                this.m_FreeSpaceBytes_Min = lAddMNTMemory.FreeSpaceBytes_Min;
            }
            if (this.m_FreeSpaceBytes_Max < lAddMNTMemory.FreeSpaceBytes_Max)
            {
                this.m_FreeSpaceBytes_Max = lAddMNTMemory.FreeSpaceBytes_Max;
            }
            if (this.m_CapacityBytes < lAddMNTMemory.CapacityBytes)
            {
                this.m_CapacityBytes = lAddMNTMemory.CapacityBytes;
            }
        }

        /// <summary>
        /// MNTVirtualMemoryクラスのコンストラクタ
        /// </summary>
        /// <param name="inWatcherType">Watcherのタイプ</param>
        /// <param name="inWatchStartTime">監視開始日時</param>
        /// <param name="inCapacityBytes">物理メモリ領域の容量（単位はByte）　※容量は常に最大のものを採用する</param>
        /// <param name="inFreeSpaceBytes">空きメモリ領域の容量（単位はByte）</param>
        /// <param name="inOccurredTime">記録対象を送信した時間（UTC）</param>
        public MNTVirtualMemory(WatcherTypeCode inWatcherType, UTCDateTime inWatchStartTime, long inCapacityBytes, long inFreeSpaceBytes, UTCDateTime inOccurredTime)
            : base(MonitorRecTypeCode.VirtualMemory, inWatcherType, NewestVersionBaseItemCount + 7, null, null, null, inOccurredTime)
        {
            // The span from watch start to occurred time sets this sample's weight; a start 5
            // minutes before the occurred time gives 5.0 minutes. inOccurredTime must not be null,
            // since its DateTime is read, and an occurred time before the start gives negative
            // minutes.
            TimeSpan lWatchTimeSpan = inOccurredTime.DateTime - inWatchStartTime.DateTime;
            this.m_WatchMinutes = lWatchTimeSpan.TotalMinutes;
            this.WatchStartTime = inWatchStartTime;

            this.m_CapacityBytes = inCapacityBytes;

            // Weights the sample by its span: 2,000,000,000 bytes over 5 minutes gives
            // 10,000,000,000, and FreeSpaceBytes_Average divides that back to 2,000,000,000.
            this.m_FreeSpaceBytes_Total = inFreeSpaceBytes * this.m_WatchMinutes;

            // A single sample is its own minimum and its own maximum.
            this.m_FreeSpaceBytes_Min = inFreeSpaceBytes;

            this.m_FreeSpaceBytes_Max = inFreeSpaceBytes;
        }

        /// <summary>
        /// MNTVirtualMemoryクラスのコンストラクタ
        /// </summary>
        /// <param name="inBSTRX"></param>
        public MNTVirtualMemory(BSTRX inBSTRX)
            : base(inBSTRX)
        {
            this.m_CapacityBytes = long.Parse(inBSTRX[this.BaseItemCount]);
            this.m_FreeSpaceBytes_Total = double.Parse(inBSTRX[this.BaseItemCount + 1]);
            // Seven items is the full layout, with the watcher status stored as an integer in the
            // last slot.
            if (inBSTRX.Items.Length == this.BaseItemCount + 7)
            {
                this.m_FreeSpaceBytes_Min = long.Parse(inBSTRX[this.BaseItemCount + 2]);
                this.m_FreeSpaceBytes_Max = long.Parse(inBSTRX[this.BaseItemCount + 3]);
                this.m_WatchMinutes = double.Parse(inBSTRX[this.BaseItemCount + 4]);
                this.WatchStartTime = new UTCDateTime(inBSTRX[this.BaseItemCount + 5]);
                this.WatcherStatus = (WatcherStatusCode)(int.Parse(inBSTRX[this.BaseItemCount + 6]));
            }
            else if (inBSTRX.Items.Length == this.BaseItemCount + 6)
            {
                // Six items carry the statistics but no watcher status, so the status is set to
                // Unknown.
                this.m_FreeSpaceBytes_Min = long.Parse(inBSTRX[this.BaseItemCount + 2]);
                this.m_FreeSpaceBytes_Max = long.Parse(inBSTRX[this.BaseItemCount + 3]);
                this.m_WatchMinutes = double.Parse(inBSTRX[this.BaseItemCount + 4]);
                this.WatchStartTime = new UTCDateTime(inBSTRX[this.BaseItemCount + 5]);
                this.WatcherStatus = WatcherStatusCode.Unknown;
            }
            else
            {
                //時々、総和サイズが登録されていないデータが送信されるので、その回避
                this.m_FreeSpaceBytes_Min = (long)this.m_FreeSpaceBytes_Total;
                this.m_FreeSpaceBytes_Max = (long)this.m_FreeSpaceBytes_Total;
                // With only capacity and one free-space value, the record is treated as a
                // one-minute sample ending at OccurredTime, so the stored value serves as min, max
                // and, divided by one minute, the average.
                this.m_WatchMinutes = 1;
                this.WatchStartTime = new UTCDateTime(this.OccurredTime.DateTime.AddMinutes(-1));
                this.WatcherStatus = WatcherStatusCode.Unknown;
            }
        }

        public override void SetItem()
        {
            // SetItem keeps the layout the record was read with: a seven-item list is fully
            // overwritten, a six-item list keeps its size, and a shorter list is extended.
            this.BSTRX[this.BaseItemCount] = this.m_CapacityBytes.ToString();
            this.BSTRX[this.BaseItemCount + 1] = this.m_FreeSpaceBytes_Total.ToString();
            if (this.BSTRX.Items.Length == this.BaseItemCount + 7)
            {
                this.BSTRX[this.BaseItemCount + 2] = this.m_FreeSpaceBytes_Min.ToString();
                this.BSTRX[this.BaseItemCount + 3] = this.m_FreeSpaceBytes_Max.ToString();
                this.BSTRX[this.BaseItemCount + 4] = this.m_WatchMinutes.ToString();
                this.BSTRX[this.BaseItemCount + 5] = this.WatchStartTime.SaveDateTimeWithMillisec;
                // The watcher status is written as its integer, which the BSTRX constructor reads
                // back with int.Parse.
                this.BSTRX[this.BaseItemCount + 6] = ((int)(this.WatcherStatus)).ToString();
            }
            else if (this.BSTRX.Items.Length == this.BaseItemCount + 6)
            {
                this.BSTRX[this.BaseItemCount + 2] = this.m_FreeSpaceBytes_Min.ToString();
                this.BSTRX[this.BaseItemCount + 3] = this.m_FreeSpaceBytes_Max.ToString();
                this.BSTRX[this.BaseItemCount + 4] = this.m_WatchMinutes.ToString();
                this.BSTRX[this.BaseItemCount + 5] = this.WatchStartTime.SaveDateTimeWithMillisec;
            }
            else
            {
                // For a short list, four items are appended, giving the six-item form; no watcher
                // status is added, so that record reads back with status Unknown.
                this.BSTRX.ItemList.Add(this.m_FreeSpaceBytes_Min.ToString());
                this.BSTRX.ItemList.Add(this.m_FreeSpaceBytes_Max.ToString());
                this.BSTRX.ItemList.Add(this.m_WatchMinutes.ToString());
                this.BSTRX.ItemList.Add(this.WatchStartTime.SaveDateTimeWithMillisec);
            }
        }

        /// <summary>
        /// All four message codes are fixed strings; neither WatcherStatus nor the memory values
        /// change them.
        /// </summary>
        public override string MessageCD_A
        {
            get
            {
                return "0090-010-A";
            }
        }
        public override string MessageCD_B
        {
            get
            {
                return "0090-010-B";
            }
        }
        public override string MessageCD_C
        {
            get
            {
                return "0090-010-C";
            }
        }
        public override string MessageCD_D
        {
            get
            {
                return "0090-010-D";
            }
        }

        public override AlterString[] GetAlterStrings()
        {
            AlterString lTotalMemorySize = new AlterString("%TotalMemorySize%", this.m_CapacityBytes.ToString("#,##0"));
            // Each size appears twice, once as a raw byte count in #,##0 format and once as the
            // text returned by FileControl.EditFileSize.
            AlterString lTotalMemorySize_Edit = new AlterString("%TotalMemorySizeEdit%", FileControl.EditFileSize(this.m_CapacityBytes));
            // Free memory in messages is the time-weighted average, not the latest or the minimum
            // sample.
            AlterString lFreeMemorySize = new AlterString("%FreeMemorySize%", this.FreeSpaceBytes_Average.ToString("#,##0"));
            AlterString lFreeMemorySize_Edit = new AlterString("%FreeMemorySizeEdit%", FileControl.EditFileSize(this.FreeSpaceBytes_Average));
            return new AlterString[] { lTotalMemorySize, lTotalMemorySize_Edit, lFreeMemorySize, lFreeMemorySize_Edit };
        }
    }
}

/*
 * Holds one disk-busy sample for a drive and merges later samples into it. It keeps a
 * time-weighted busy total, the watched duration in milliseconds, and the lowest and highest busy
 * percentages. A new record takes its duration from the gap between the watch start and the
 * occurrence time. AppendMonitor then adds further durations and weighted totals, so
 * BusyPercent_Average yields the duration-weighted mean. The BSTRX constructor and SetItem map
 * these fields to fixed offsets after the base items, with a fallback for shorter records that
 * lack min, max, duration and status.
 */
using System;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Monitor
{
    /// <summary>硬碟忙碌偵測結果資料＞(2014/5/29追加)。</summary>
    public class MNTDiskBusy : MNTBase_WithStatus
    {
        /// <summary>硬碟名稱。</summary>
        private string m_DriveName;

        /// <summary>偵測區間內的忙碌比％累計。(BusyPercent * WatchMilliSeconds的累加)。</summary>
        private double m_BusyPercent_Total;

        /// <summary>偵測區間內的忙碌比最小值(％)。</summary>
        private float m_BusyPercent_Min;

        /// <summary>偵測區間內的忙碌比最大值(％)。</summary>
        private float m_BusyPercent_Max;

        /// <summary>偵測區間幾毫秒。</summary>
        private double m_WatchMilliSeconds;

        /// <summary>取得監視開始時間。</summary>
        public override UTCDateTime WatchStartTime { get; protected set; }

        /// <summary>取得硬碟名稱。</summary>
        public string DriveName
        {
            get
            {
                return this.m_DriveName;
            }
        }

        /// <summary>取得偵測區間內的忙碌比％累計。</summary>
        public double BusyPercent_Total
        {
            get
            {
                return this.m_BusyPercent_Total;
            }
        }

        /// <summary>偵測區間內的忙碌比％平均。</summary>
        public float BusyPercent_Average
        {
            get
            {
                // A zero duration returns 0 instead of dividing, which with a double divisor would
                // give NaN or infinity rather than throw.
                if (this.m_WatchMilliSeconds == 0.0)
                {
                    return 0.0f;
                }
                // Undoes the weighting. For example, 40% over 1000 ms gives a total of 40000;
                // merging 80% over 3000 ms adds 240000; and 280000 / 4000 ms yields 70.
                return (float)(this.m_BusyPercent_Total / this.m_WatchMilliSeconds);
            }
        }

        /// <summary>取得偵測區間內的忙碌比％的最小値。</summary>
        public float BusyPercent_Min
        {
            get
            {
                return this.m_BusyPercent_Min;
            }
        }

        /// <summary>取得偵測區間內的忙碌比％的最大値。</summary>
        public float BusyPercent_Max
        {
            get
            {
                return this.m_BusyPercent_Max;
            }
        }

        /// <summary>取得偵測區間幾毫秒。</summary>
        public double WatchMilliSeconds
        {
            get
            {
                return this.m_WatchMilliSeconds;
            }
        }

        /// <summary>物件的連結作業用(實裝在子代物件)。對讀出的資料進行更新處理。不過取得監視開始時間保持原狀</summary>
        /// <param name="inMNTBase">讀出資料</param>
        public override void AppendMonitor(MNTBase inMNTBase)
        {
            MNTDiskBusy tDiskBusy;
            // The cast throws InvalidCastException if the appended record is not an MNTDiskBusy.
            tDiskBusy = (MNTDiskBusy)inMNTBase;
            // Adopts the newer occurrence time while WatchStartTime stays unchanged.
            this.OccurredTime = tDiskBusy.OccurredTime;
            // Duration and weighted total are summed together so that their quotient stays the
            // weighted average.
            this.m_WatchMilliSeconds = this.m_WatchMilliSeconds + tDiskBusy.WatchMilliSeconds;
            this.m_BusyPercent_Total = this.m_BusyPercent_Total + tDiskBusy.BusyPercent_Total;
            // Min and max only widen; a sample inside the current range changes neither.
            if (this.m_BusyPercent_Min > tDiskBusy.BusyPercent_Min) this.m_BusyPercent_Min = tDiskBusy.BusyPercent_Min;
            if (this.m_BusyPercent_Max < tDiskBusy.BusyPercent_Max) this.m_BusyPercent_Max = tDiskBusy.BusyPercent_Max;
        }

        /// <summary>建構函式：新規。</summary>
        /// <param name="inWatcherType">監視種別。</param>
        /// <param name="inWatchStartTime">監視開始時間。</param>
        /// <param name="inDriveName">硬碟名稱。</param>
        /// <param name="inBusyPercent">忙碌比(％)。</param>
        /// <param name="inOccurredTime">發生時間。</param>
        public MNTDiskBusy(WatcherTypeCode inWatcherType, UTCDateTime inWatchStartTime, string inDriveName,
                           float inBusyPercent, UTCDateTime inOccurredTime) :
            base(MonitorRecTypeCode.DiskBusy, inWatcherType, NewestVersionBaseItemCount + 7,
                 null, null, null, inOccurredTime)
        {
            // The watched duration is the gap from watch start to occurrence; for example,
            // 10:00:00.000 to 10:00:02.500 gives 2500 ms.
            TimeSpan tWatchSpan = inOccurredTime.DateTime - inWatchStartTime.DateTime;
            this.m_WatchMilliSeconds = tWatchSpan.TotalMilliseconds;
            this.WatchStartTime = inWatchStartTime;
            this.m_DriveName = inDriveName;
            // Weights the percentage by the duration: 30% over 2500 ms stores 75000, which
            // BusyPercent_Average divides back to 30.
            this.m_BusyPercent_Total = inBusyPercent * this.m_WatchMilliSeconds;
            this.m_BusyPercent_Min = inBusyPercent;
            this.m_BusyPercent_Max = inBusyPercent;
        }

        /// <summary>建構函式：BSTRX型式todan。</summary>
        /// <param name="inBSTRX">BSTRX型式庋。</param>
        public MNTDiskBusy(BSTRX inBSTRX) :
            base(inBSTRX)
        {
            this.WatchStartTime = new UTCDateTime(this.BSTRX[BaseItemCount]);
            this.m_DriveName = this.BSTRX[BaseItemCount + 1];
            // In a full record this slot holds the weighted total; in a short record it holds a
            // plain percentage, which is converted below.
            this.m_BusyPercent_Total = Double.Parse(this.BSTRX[BaseItemCount + 2]);
            if (this.BSTRX.Items.Length < BaseItemCount + 6) //{{2014/6/22追加}}
            {
                this.m_BusyPercent_Min = (float)this.m_BusyPercent_Total;
                this.m_BusyPercent_Max = (float)this.m_BusyPercent_Total;
                TimeSpan tWatchSpan = this.OccurredTime.DateTime - this.WatchStartTime.DateTime;
                this.m_WatchMilliSeconds = tWatchSpan.TotalMilliseconds;
                // Clamping to at least 1 ms keeps a zero or negative span from zeroing or flipping
                // the weighted total.
                if (this.m_WatchMilliSeconds < 1.0) this.m_WatchMilliSeconds = 1;
                // Re-weights the stored percentage so the average returns it: 25 with a 500 ms
                // span becomes 12500, and 12500 / 500 gives 25.
                this.m_BusyPercent_Total = this.m_BusyPercent_Total * this.m_WatchMilliSeconds; //{{2014/6/22新增}}                
            }
            else
            {
                this.m_BusyPercent_Min = float.Parse(this.BSTRX[BaseItemCount + 3]);
                this.m_BusyPercent_Max = float.Parse(this.BSTRX[BaseItemCount + 4]);
                this.m_WatchMilliSeconds = double.Parse(this.BSTRX[BaseItemCount + 5]);
            }
            // Status is read only when its slot exists; otherwise it is set to Unknown.
            if (this.BSTRX.Items.Length < BaseItemCount + 7)
            {
                this.WatcherStatus = WatcherStatusCode.Unknown;
            }
            else
            {
                this.WatcherStatus = (WatcherStatusCode)(int.Parse(this.BSTRX[BaseItemCount + 6]));
            }
        }

        /// <summary>設定內部資料到BSTRX的各項目欄位。</summary>
        public override void SetItem()
        {
            this.BSTRX[BaseItemCount] = this.WatchStartTime.SaveDateTimeWithMillisec;
            this.BSTRX[BaseItemCount + 1] = this.m_DriveName;
            this.BSTRX[BaseItemCount + 2] = this.m_BusyPercent_Total.ToString();
            // When the list is too short, min, max and duration are appended in that order. They
            // land at offsets +3 to +5 only when the list ends right after the weighted total.
            if (this.BSTRX.Items.Length < BaseItemCount + 6)
            {
                this.BSTRX.ItemList.Add(this.m_BusyPercent_Min.ToString());
                this.BSTRX.ItemList.Add(this.m_BusyPercent_Max.ToString());
                this.BSTRX.ItemList.Add(this.m_WatchMilliSeconds.ToString());
            }
            else
            {
                this.BSTRX[BaseItemCount + 3] = this.m_BusyPercent_Min.ToString();
                this.BSTRX[BaseItemCount + 4] = this.m_BusyPercent_Max.ToString();
                this.BSTRX[BaseItemCount + 5] = this.m_WatchMilliSeconds.ToString();
            }
            // The length is read again after any appends above, so a list just extended with the
            // duration gets the status appended next.
            if (this.BSTRX.Items.Length < BaseItemCount + 7)
            {
                this.BSTRX.ItemList.Add(((int)WatcherStatus).ToString());
            }
            else
            {
                this.BSTRX[BaseItemCount + 6] = ((int)WatcherStatus).ToString();
            }
        }

        /// <summary>取得本物件的訊息CD(正常發生時)=10。 </summary>
        public override string MessageCD_A
        {
            get { return "0060-010-A"; }
        }

        /// <summary>取得本物件的訊息CD(擴大警戒發生時)=10。 </summary>
        public override string MessageCD_B
        {
            get { return "0060-010-B"; }
        }

        /// <summary>取得本物件的訊息CD(正常解除時)=10。 </summary>
        public override string MessageCD_C
        {
            get { return "0060-010-C"; }
        }

        /// <summary>取得本物件的訊息CD(擴大警戒解除時)=10。 </summary>
        public override string MessageCD_D
        {
            get { return "0060-010-D"; }
        }

        /// <summary>作成替換字串的陣列。</summary>
        /// <returns>替換字串的陣列。</returns>
        public override AlterString[] GetAlterStrings()
        {
            AlterString[] tAlterStrings = new AlterString[2];
            tAlterStrings[0] = new AlterString("%DriveName%", this.m_DriveName);
            // Formats with one decimal and at least one integer digit; for example, 70 becomes
            // "70.0".
            tAlterStrings[1] = new AlterString("%DiskBusyPercent%", this.BusyPercent_Average.ToString("##0.0"));
            return tAlterStrings;
        }

        /// <summary>
        /// 清理：處理StringTable不允許存在的文字字碼
        /// </summary>
        public override void CleanupData()
        {
            // The base cleanup runs first, then the drive name goes through the same string
            // cleanup.
            base.CleanupData();
            this.m_DriveName = ConvertMethod.CleanupString(this.m_DriveName);
        }
    }
}

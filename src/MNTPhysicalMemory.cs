/*
 * Holds physical-memory samples gathered over a watch period. It keeps capacity, a time-weighted
 * free-bytes total (bytes times minutes), the minimum and maximum free bytes, and the minutes
 * watched, so the average is the total divided by the minutes. AppendMonitor folds another record
 * into this one. The BSTRX constructor recognises layouts of base+7, base+6 and base+5 items, and
 * any other count. SetItem writes into whichever layout the BSTRX already has, so records keep
 * their stored shape. One base+6 variant stores used memory instead of free memory, and both
 * directions convert through capacity.
 */
using System;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Monitor
{
	public class MNTPhysicalMemory : MNTBase_WithStatus
	{
		#region プロパティ
		private long m_CapacityBytes;
		/// <summary>
		/// Sum of free bytes weighted by minutes: 2,000 bytes free for 5 minutes adds 10,000.
		/// </summary>
		private double m_FreeSpaceBytes_Total;
		private long m_FreeSpaceBytes_Min;
		private long m_FreeSpaceBytes_Max;
		private double m_WatchMinutes;

		/// <summary>
		/// Set only when reading the usage-based layout, as the source for the free figures.
		/// </summary>
		private double m_UsageSpaceBytes_Total;
		private long m_UsageSpaceBytes_Min;
		private long m_UsageSpaceBytes_Max;

		public long CapacityBytes
		{
			get { return this.m_CapacityBytes; }
		}

		public double FreeSpaceBytes_Total
		{
			get { return this.m_FreeSpaceBytes_Total; }
		}
		public long FreeSpaceBytes_Average
		{
			get
			{
				// A zero-length watch reports 0 instead of dividing.
				if( this.m_WatchMinutes == 0)
				{
					return 0;
				}
				else
				{
					// Total 6,000 over 3 minutes gives 2,000. The cast to long drops any fraction.
					return (long)(this.m_FreeSpaceBytes_Total / this.m_WatchMinutes);
				}
			}
		}

		public float FreeSpacePercent_Average
		{
			get
			{
				// Average 2,000 with capacity 8,000 gives 25. A capacity of 0 yields infinity or
				// NaN from the double division rather than an exception.
				return (float)((double)(this.FreeSpaceBytes_Average * 100) / this.CapacityBytes);
			}
		}
		public long FreeSpaceBytes_Min
		{
			get { return this.m_FreeSpaceBytes_Min; }
		}
		public long FreeSpaceBytes_Max
		{
			get { return this.m_FreeSpaceBytes_Max; }
		}

		public double WatchMinutes
		{
			get { return this.m_WatchMinutes; }
		}
		public override UTCDateTime WatchStartTime { get; protected set; }
		#endregion

		#region 集計用メソッド
		/// <summary>
		/// The cast throws InvalidCastException for any other record type.
		/// </summary>
		public override void AppendMonitor( MNTBase inMNTBase)
		{
			MNTPhysicalMemory monitor = (MNTPhysicalMemory)inMNTBase;

			// The merged record takes the appended record's end time while keeping its own
			// WatchStartTime, so records should be appended oldest first.
			this.OccurredTime = monitor.OccurredTime;

			// Minutes and weighted totals add, keeping the average time-weighted. 2 minutes at
			// 1,000 (total 2,000) plus 3 minutes at 2,000 (total 6,000) gives 8,000 / 5 = 1,600.
			this.m_WatchMinutes += monitor.WatchMinutes;

			this.m_FreeSpaceBytes_Total += monitor.FreeSpaceBytes_Total;
			if( this.m_FreeSpaceBytes_Min > monitor.FreeSpaceBytes_Min)
			{
				this.m_FreeSpaceBytes_Min = monitor.FreeSpaceBytes_Min;
			}
			if( this.m_FreeSpaceBytes_Max < monitor.FreeSpaceBytes_Max)
			{
				this.m_FreeSpaceBytes_Max = monitor.FreeSpaceBytes_Max;
			}

			// Capacity keeps the largest value seen among merged records.
			if( this.m_CapacityBytes < monitor.CapacityBytes)
			{
				this.m_CapacityBytes = monitor.CapacityBytes;
			}
		}
		#endregion
		#region コンストラクタ
		public MNTPhysicalMemory( WatcherTypeCode inWatcherType, UTCDateTime inWatchStartTime, long inCapacityBytes, long inFreeSpaceBytes, UTCDateTime inOccurredTime) :
			base( MonitorRecTypeCode.PhysicalMemory, inWatcherType, NewestVersionBaseItemCount + 7, null, null, null, inOccurredTime)
		{
			// The span runs from watch start to the occurred time. A start 90 seconds earlier
			// gives 1.5 minutes.
			TimeSpan span = inOccurredTime.DateTime - inWatchStartTime.DateTime;
			this.m_WatchMinutes = span.TotalMinutes;
			this.WatchStartTime = inWatchStartTime;
			this.m_CapacityBytes = inCapacityBytes;
			// The free value is treated as constant over the span: 4,000 bytes over 1.5 minutes
			// gives a total of 6,000.
			this.m_FreeSpaceBytes_Total = inFreeSpaceBytes * this.m_WatchMinutes;
			this.m_FreeSpaceBytes_Min = inFreeSpaceBytes;
			this.m_FreeSpaceBytes_Max = inFreeSpaceBytes;
		}
		public MNTPhysicalMemory( WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inNodeID, long inCapacityBytes, long inFreeSpaceBytes, UTCDateTime inOccurredTime) :
			base( MonitorRecTypeCode.PhysicalMemory, inWatcherType, NewestVersionBaseItemCount + 7, inOwnerID, inOwnerCD, inNodeID, inOccurredTime)

		{
			// A single sample counts as one minute ending at the occurred time, so the total
			// equals the free bytes.
			this.m_WatchMinutes = 1.0;
			this.WatchStartTime = new UTCDateTime( inOccurredTime.DateTime.AddMinutes( -1.0));
			this.m_CapacityBytes = inCapacityBytes;
			this.m_FreeSpaceBytes_Total = inFreeSpaceBytes;
			this.m_FreeSpaceBytes_Min = inFreeSpaceBytes;
			this.m_FreeSpaceBytes_Max = inFreeSpaceBytes;
		}

		public MNTPhysicalMemory( BSTRX inBSTRX) : base( inBSTRX)
		{
			this.m_CapacityBytes = long.Parse( inBSTRX[ base.BaseItemCount]);
			// The item count selects the layout. Only base+7 carries a stored watcher status.
			if( inBSTRX.Items.Length == (base.BaseItemCount + 7))
			{
				this.m_FreeSpaceBytes_Total = double.Parse( inBSTRX[ base.BaseItemCount + 1]);
				this.m_FreeSpaceBytes_Min = long.Parse( inBSTRX[ base.BaseItemCount + 2]);
				this.m_FreeSpaceBytes_Max = long.Parse( inBSTRX[ base.BaseItemCount + 3]);
				this.m_WatchMinutes = double.Parse( inBSTRX[ base.BaseItemCount + 4]);
				this.WatchStartTime = new UTCDateTime( inBSTRX[ base.BaseItemCount + 5]);

				this.WatcherStatus = (WatcherStatusCode)int.Parse( inBSTRX[ base.BaseItemCount + 6]);
			}
			else if( inBSTRX.Items.Length == (base.BaseItemCount + 6))
			{
				// Only this watcher type combined with this exact version string is read as usage
				// data.
				if( this.WatcherType == WatcherTypeCode.UCSWindowsWatcher && this.WatcherVersion == "01060100")
				{
					//Ver.1.06.01.00 までは、UsageSpaceBytesを保存していた。新しいものはFreeSpaceBytesを保存
					this.m_UsageSpaceBytes_Total = double.Parse( inBSTRX[ base.BaseItemCount + 1]);
					this.m_UsageSpaceBytes_Min = long.Parse( inBSTRX[ base.BaseItemCount + 2]);
					this.m_UsageSpaceBytes_Max = long.Parse( inBSTRX[ base.BaseItemCount + 3]);
					this.m_WatchMinutes = double.Parse( inBSTRX[ base.BaseItemCount + 4]);
					this.WatchStartTime = new UTCDateTime( inBSTRX[ base.BaseItemCount + 5]);

					//平均使用メモリ
					long averageUsageSpaceBytes = (long)(this.m_UsageSpaceBytes_Total / this.m_WatchMinutes);
					//平均空きメモリ
					double averageFreeSpaceBytes = (double)this.m_CapacityBytes - averageUsageSpaceBytes;
					//合計空きメモリ
					this.m_FreeSpaceBytes_Total = averageFreeSpaceBytes * this.m_WatchMinutes;
					
					//最大使用メモリ
					//最大空きメモリ
					this.m_FreeSpaceBytes_Min = this.m_CapacityBytes - this.m_UsageSpaceBytes_Max;
					// Free extremes mirror usage extremes. Capacity 8,000 with usage from 3,000 to
					// 6,000 gives free memory from 2,000 to 5,000.
					this.m_FreeSpaceBytes_Max = this.m_CapacityBytes - this.m_UsageSpaceBytes_Min;
				}
				else
				{
					this.m_FreeSpaceBytes_Total = double.Parse( inBSTRX[ base.BaseItemCount + 1]);
					this.m_FreeSpaceBytes_Min = long.Parse( inBSTRX[ base.BaseItemCount + 2]);
					this.m_FreeSpaceBytes_Max = long.Parse( inBSTRX[ base.BaseItemCount + 3]);
					this.m_WatchMinutes = double.Parse( inBSTRX[ base.BaseItemCount + 4]);
					this.WatchStartTime = new UTCDateTime( inBSTRX[ base.BaseItemCount + 5]);
				}

				// Layouts without a stored status mark it Unknown.
				this.WatcherStatus = WatcherStatusCode.Unknown;
			}
			else if( inBSTRX.Items.Length == (base.BaseItemCount + 5))
			{
				this.m_FreeSpaceBytes_Total = double.Parse( inBSTRX[ base.BaseItemCount + 1]);
				this.m_FreeSpaceBytes_Min = long.Parse( inBSTRX[ base.BaseItemCount + 2]);
				this.m_FreeSpaceBytes_Max = long.Parse( inBSTRX[ base.BaseItemCount + 3]);
				this.m_WatchMinutes = double.Parse( inBSTRX[ base.BaseItemCount + 4]);
				// Without a stored start time, it is rebuilt as the occurred time minus the
				// watched minutes.
				this.WatchStartTime = new UTCDateTime( this.OccurredTime.DateTime.AddMinutes( this.m_WatchMinutes * -1.0));

				this.WatcherStatus = WatcherStatusCode.Unknown;
			}
			else
			{
				// A single stored value is read as a one-minute sample, so minimum and maximum
				// equal it.
				this.m_FreeSpaceBytes_Total = double.Parse( inBSTRX[ base.BaseItemCount + 1]);
				this.m_FreeSpaceBytes_Min = (long)this.m_FreeSpaceBytes_Total;
				this.m_FreeSpaceBytes_Max = (long)this.m_FreeSpaceBytes_Total;
				this.m_WatchMinutes = 1.0;
				this.WatchStartTime = new UTCDateTime( this.OccurredTime.DateTime.AddMinutes( -1.0));

				this.WatcherStatus = WatcherStatusCode.Unknown;
			}
		}
		#endregion

		#region メソッド
		/// <summary>
		/// Each branch writes the layout the BSTRX already holds, not the newest one.
		/// </summary>
		public override void SetItem()
		{
			this.BSTRX[ base.BaseItemCount] = this.m_CapacityBytes.ToString();
			if( this.BSTRX.Items.Length == (base.BaseItemCount + 7))
			{
				this.BSTRX[ base.BaseItemCount + 1] = this.m_FreeSpaceBytes_Total.ToString();
				this.BSTRX[ base.BaseItemCount + 2] = this.m_FreeSpaceBytes_Min.ToString();
				this.BSTRX[ base.BaseItemCount + 3] = this.m_FreeSpaceBytes_Max.ToString();
				this.BSTRX[ base.BaseItemCount + 4] = this.m_WatchMinutes.ToString();
				this.BSTRX[ base.BaseItemCount + 5] = this.WatchStartTime.SaveDateTimeWithMillisec;
				this.BSTRX[ base.BaseItemCount + 6] = ((int)this.WatcherStatus).ToString();
			}
			else if( this.BSTRX.Items.Length == (base.BaseItemCount + 6))
			{
				// Rewrites usage fields for this version, derived from the free-space figures so
				// that they reflect later AppendMonitor calls.
				if( this.WatcherType == WatcherTypeCode.UCSWindowsWatcher && this.WatcherVersion == "01060100")
				{
					//Ver.1.06.01.00 までは、UsageSpaceBytesを保存していた。新しいものはFreeSpaceBytesを保存
					this.BSTRX[ base.BaseItemCount + 1] = (this.m_CapacityBytes * this.m_WatchMinutes - this.m_FreeSpaceBytes_Total).ToString();
					// Usage is rebuilt from free memory. Capacity 8,000 with free max 5,000 gives
					// usage min 3,000, and the total is capacity × minutes − free total.
					this.BSTRX[ base.BaseItemCount + 2] = (this.m_CapacityBytes - this.m_FreeSpaceBytes_Max).ToString();
					this.BSTRX[ base.BaseItemCount + 3] = (this.m_CapacityBytes - this.m_FreeSpaceBytes_Min).ToString();
					this.BSTRX[ base.BaseItemCount + 4] = this.m_WatchMinutes.ToString();
					this.BSTRX[ base.BaseItemCount + 5] = this.WatchStartTime.SaveDateTimeWithMillisec;
				}
				else
				{
					this.BSTRX[ base.BaseItemCount + 1] = this.m_FreeSpaceBytes_Total.ToString();
					this.BSTRX[ base.BaseItemCount + 2] = this.m_FreeSpaceBytes_Min.ToString();
					this.BSTRX[ base.BaseItemCount + 3] = this.m_FreeSpaceBytes_Max.ToString();
					this.BSTRX[ base.BaseItemCount + 4] = this.m_WatchMinutes.ToString();
					this.BSTRX[ base.BaseItemCount + 5] = this.WatchStartTime.SaveDateTimeWithMillisec;
				}
			}
			else if( this.BSTRX.Items.Length == (base.BaseItemCount + 5))
			{
				this.BSTRX[ base.BaseItemCount + 1] = this.m_FreeSpaceBytes_Total.ToString();
				this.BSTRX[ base.BaseItemCount + 2] = this.m_FreeSpaceBytes_Min.ToString();
				this.BSTRX[ base.BaseItemCount + 3] = this.m_FreeSpaceBytes_Max.ToString();
				this.BSTRX[ base.BaseItemCount + 4] = this.m_WatchMinutes.ToString();
				// Appending the start time grows the record from base+5 to base+6 items.
				this.BSTRX.ItemList.Add( this.WatchStartTime.SaveDateTimeWithMillisec);
			}
			else
			{
				// Slot base+1 is overwritten and four items are appended. A record that held
				// base+2 items becomes base+6.
				this.BSTRX[ base.BaseItemCount + 1] = this.m_FreeSpaceBytes_Total.ToString();
				this.BSTRX.ItemList.Add( this.m_FreeSpaceBytes_Min.ToString());
				this.BSTRX.ItemList.Add( this.m_FreeSpaceBytes_Max.ToString());
				this.BSTRX.ItemList.Add( this.m_WatchMinutes.ToString());
				this.BSTRX.ItemList.Add( this.WatchStartTime.SaveDateTimeWithMillisec);
			}
		}

        /// <summary>
        /// All four message codes are fixed for this record type.
        /// </summary>
        public override String MessageCD_A
        {
            get { return "0080-010-A"; }
        }

        public override String MessageCD_B
        {
            get { return "0080-010-B"; }
        }

        public override String MessageCD_C
        {
            get { return "0080-010-C"; }
        }

        public override String MessageCD_D
        {
            get { return "0080-010-D"; }
        }

		/// <summary>
		/// Free-memory placeholders use the time-weighted average, not the last sample. "#,##0"
		/// adds group separators, for example 8589934592 becomes 8,589,934,592 under a
		/// comma-grouping culture.
		/// </summary>
		public override AlterString[] GetAlterStrings()
		{
			return new AlterString[]{
				new AlterString( "%TotalMemorySize%", this.m_CapacityBytes.ToString( "#,##0")),
				new AlterString( "%TotalMemorySizeEdit%", FileControl.EditFileSize( this.m_CapacityBytes)),
				new AlterString( "%FreeMemorySize%", this.FreeSpaceBytes_Average.ToString( "#,##0")),
				new AlterString( "%FreeMemorySizeEdit%", FileControl.EditFileSize( this.FreeSpaceBytes_Average))
			};
		}
		#endregion
	}
}

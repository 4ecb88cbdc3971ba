/*
 * Records a process name, a process count and a display name in the slots after the base items.
 * Slot base+1 is written empty and skipped on read. Records with fewer than base+4 items have no
 * display name, so reading falls back to the process name and SetItem appends the display name,
 * bringing the record to base+4. Only message codes A and B exist here. C and D throw
 * NotSupportedException.
 */
using System;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Monitor
{
	public class MNTProcess : MNTBase
	{
		#region プロパティ
		private string m_ProcessName;
		public string ProcessName
		{
			get { return this.m_ProcessName; }
		}
		private int m_ProcessCount;
		public int ProcessCount
		{
			get { return this.m_ProcessCount; }
		}
		public string DisplayProcessName { get; private set; }
		#endregion

		#region コンストラクタ
		/// <summary>
		/// Owner, node and occurred time are passed on as null.
		/// </summary>
		public MNTProcess( WatcherTypeCode inWatcherType, string inProcessName, int inProcessCount, string inDisplayProcessName) :
			this( inWatcherType, null, null, null, inProcessName, inProcessCount, inDisplayProcessName, null)
		{
		}
		public MNTProcess( WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inNodeID, string inProcessName, int inProcessCount, string inDisplayProcessName, UTCDateTime inOccurredTime) :
			base( MonitorRecTypeCode.Process, inWatcherType, NewestVersionBaseItemCount + 4, inOwnerID, inOwnerCD, inNodeID, inOccurredTime)
		{
			this.m_ProcessName = inProcessName;
			this.m_ProcessCount = inProcessCount;
			this.DisplayProcessName = inDisplayProcessName;
		}

		public MNTProcess( BSTRX inBSTRX) : base( inBSTRX)
		{
			this.m_ProcessName = this.BSTRX[ base.BaseItemCount];
			// Slot base+1 is not read, and the count is taken from base+2.
			this.m_ProcessCount = int.Parse( this.BSTRX[ base.BaseItemCount + 2]);
			if( this.BSTRX.Items.Length < (base.BaseItemCount + 4))
			{
				this.DisplayProcessName = this.m_ProcessName;
			}
			else
			{
				this.DisplayProcessName = this.BSTRX[ base.BaseItemCount + 3];
			}

		}
		#endregion

		public override void SetItem()
		{
			this.BSTRX[ base.BaseItemCount] = this.m_ProcessName;
			// Kept as an empty placeholder so the count and display name stay at fixed positions.
			this.BSTRX[ base.BaseItemCount + 1] = string.Empty;
			this.BSTRX[ base.BaseItemCount + 2] = this.m_ProcessCount.ToString();
			if( this.BSTRX.Items.Length < (base.BaseItemCount + 4))
			{
				// This append is what upgrades an older record to base+4 items.
				this.BSTRX.ItemList.Add( this.DisplayProcessName);
			}
			else
			{
				this.BSTRX[ base.BaseItemCount + 3] = this.DisplayProcessName;
			}
		}

        public override String MessageCD_A
        {
            get { return "0040-010-A"; }
        }

        public override String MessageCD_B
        {
            get { return "0040-010-B"; }
        }

        public override String MessageCD_C
        {
            get { throw new NotSupportedException(); }
        }

        public override String MessageCD_D
        {
            get { throw new NotSupportedException(); }
        }

		public override AlterString[] GetAlterStrings()
		{
			return new AlterString[]{
				new AlterString( "%ProcessName%", this.ProcessName),
				new AlterString( "%ProcessCount%", this.ProcessCount.ToString( "#,##0")),
				new AlterString( "%DisplayProcessName%", this.DisplayProcessName)
			};
		}

		/// <summary>
		/// Both names are cleaned after the base cleanup, using the single-line form.
		/// </summary>
		public override void CleanupData()
		{
			base.CleanupData();

			this.m_ProcessName = ConvertMethod.CleanupString( this.m_ProcessName);
			this.DisplayProcessName = ConvertMethod.CleanupString( this.DisplayProcessName);
		}
	}
}

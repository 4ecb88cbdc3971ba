/*
 * Holds one network traffic sample for a single interface: its name, bandwidth, received and sent
 * byte rates, and the start of the watch window, with the record's occurred time as the window's
 * end. The totals multiply each rate by the window length in seconds. The five fields are stored
 * in the item slots after the base items, in the same order by SetItem and by the BSTRX
 * constructor. The message code and placeholder members throw NotSupportedException.
 */
using System;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Monitor
{
	public class MNTNetwork : MNTBase
    {
        #region Properties
		private string m_NICName;
		private long m_BandWidthBps;
        private float m_ReceivedBytesPerSec;
        private float m_SentBytesPerSec;
        #endregion
		#region Public Method

		/// <summary>
		/// Overrides the base start time, and only this class hierarchy can set it.
		/// </summary>
		public override UTCDateTime WatchStartTime { get; protected set; }

		/// <summary>
		/// For example, a start of 10:00 and an occurred time of 10:05 give 5.0; the result is
		/// negative if the start is later than the occurred time.
		/// </summary>
		public double WatchMinutes
		{
			get { return (OccurredTime.DateTime - WatchStartTime.DateTime).TotalMinutes; }
		}

		public string NICName
		{
			get { return m_NICName; }
		}
		public long BandWidthBps
		{
			get { return m_BandWidthBps; }
		}
		public float ReceivedBytesPerSec
        {
            get { return m_ReceivedBytesPerSec; }
        }

		public double TotalReceivedBytesPerSec
		{
			// The rate is multiplied by the watched seconds. For example, 100 bytes per second
			// over 5 minutes yields 30,000.
			get { return ReceivedBytesPerSec * WatchMinutes * 60; }
		}

		public float SentBytesPerSec
        {
            get { return m_SentBytesPerSec; }
        }

		/// <summary>
		/// Computed the same way as the received total: the rate times the window length in minutes
		/// times 60.
		/// </summary>
		public double TotalSentBytesPerSec
		{
			get { return SentBytesPerSec * WatchMinutes * 60; }
		}

		#endregion
		#region Constructors

		/// <summary>
		/// The owner ID, owner code and node ID are null, and five extra slots are reserved for the
		/// fields that SetItem writes.
		/// </summary>
		public MNTNetwork(WatcherTypeCode inWatcherType, UTCDateTime inWatchStartTime, string inNICName, long inBandWidthBps, float inReceivedBytesPerSec, float inSentBytesPerSec, UTCDateTime inOccurredTime)
			: base(MonitorRecTypeCode.Network, inWatcherType, NewestVersionBaseItemCount + 5, null, null, null, inOccurredTime)
        {
			WatchStartTime = inWatchStartTime;
			m_NICName = inNICName;
			m_BandWidthBps = inBandWidthBps;
            m_ReceivedBytesPerSec = inReceivedBytesPerSec;
            m_SentBytesPerSec = inSentBytesPerSec;
        }

        /// <summary>
        /// float.Parse here and ToString in SetItem both use the current culture, so a value is
        /// read back correctly only under a culture with the same decimal separator.
        /// </summary>
        public MNTNetwork(BSTRX inBSTRX)
            : base(inBSTRX)
        {
			WatchStartTime = new UTCDateTime(inBSTRX[BaseItemCount]);
			m_NICName = inBSTRX[BaseItemCount + 1];
			m_BandWidthBps = long.Parse(inBSTRX[BaseItemCount + 2]);
            m_ReceivedBytesPerSec = float.Parse(inBSTRX[BaseItemCount + 3]);
			m_SentBytesPerSec = float.Parse(inBSTRX[BaseItemCount + 4]);
        }

		#endregion
		#region Override Method
		public override void SetItem()
        {
			BSTRX[BaseItemCount] = WatchStartTime.SaveDateTimeWithMillisec;
			BSTRX[BaseItemCount + 1] = m_NICName;
			BSTRX[BaseItemCount + 2] = m_BandWidthBps.ToString();
			BSTRX[BaseItemCount + 3] = m_ReceivedBytesPerSec.ToString();
			BSTRX[BaseItemCount + 4] = m_SentBytesPerSec.ToString();
		}

		/// <summary>
		/// A traffic sample carries no alert text, so the placeholders and message codes throw.
		/// </summary>
		public override AlterString[] GetAlterStrings()
		{
			throw new NotSupportedException();
		}

		public override String MessageCD_A
		{
			get { throw new NotSupportedException(); }
		}

		public override String MessageCD_B
		{
			get { throw new NotSupportedException(); }
		}

		public override String MessageCD_C
		{
			get { throw new NotSupportedException(); }
		}

		public override String MessageCD_D
		{
			get { throw new NotSupportedException(); }
		}

		/// <summary>
		/// Only the interface name is a string needing cleanup after the base fields; the numeric
		/// fields and start time are left as they are.
		/// </summary>
		public override void CleanupData()
		{
			base.CleanupData();
			m_NICName = ConvertMethod.CleanupString(m_NICName);

		}
		#endregion
    }
}

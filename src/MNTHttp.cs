/*
 * Holds the result of one HTTP check as a monitor record: two endpoint strings, success and
 * failure counts, minimum, maximum and average response times, and a message. The first
 * constructor takes these values directly. The second reads them back from a BSTRX at positions
 * BaseItemCount to BaseItemCount + 7, and SetItem writes them to the same positions, so the two
 * must keep the same order. GetAlterStrings supplies the placeholder values for message text, and
 * MessageCD_A picks its code by whether any check succeeded.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Monitor
{
	public class MNTHttp : MNTBase
	{
		#region Properties
		private string m_ForDisplayEndpoint;
		private string m_ForUseEndpoint;
		private int m_SuccessCount;
		private int m_FailureCount;
		private long m_MinimumResponseTimeMilliSeconds;
		private long m_MaximumResponseTimeMilliSeconds;
		private long m_AverageResponseTimeMilliSeconds;
		private string m_Message;
		#endregion

		#region Public Method
		public string ForDisplayEndpoint
		{
			get { return m_ForDisplayEndpoint; }
		}

		public string ForUseEndpoint
		{
			get { return m_ForUseEndpoint; }
		}

		public int SuccessCount
		{
			get { return m_SuccessCount; }
		}

		public int FailCount
		{
			get { return m_FailureCount; }
		}
		
		public long MinimumResponseTimeMilliSeconds
		{
			get { return m_MinimumResponseTimeMilliSeconds; }
		}

		public long MaximumResponseTimeMilliSeconds
		{
			get { return m_MaximumResponseTimeMilliSeconds; }
		}

		public long AverageResponseTimeMilliSeconds
		{
			get { return m_AverageResponseTimeMilliSeconds; }
		}

		/// <summary>
		/// Average times success count, for example an average of 120 ms over 5 successes gives
		/// 600; with no successes it is 0 whatever the average holds.
		/// </summary>
		public long TotalAverageResponseTimeMilliSeconds
		{
			get { return AverageResponseTimeMilliSeconds * SuccessCount; }
		}

		public string Message
		{
			get { return m_Message; }
		}
		#endregion

		#region Constructors

		/// <summary>
		/// Passes NewestVersionBaseItemCount + 8 to the base so the item list has one slot for each
		/// of the eight fields that SetItem fills; the last base argument, the occurred time, is
		/// null.
		/// </summary>
		public MNTHttp(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inNodeID, string inForDisplayEndpoint,
			string inForUseEndpoint, int inSuccessCount, int inFailCount, long inMinimumResponseTimeMilliSeconds, long inMaximumResponseTimeMilliSeconds, long inAverageResponseTimeMilliSeconds,
			string inMessage)
			: base(MonitorRecTypeCode.Http, inWatcherType, NewestVersionBaseItemCount + 8, inOwnerID, inOwnerCD, inNodeID, null)
		{
			m_ForDisplayEndpoint = inForDisplayEndpoint;
			m_ForUseEndpoint = inForUseEndpoint;
			m_SuccessCount = inSuccessCount;
			m_FailureCount = inFailCount;
			m_MinimumResponseTimeMilliSeconds = inMinimumResponseTimeMilliSeconds;
			m_MaximumResponseTimeMilliSeconds = inMaximumResponseTimeMilliSeconds;
			m_AverageResponseTimeMilliSeconds = inAverageResponseTimeMilliSeconds;
			m_Message = inMessage;
		}

		/// <summary>
		/// int.Parse and long.Parse throw if a count or time slot holds non-numeric text, so every
		/// slot that SetItem writes must be present and numeric.
		/// </summary>
		public MNTHttp(BSTRX inBSTRX)
			: base(inBSTRX)
		{
			m_ForDisplayEndpoint = BSTRX[BaseItemCount];
			m_ForUseEndpoint = BSTRX[BaseItemCount + 1];
			m_SuccessCount = int.Parse(BSTRX[BaseItemCount + 2]);
			m_FailureCount = int.Parse(BSTRX[BaseItemCount + 3]);
			m_MinimumResponseTimeMilliSeconds = long.Parse(BSTRX[BaseItemCount + 4]);
			m_MaximumResponseTimeMilliSeconds = long.Parse(BSTRX[BaseItemCount + 5]);
			m_AverageResponseTimeMilliSeconds = long.Parse(BSTRX[BaseItemCount + 6]);
			m_Message = BSTRX[BaseItemCount + 7];
		}

		#endregion

		#region Override Method
		/// <summary>
		/// Writes the fields back in the order the BSTRX constructor reads them; changing one
		/// position requires changing the other.
		/// </summary>
		public override void SetItem()
		{
			BSTRX[BaseItemCount] = m_ForDisplayEndpoint;
			BSTRX[BaseItemCount + 1] = m_ForUseEndpoint;
			BSTRX[BaseItemCount + 2] = m_SuccessCount.ToString();
			BSTRX[BaseItemCount + 3] = m_FailureCount.ToString();
			BSTRX[BaseItemCount + 4] = m_MinimumResponseTimeMilliSeconds.ToString();
			BSTRX[BaseItemCount + 5] = m_MaximumResponseTimeMilliSeconds.ToString();
			BSTRX[BaseItemCount + 6] = m_AverageResponseTimeMilliSeconds.ToString();
			BSTRX[BaseItemCount + 7] = m_Message;
		}

		public override string MessageCD_A
		{
			// Returns 0010-020-A when no check succeeded and 0010-021-A when at least one did,
			// whatever the failure count.
			get { return (SuccessCount == 0) ? "0010-020-A" : "0010-021-A"; }
		}

		public override string MessageCD_B
		{
			get { return "0010-020-B"; }
		}

		public override string MessageCD_C
		{
			get { return "0010-020-C"; }
		}

		public override string MessageCD_D
		{
			get { return "0010-020-D"; }
		}

		public override AlterString[] GetAlterStrings()
		{
			// Numbers use the "#,##0" format, so 12345 becomes "12,345" with the current culture's
			// group separator and 0 stays "0". The message goes under %HttpMessage%.
			return new AlterString[] {
				new AlterString("%ForDisplayEndpoint%", ForDisplayEndpoint),
				new AlterString("%ForUseEndpoint%", ForUseEndpoint),
				new AlterString("%HttpMessage%", Message),
				new AlterString("%SuccessCount%", SuccessCount.ToString("#,##0")),
				new AlterString("%FailCount%", FailCount.ToString("#,##0")),
				new AlterString("%MinimumResponseTime%", MinimumResponseTimeMilliSeconds.ToString("#,##0")),
				new AlterString("%AverageResponseTime%", AverageResponseTimeMilliSeconds.ToString("#,##0")),
				new AlterString("%MaximumResponseTime%", MaximumResponseTimeMilliSeconds.ToString("#,##0")),
			};
		}


		/// <summary>
		/// Runs the base cleanup first; the endpoints get the single-line cleanup and the message
		/// the multi-line one.
		/// </summary>
		public override void CleanupData()
		{
			base.CleanupData();
			m_ForDisplayEndpoint = ConvertMethod.CleanupString(m_ForDisplayEndpoint);
			m_ForUseEndpoint = ConvertMethod.CleanupString(m_ForUseEndpoint);
			m_Message = ConvertMethod.CleanupString_MultiLine(m_Message);
		}
		#endregion

	}
}

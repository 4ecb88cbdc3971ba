/*
 * Records a ping result: display and use endpoints, success and failure counts, minimum, maximum
 * and average response times, and a message, stored in eight slots after the base items. The
 * fields are set only by the constructors, from values or from a BSTRX, and SetItem writes them
 * back in the same slot order. MessageCD_A depends on whether any ping succeeded. GetAlterStrings
 * supplies the placeholder values, and CleanupData runs the base cleanup before cleaning the text
 * fields.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Monitor
{
	public class MNTPing : MNTBase
	{
		#region プロパティ
		private string m_ForDisplayEndpoint;
		public string ForDisplayEndpoint
		{
			get { return this.m_ForDisplayEndpoint; }
		}

		private string m_ForUseEndpoint;
		public string ForUseEndpoint
		{
			get { return this.m_ForUseEndpoint; }
		}

		private int m_SuccessCount;
		public int SuccessCount
		{
			get { return this.m_SuccessCount; }
		}

		/// <summary>
		/// Exposed through the FailCount property.
		/// </summary>
		private int m_FailureCount;
		public int FailCount
		{
			get { return this.m_FailureCount; }
		}

		private long m_MinimumResponseTimeMilliSeconds;
		public long MinimumResponseTimeMilliSeconds
		{
			get { return this.m_MinimumResponseTimeMilliSeconds; }
		}

		private long m_MaximumResponseTimeMilliSeconds;
		public long MaximumResponseTimeMilliSeconds
		{
			get { return this.m_MaximumResponseTimeMilliSeconds; }
		}

		private long m_AverageResponseTimeMilliSeconds;
		public long AverageResponseTimeMilliSeconds
		{
			get { return this.m_AverageResponseTimeMilliSeconds; }
		}
		/// <summary>
		/// Recovers the sum of successful response times: an average of 20 ms over 5 successes
		/// gives 100. Zero successes give 0.
		/// </summary>
		public long TotalAverageResponseTimeMilliSeconds
		{
			get
			{
				return (this.AverageResponseTimeMilliSeconds * this.SuccessCount);
			}
		}

		private string m_Message;
		public string Message
		{
			get { return this.m_Message; }
		}
		#endregion

		#region コンストラクタ
		/// <summary>
		/// The occurred time is passed to the base as null.
		/// </summary>
		public MNTPing( WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inNodeID, string inForDisplayEndpoint, string inForUseEndpoint, int inSuccessCount, int inFailCount, long inMinimumResponseTimeMilliSeconds, long inMaximumResponseTimeMilliSeconds, long inAverageResponseTimeMilliSeconds, string inMessage) :
			base( MonitorRecTypeCode.Ping, inWatcherType, NewestVersionBaseItemCount + 8, inOwnerID, inOwnerCD, inNodeID, null)
		{
			this.m_ForDisplayEndpoint = inForDisplayEndpoint;
			this.m_ForUseEndpoint = inForUseEndpoint;
			this.m_SuccessCount = inSuccessCount;
			this.m_FailureCount = inFailCount;
			this.m_MinimumResponseTimeMilliSeconds = inMinimumResponseTimeMilliSeconds;
			this.m_MaximumResponseTimeMilliSeconds = inMaximumResponseTimeMilliSeconds;
			this.m_AverageResponseTimeMilliSeconds = inAverageResponseTimeMilliSeconds;
			this.m_Message = inMessage;
		}
		/// <summary>
		/// Each slot is read back at the position SetItem writes it. Non-numeric count or time text
		/// throws FormatException.
		/// </summary>
		public MNTPing( BSTRX inBSTRX) : base( inBSTRX)
		{
			this.m_ForDisplayEndpoint = this.BSTRX[ base.BaseItemCount];
			this.m_ForUseEndpoint = this.BSTRX[ base.BaseItemCount + 1];
			this.m_SuccessCount = int.Parse( this.BSTRX[ base.BaseItemCount + 2]);
			this.m_FailureCount = int.Parse( this.BSTRX[ base.BaseItemCount + 3]);
			this.m_MinimumResponseTimeMilliSeconds = long.Parse( this.BSTRX[ base.BaseItemCount + 4]);
			this.m_MaximumResponseTimeMilliSeconds = long.Parse( this.BSTRX[ base.BaseItemCount + 5]);
			this.m_AverageResponseTimeMilliSeconds = long.Parse( this.BSTRX[ base.BaseItemCount + 6]);
			this.m_Message = this.BSTRX[ base.BaseItemCount + 7];
		}
		#endregion

		/// <summary>
		/// The slot order here must match the BSTRX constructor exactly.
		/// </summary>
		public override void SetItem()
		{
			this.BSTRX[ base.BaseItemCount] = this.m_ForDisplayEndpoint;
			this.BSTRX[ base.BaseItemCount + 1] = this.m_ForUseEndpoint;
			this.BSTRX[ base.BaseItemCount + 2] = this.m_SuccessCount.ToString();
			this.BSTRX[ base.BaseItemCount + 3] = this.m_FailureCount.ToString();
			this.BSTRX[ base.BaseItemCount + 4] = this.m_MinimumResponseTimeMilliSeconds.ToString();
			this.BSTRX[ base.BaseItemCount + 5] = this.m_MaximumResponseTimeMilliSeconds.ToString();
			this.BSTRX[ base.BaseItemCount + 6] = this.m_AverageResponseTimeMilliSeconds.ToString();
			this.BSTRX[ base.BaseItemCount + 7] = this.m_Message;
		}

		public override string MessageCD_A
		{
			get
			{
				// Zero successes select the 010 code, and one or more successes select the 011
				// code.
				if( this.SuccessCount == 0)
				{
					return "0010-010-A";
				}
				else
				{
					return "0010-011-A";
				}
			}
		}

		public override string MessageCD_B
		{
			get { return "0010-010-B"; }
		}

		public override string MessageCD_C
		{
			get { return "0010-010-C"; }
		}

		public override string MessageCD_D
		{
			get { return "0010-010-D"; }
		}

		/// <summary>
		/// Counts and times are formatted with group separators. The endpoints and message are
		/// inserted as they are.
		/// </summary>
		public override AlterString[] GetAlterStrings()
		{
			return new AlterString[]{
				new AlterString( "%ForDisplayEndpoint%", this.ForDisplayEndpoint),
				new AlterString( "%ForUseEndpoint%", this.ForUseEndpoint),
				new AlterString( "%PingMessage%", this.Message),
				new AlterString( "%SuccessCount%", this.SuccessCount.ToString( "#,##0")),
				new AlterString( "%FailCount%", this.FailCount.ToString( "#,##0")),
				new AlterString( "%MinimumResponseTime%", this.MinimumResponseTimeMilliSeconds.ToString( "#,##0")),
				new AlterString( "%AverageResponseTime%", this.AverageResponseTimeMilliSeconds.ToString( "#,##0")),
				new AlterString( "%MaximumResponseTime%", this.MaximumResponseTimeMilliSeconds.ToString( "#,##0"))
			};
		}

		public override void CleanupData()
		{
			base.CleanupData();

			this.m_ForDisplayEndpoint = ConvertMethod.CleanupString( this.m_ForDisplayEndpoint);
			this.m_ForUseEndpoint = ConvertMethod.CleanupString( this.m_ForUseEndpoint);
			// The message gets multi-line cleanup, while the endpoints use the single-line form.
			this.m_Message = ConvertMethod.CleanupString_MultiLine( this.m_Message);
		}
	}
}

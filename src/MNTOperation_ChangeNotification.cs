/*
 * Gives a typed view of a ChangeNotification operation: a watcher type plus three flags. The flags
 * travel in the operation's Arguments as bool text, in the order WriteMessage, UseMail, UsePhone.
 * The MNTOperation property builds the record on first read and then caches it. Flag changes made
 * after that first read do not reach the cached record.
 */
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Monitor
{
	public class MNTOperation_ChangeNotification
	{
		#region プロパティ
		private MNTOperation m_MNTOperation;
		public MNTOperation MNTOperation
		{
			get
			{
				if( m_MNTOperation == null)
				{
					string[] arguments = new string[]{ this.WriteMessage.ToString(), this.UseMail.ToString(), this.UsePhone.ToString()};
					m_MNTOperation = new MNTOperation( MNTOperation.FunctionCode.ChangeNotification, this.WatcherType, arguments);
				}
				return m_MNTOperation;
			}
		}
		public WatcherTypeCode WatcherType { get; set; }

		public bool WriteMessage { get; set; }
		public bool UseMail { get; set; }
		public bool UsePhone { get; set; }
		#endregion

		#region コンストラクタ
		public MNTOperation_ChangeNotification( WatcherTypeCode inWatcherType, bool inWriteMessage, bool inUseMail, bool inUsePhone)
		{
			this.m_MNTOperation = null;
			this.WatcherType = inWatcherType;
			this.WriteMessage = inWriteMessage;
			this.UseMail = inUseMail;
			this.UsePhone = inUsePhone;

		}
		/// <summary>
		/// The cast throws InvalidCastException when the record is not an MNTOperation.
		/// </summary>
		public MNTOperation_ChangeNotification( MNTBase inMNTBase) : this( (MNTOperation)inMNTBase)
		{
		}
		public MNTOperation_ChangeNotification( MNTOperation inMNTOperation)
		{
			this.m_MNTOperation = inMNTOperation;
			this.WatcherType = this.m_MNTOperation.WatcherType;
			// bool.Parse accepts only True or False, in any case, and throws FormatException
			// otherwise. Fewer than three arguments throw IndexOutOfRangeException.
			this.WriteMessage = bool.Parse( this.m_MNTOperation.Arguments[0]);
			this.UseMail = bool.Parse( this.m_MNTOperation.Arguments[1]);
			this.UsePhone = bool.Parse( this.m_MNTOperation.Arguments[2]);
		}
		#endregion
	}
}

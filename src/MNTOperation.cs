/*
 * Models an operation record that carries a function code and a list of text arguments placed
 * after the base items. Records built from values reserve two extra slots. Records read from a
 * BSTRX take the code from the first slot and the arguments from the second, where they are packed
 * as a nested BSTRX string. SetItem writes both slots back in the same order. This record type has
 * no message codes or alter strings, and asking for any of them throws NotSupportedException.
 */
using System;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Monitor
{
	public class MNTOperation : MNTBase
	{
		#region 定数
		public enum FunctionCode
		{
			ChangeNotification = 100 //通知設定変更
		}
		#endregion

		#region プロパティ
		public FunctionCode Function { get; private set; }
		public string[] Arguments { get; private set; } //動作に関わる引数を格納しておく
		#endregion

		#region コンストラクタ
		/// <summary>
		/// The two extra slots hold the numeric function code and the packed argument string.
		/// Owner, node and occurred time are passed as null.
		/// </summary>
		public MNTOperation( FunctionCode inFunction, WatcherTypeCode inWatcherType, string[] inArguments) : base( MonitorRecTypeCode.Operation, inWatcherType, NewestVersionBaseItemCount + 2, null, null, null, null)
		{
			this.Function = inFunction;
			this.Arguments = inArguments;
		}
		public MNTOperation( BSTRX inBSTRX) : base( inBSTRX)
		{
			this.Function = (FunctionCode)int.Parse( inBSTRX[ base.BaseItemCount]);
			// All arguments share one slot, so the argument count can change without changing the
			// item count of the record.
			BSTRX argBSTRX = new BSTRX( inBSTRX[ base.BaseItemCount + 1], BSTRX.StringStyle.BSTRX);
			this.Arguments = argBSTRX.Items;
		}
		#endregion

		#region メソッド
		public override void SetItem()
		{
			base.BSTRX[ base.BaseItemCount] = ((int)this.Function).ToString();
			BSTRX argBSTRX = new BSTRX( this.Arguments);
			base.BSTRX[ base.BaseItemCount + 1] = argBSTRX.Plain;
		}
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
		#endregion
	}
}

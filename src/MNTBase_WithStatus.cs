using System;
using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Monitor
{
    /// <summary>
    /// 全レコードの基本クラスメソッド（抽象メソッドも含む。状態付き）
    /// </summary>
    public abstract class MNTBase_WithStatus : MNTBase
    {

        #region 状態定義

        /// <summary>
        /// 状態を返す (WatcherStatusCode列挙型)
        /// </summary>
        public WatcherStatusCode WatcherStatus { get; internal set; }

        /// <summary>
        /// 状態正常か（Watcher作成用）
        /// </summary>
        public bool WatcherStatusIsGood
        {
            // Any status other than Good, including Unknown, reads as false.
            get
            {
                if (WatcherStatus == WatcherStatusCode.Good)
                    return true;
                else
                    return false;
            }
            // Setting false always gives Error, never Unknown. To get Unknown or another code,
            // assign WatcherStatus directly.
            set
            {
                if (value)
                    WatcherStatus = WatcherStatusCode.Good;
                else
                    WatcherStatus = WatcherStatusCode.Error;
            }
        } // WatcherStatusIsGood

        #endregion // 状態定義

        #region コンストラクタ

        /// <summary>
        /// 新規データ用コンストラクタ（監視対象単位）　※OwnerID、OwnerCDにnullを指定した場合は、環境ファイル情報が参照される
        /// </summary>
        /// <param name="inMonitorRecType">データ種別</param>
        /// <param name="inWatcherType">Watcher種別</param>
        /// <param name="inItemCount">項目数</param>
        /// <param name="inOwnerID">集計対象グループID（またはユニットコード）</param>
        /// <param name="inOwnerCD">監視対象コード</param>
        /// <param name="inNodeID">ノードID　※Nodeで登録されない場合はnull</param>
        /// <param name="inOccurredTime">記録発生日時</param>
        public MNTBase_WithStatus(MonitorRecTypeCode inMonitorRecType, WatcherTypeCode inWatcherType, int inItemCount, string inOwnerID, string inOwnerCD, string inNodeID, UTCDateTime inOccurredTime)
            : base(inMonitorRecType, inWatcherType, inItemCount, inOwnerID, inOwnerCD, inNodeID, inOccurredTime)
        {

            // New records start as Unknown until a watcher decides their status.
            this.WatcherStatus = WatcherStatusCode.Unknown;
        } // MNTBase_withStatus

        /// <summary>
        /// Bridgeレコードからのコンストラクタ
        /// </summary>
        /// <param name="inBSTRX">一行分のレコードデータ</param>
        internal MNTBase_WithStatus(BSTRX inBSTRX)
            : base(inBSTRX)
        {

            // Starts as Unknown here. MNTCPUBusy then overwrites it from the row when a status
            // column exists.
            this.WatcherStatus = WatcherStatusCode.Unknown;
        } // MNTBase_withStatus

        #endregion // コンストラクタ

    } // MNTBase_WithStatus

    /// <summary>
    /// CPU使用率レコード
    /// </summary>
    public class MNTCPUBusy : MNTBase_WithStatus
    {

        /// <summary>
        /// CPU名を返す/預かる
        /// </summary>
        private string m_CPUName;

        /// <summary>
        /// 合計CPU負荷率（0.0～100.0(%)※監視ミリ秒で割る前）を返す/預かる
        /// </summary>
        private double m_BusyPercent_Total;

        /// <summary>
        /// Minimum CPU負荷率を返す/預かる
        /// </summary>
        private float m_BusyPercent_Min;

        /// <summary>
        /// maximum CPU負荷率を返す/預かる
        /// </summary>
        private float m_BusyPercent_Max;

        /// <summary>
        /// 監視ミリ秒(msec)を返す/預かる
        /// </summary>
        private double m_WatchMilliSeconds;

        /// <summary>
        /// 監視開始日時を返す/預かる
        /// </summary>
        public override UTCDateTime WatchStartTime { get; protected set; }

        /// <summary>
        /// CPU名を返す
        /// </summary>
        public string CPUName
        {
            get
            {
                return m_CPUName;
            }
        }

        /// <summary>
        /// 合計CPU負荷率（0.0～100.0(%)※監視ミリ秒で割る前）を返す
        /// </summary>
        public double BusyPercent_Total
        {
            get
            {
                return m_BusyPercent_Total;
            }
        }

        /// <summary>
        /// 平均CPU負荷率（0.0～100.0(%)）を返す
        /// </summary>
        public float BusyPercent_Average
        {
            get
            {
                // A zero-length watch period would divide by zero, so it reports 0 instead of NaN.
                if (m_WatchMilliSeconds == 0.0)
                    return 0.0f;
                // The total is percent multiplied by milliseconds, so dividing by the summed
                // milliseconds gives a time-weighted average. For example, 30% over 1000 ms stores
                // 30000; appending 60% over 500 ms adds 30000, so the average is 60000 / 1500 =
                // 40%.
                return (float)(m_BusyPercent_Total / m_WatchMilliSeconds);
            }
        }

        /// <summary>
        /// Minimum CPU負荷率（0.0～100.0(%)）を返す
        /// </summary>
        public float BusyPercent_Min
        {
            get
            {
                return m_BusyPercent_Min;
            }
        }

        /// <summary>
        /// maximum CPU負荷率（0.0～100.0(%)）を返す
        /// </summary>
        public float BusyPercent_Max
        {
            get
            {
                return m_BusyPercent_Max;
            } 
        }

        /// <summary>
        /// 監視ミリ秒(msec)を返す
        /// </summary>
        public double WatchMilliSeconds
        {
            get
            {
                return m_WatchMilliSeconds;
            }
        }

        /// <summary>
        /// 記録集約メソッド：当クラスの別のインスタンスを内部バッファに集約
        /// </summary>
        /// <param name="inMNTBase">集約する記録レコードのインスタンス（自クラスのインスタンスであることが条件）</param>
        public override void AppendMonitor(MNTBase inMNTBase)
        {

            // Only MNTCPUBusy records can be merged here. Any other MNTBase throws
            // InvalidCastException at this cast.
            MNTCPUBusy CPUBusyMNT = (MNTCPUBusy)inMNTBase;

            // OccurredTime moves to the record just appended, while WatchStartTime keeps the first
            // record's start. Records must therefore be appended in time order, or the period
            // shown will not match the summed milliseconds.
            OccurredTime = CPUBusyMNT.OccurredTime;

            // Milliseconds and totals must both be summed so the ratio stays a weighted average.
            // Adding the other record's average percent here instead of its total would skew the
            // result.
            m_WatchMilliSeconds += CPUBusyMNT.WatchMilliSeconds;
            m_BusyPercent_Total += CPUBusyMNT.BusyPercent_Total;
            // Min and max widen only. A record with equal values changes nothing, so appending the
            // same record twice alters the total and milliseconds but not the extremes.
            if (m_BusyPercent_Min > CPUBusyMNT.BusyPercent_Min)
                m_BusyPercent_Min = CPUBusyMNT.BusyPercent_Min;
            if (m_BusyPercent_Max < CPUBusyMNT.BusyPercent_Max)
                m_BusyPercent_Max = CPUBusyMNT.BusyPercent_Max;
        } // AppendMoniter

        #region コンストラクタ

        /// <summary>
        /// 監視対象ノード用新規データ用コンストラクタ
        /// </summary>
        /// <param name="inWatcherType">Watcher種別</param>
        /// <param name="inWatchStartTime">監視開始日時</param>
        /// <param name="inCPUName">CPU名</param>
        /// <param name="inBusyPercent">CPU負荷率（繰り返しの平均ではなく、1回の比率）</param>
        /// <param name="inOccurredTime">記録発生日時</param>
        public MNTCPUBusy(WatcherTypeCode inWatcherType, UTCDateTime inWatchStartTime, string inCPUName, float inBusyPercent, UTCDateTime inOccurredTime)
            :
            base(MonitorRecTypeCode.CPUBusy, inWatcherType, NewestVersionBaseItemCount + 7, null, null, null, inOccurredTime)
        {

            // The weight is the real gap between watch start and occurrence. If both times are
            // equal, the weight is zero, so the total is zero and BusyPercent_Average returns 0
            // rather than the measured percent.
            TimeSpan Span = inOccurredTime.DateTime - inWatchStartTime.DateTime;
            m_WatchMilliSeconds = Span.TotalMilliseconds;

            WatchStartTime = inWatchStartTime;

            m_CPUName = inCPUName;
            // A single sample is stored as percent times its duration, so it merges with others in
            // AppendMonitor. For example, 50% over 2000 ms stores 100000.
            m_BusyPercent_Total = inBusyPercent * m_WatchMilliSeconds;
            m_BusyPercent_Min = inBusyPercent;
            m_BusyPercent_Max = inBusyPercent;
        } // MNTCPUBusy

        /// <summary>
        /// 監視対象単位新規データ用コンストラクタ　※OwnerID、OwnerCDにnullを指定した場合は、環境ファイル情報が参照される
        /// </summary>
        /// <param name="inWatcherType">Watcher種別</param>
        /// <param name="inOwnerID">集計対象グループID（またはユニットコード）</param>
        /// <param name="inOwnerCD">監視対象コード</param>
        /// <param name="inNodeID">ノードID　※Nodeで登録されない場合はnull</param>
        /// <param name="inCPUName">CPU名</param>
        /// <param name="inBusyPercent">CPU負荷率（繰り返しの平均ではなく、1回の比率）</param>
        /// <param name="inOccurredTime">記録発生日時</param>
        public MNTCPUBusy(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inNodeID, string inCPUName, float inBusyPercent, UTCDateTime inOccurredTime)
            :
            base(MonitorRecTypeCode.CPUBusy, inWatcherType, NewestVersionBaseItemCount + 7, inOwnerID, inOwnerCD, inNodeID, inOccurredTime)
        {

            // With no start time given, the sample is weighted as one millisecond, so the total
            // equals the percent itself. For example, 50% gives a total of 50 and an average of
            // 50.
            m_WatchMilliSeconds = 1.0;

            // The start is set one millisecond before occurrence so that the span agrees with the
            // one-millisecond weight above.
            WatchStartTime = new UTCDateTime(inOccurredTime.DateTime.AddMilliseconds(-1.0));

            m_CPUName = inCPUName;
            m_BusyPercent_Total = inBusyPercent * m_WatchMilliSeconds;
            m_BusyPercent_Min = inBusyPercent;
            m_BusyPercent_Max = inBusyPercent;
        } // MNTCPUBusy

        /// <summary>
        /// 記録レコードからのコンストラクタ
        /// </summary>
        /// <param name="inBSTRX">一行分のレコードデータ</param>
        public MNTCPUBusy(BSTRX inBSTRX)
            :
            base(inBSTRX)
        {

            // The column layout after the base items is: start time, CPU name, total, min, max,
            // milliseconds, status. SetItem writes the same positions, so both must change
            // together.
            WatchStartTime = new UTCDateTime(inBSTRX[BaseItemCount]);
            m_CPUName = inBSTRX[BaseItemCount + 1];
            // double.Parse and float.Parse here use the current culture, as do the ToString calls
            // in SetItem. Rows must be read under the same decimal separator they were written
            // with, or parsing fails or misreads.
            m_BusyPercent_Total = double.Parse(inBSTRX[BaseItemCount + 2]);

            // A row shorter than BaseItemCount + 6 uses the version 1 layout, which holds only one
            // percent value and no min, max or duration columns.
            if (inBSTRX.Items.Length < (BaseItemCount + 6))
            {
                //バージョン1互換データ処理
                m_BusyPercent_Min = (float)m_BusyPercent_Total;
                m_BusyPercent_Max = (float)m_BusyPercent_Total;

                // The duration is rebuilt from the row's own timestamps, because version 1 did not
                // store it.
                TimeSpan Span = OccurredTime.DateTime - WatchStartTime.DateTime;
                m_WatchMilliSeconds = Span.TotalMilliseconds;
                // The duration is clamped to at least one millisecond so the stored percent is
                // never zeroed and the average never divides by zero.
                if (m_WatchMilliSeconds < 1.0)
                    m_WatchMilliSeconds = 1.0;

                // The version 1 value is a plain percent, so it is converted to the weighted total
                // used everywhere else. For example, 25 over 2000 ms becomes 50000, and the
                // average reads back as 25.
                m_BusyPercent_Total *= m_WatchMilliSeconds;
            } // バージョン1
            else
            {
                //バージョン2以上

                m_BusyPercent_Min = float.Parse(inBSTRX[BaseItemCount + 3]);
                m_BusyPercent_Max = float.Parse(inBSTRX[BaseItemCount + 4]);
                m_WatchMilliSeconds = double.Parse(inBSTRX[BaseItemCount + 5]);
            } // バージョン2以上

            // The status column is optional. Rows without it load as Unknown rather than failing.
            if (inBSTRX.Items.Length < (BaseItemCount + 7))
                WatcherStatus = WatcherStatusCode.Unknown;
            else
                WatcherStatus = (WatcherStatusCode)Int32.Parse(inBSTRX[BaseItemCount + 6]);
        } // MNTCPUBusy


        #endregion // コンストラクタ

        /// <summary>
        /// データ書き出し用Stringにインスタンスの各値を設定
        /// </summary>
        public override void SetItem()
        {

            BSTRX[BaseItemCount] = WatchStartTime.SaveDateTimeWithMillisec;
            BSTRX[BaseItemCount + 1] = m_CPUName;
            // The weighted total is written, not the average. A reader must divide by the
            // milliseconds column to get a percent.
            BSTRX[BaseItemCount + 2] = m_BusyPercent_Total.ToString();

            // A row read in the version 1 layout is upgraded on write. Each Add appends at the
            // end, so the values land at BaseItemCount + 3, + 4 and + 5 only when the row holds
            // exactly BaseItemCount + 3 items at this point. The order of these three Adds must
            // match the read order in the constructor.
            if (BSTRX.Items.Length < (BaseItemCount + 6))
            {
                //バージョン1互換データ処理
                BSTRX.ItemList.Add(m_BusyPercent_Min.ToString());
                BSTRX.ItemList.Add(m_BusyPercent_Max.ToString());
                BSTRX.ItemList.Add(m_WatchMilliSeconds.ToString());
            }
            else
            {
                //バージョン2以上
                BSTRX[BaseItemCount + 3] = m_BusyPercent_Min.ToString();
                BSTRX[BaseItemCount + 4] = m_BusyPercent_Max.ToString();
                BSTRX[BaseItemCount + 5] = m_WatchMilliSeconds.ToString();
            } // バージョン2以上

            // The status is appended only after the three columns above, so it ends up at
            // BaseItemCount + 6, where the reading constructor expects it.
            if (BSTRX.Items.Length < (BaseItemCount + 7))
                BSTRX.ItemList.Add(((int)WatcherStatus).ToString());
            else
                BSTRX[BaseItemCount + 6] = ((int)WatcherStatus).ToString();
        } // SetItem

        #region ローカライズ用

        /// <summary>
        /// データ開通用Status用のローカライズファイル定義キーの第一階層を返す。
        /// 継承先でOverrideして使用する
        /// </summary>
        public override string MessageCD_A
        {
            // These four keys are fixed for the CPU record and must match the entries in the
            // localization file.
            get { return "0070-010-A"; }
        } // MessageCD_A

        /// <summary>
        /// データ開通用Status用のローカライズファイル定義キーの第二階層を返す。
        /// </summary>
        public override string MessageCD_B
        {
            get { return "0070-010-B"; }
        }// MessageCD_B

        /// <summary>
        /// データ開通用Status用のローカライズファイル定義キーの第三階層を返す。
        /// </summary>
        public override string MessageCD_C
        {
            get { return "0070-010-C"; }
        }// MessageCD_C

        /// <summary>
        /// データ開通用Status用のローカライズファイル定義キーの第四階層を返す。
        /// </summary>
        public override string MessageCD_D
        {
            get { return "0070-010-D"; }
        }// MessageCD_D

        /// <summary>
        /// データ開通用Status用置換文字列取得
        /// </summary>
        /// <returns>データ開通用Status用置換文字列一覧</returns>
        public override AlterString[] GetAlterStrings()
        {

            // The placeholder shows the time-weighted average with one decimal place. For example,
            // 40 gives "40.0" and 0 gives "0.0".
            return new AlterString[] { new AlterString("%CPUName%", m_CPUName),
                                        new AlterString("%CPUBusyPercent%", BusyPercent_Average.ToString("##0.0")) };
        } // GetAlterStrings()

        /// <summary>
        /// データベース登録前の独自のデータクリーンナップ
        /// </summary>
        public override void CleanupData()
        {

            // The base cleanup runs first, then the CPU name is cleaned, because the name is a
            // field only this class knows about.
            base.CleanupData();

            // The CPU name is cleaned before database registration, and GetAlterStrings reuses the
            // cleaned value afterwards.
            m_CPUName = ConvertMethod.CleanupString(m_CPUName);
        } // CleanupData


        #endregion // ローカライズ用

    } // MNTCPUBusy

    /// <summary>
    /// 任意の集計情報クラス - その１
    /// </summary>
    public class MNTCustom0 : MNTCustomBase
    {

        #region コンストラクタ

        /// <summary>
        /// 引数付きコンストラクタ（監視対象ノード単位）
        /// </summary>
        /// <param name="inWatcherType">Watcher種別</param>
        /// <param name="inOccurredTime">記録発生日時</param>
        /// <param name="inWatchStartTime">監視開始日時</param>
        /// <param name="inCustomOrderName">任意の集計項目名称　※省略可</param>
        /// <param name="inCustomKeyString">任意の集計項目詳細</param>
        /// <param name="inCustomValueString">任意の集計値</param>
        /// <param name="inCustomKey1">任意の集計用データキー１　※階層として利用される場合がある</param>
        /// <param name="inCustomKey2">任意の集計用データキー２　※階層として利用される場合がある</param>
        /// <param name="inCustomKey3">任意の集計用データキー３　※階層として利用される場合がある</param>
        /// <param name="inCustomKey4">任意の集計用データキー４　※階層として利用される場合がある</param>
        /// <param name="inCustomKey5">任意の集計用データキー５　※階層として利用される場合がある</param>
        /// <param name="inCustomStatus">任意の集計用ステータスコード</param>
        /// <param name="inCustomWatchCD">任意の集計監視番号</param>
        /// <param name="inCustomValue_Total">任意の集計合計値　※別の記録レコードの平均値用</param>
        /// <param name="inCustomValue_Minimum">任意の集計Min値　※別の記録レコードの平均値用</param>
        /// <param name="inCustomValue_Maximum">任意の集計Max値　※別の記録レコードの平均値用　</param>
        public MNTCustom0(WatcherTypeCode inWatcherType, UTCDateTime inOccurredTime, UTCDateTime inWatchStartTime, string inCustomOrderName, string inCustomKeyString, string inCustomValueString, string inCustomKey1, string inCustomKey2, string inCustomKey3, string inCustomKey4, string inCustomKey5, CustomStatusCode inCustomStatus, string inCustomWatchCD, double inCustomValue_Total, float inCustomValue_Minimum, float inCustomValue_Maximum)
            : base(MonitorRecTypeCode.Custom0, inWatcherType, null, null, null, 15, inOccurredTime, inWatchStartTime, inCustomOrderName, inCustomKeyString, inCustomValueString, inCustomKey1, inCustomKey2, inCustomKey3, inCustomKey4, inCustomKey5, inCustomStatus, inCustomWatchCD, inCustomValue_Total, inCustomValue_Minimum, inCustomValue_Maximum)
        { }

        /// <summary>
        /// 引数付きコンストラクタ（監視対象単位）※OwnerID、OwnerCDにnullを指定した場合は、環境ファイル情報が参照される
        /// </summary>
        /// <param name="inWatcherType">Watcher種別</param>
        /// <param name="inOwnerID">集計対象グループID（またはユニットコード）</param>
        /// <param name="inOwnerCD">監視対象コード</param>
        /// <param name="inNodeID">ノードID　※Nodeで登録されない場合はnull</param>
        /// <param name="inOccurredTime">記録発生日時</param>
        /// <param name="inWatchStartTime">監視開始日時</param>
        /// <param name="inCustomOrderName">任意の集計項目名称　※省略可</param>
        /// <param name="inCustomKeyString">任意の集計項目詳細</param>
        /// <param name="inCustomValueString">任意の集計値</param>
        /// <param name="inCustomKey1">任意の集計用データキー１　※階層として利用される場合がある</param>
        /// <param name="inCustomKey2">任意の集計用データキー２　※階層として利用される場合がある</param>
        /// <param name="inCustomKey3">任意の集計用データキー３　※階層として利用される場合がある</param>
        /// <param name="inCustomKey4">任意の集計用データキー４　※階層として利用される場合がある</param>
        /// <param name="inCustomKey5">任意の集計用データキー５　※階層として利用される場合がある</param>
        /// <param name="inCustomStatus">任意の集計用ステータスコード</param>
        /// <param name="inCustomWatchCD">任意の集計監視番号</param>
        /// <param name="inCustomValue_Total">任意の集計合計値　※別の記録レコードの平均値用</param>
        /// <param name="inCustomValue_Minimum">任意の集計Min値　※別の記録レコードの平均値用</param>
        /// <param name="inCustomValue_Maximum">任意の集計Max値　※別の記録レコードの平均値用　</param>
        public MNTCustom0(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inNodeID, UTCDateTime inOccurredTime, UTCDateTime inWatchStartTime, string inCustomOrderName, string inCustomKeyString, string inCustomValueString, string inCustomKey1, string inCustomKey2, string inCustomKey3, string inCustomKey4, string inCustomKey5, CustomStatusCode inCustomStatus, string inCustomWatchCD, double inCustomValue_Total, float inCustomValue_Minimum, float inCustomValue_Maximum)
            : base(MonitorRecTypeCode.Custom0, inWatcherType, inOwnerID, inOwnerCD, inNodeID, 15, inOccurredTime, inWatchStartTime, inCustomOrderName, inCustomKeyString, inCustomValueString, inCustomKey1, inCustomKey2, inCustomKey3, inCustomKey4, inCustomKey5, inCustomStatus, inCustomWatchCD, inCustomValue_Total, inCustomValue_Minimum, inCustomValue_Maximum)
        { }

        /// <summary>
        /// 引数付きコンストラクタ（監視対象ノード単位）
        /// </summary>
        /// <param name="inWatcherType">Watcher種別</param>
        /// <param name="inOccurredTime">記録発生日時</param>
        /// <param name="inWatchStartTime">監視開始日時</param>
        /// <param name="inCustomOrderName">任意の集計項目名称　※省略可</param>
        /// <param name="inCustomKeyString">任意の集計項目詳細</param>
        /// <param name="inCustomValueString">任意の集計値</param>
        /// <param name="inCustomKey1">任意の集計用データキー１　※階層として利用される場合がある</param>
        /// <param name="inCustomKey2">任意の集計用データキー２　※階層として利用される場合がある</param>
        /// <param name="inCustomKey3">任意の集計用データキー３　※階層として利用される場合がある</param>
        /// <param name="inCustomKey4">任意の集計用データキー４　※階層として利用される場合がある</param>
        /// <param name="inCustomKey5">任意の集計用データキー５　※階層として利用される場合がある</param>
        /// <param name="inCustomStatus">任意の集計用ステータスコード</param>
        /// <param name="inCustomWatchCD">任意の集計監視番号</param>
        /// <param name="inCustomValue_Average">任意の集計平均値</param>
        /// <param name="inCustomValue_Minimum">任意の集計Min値　※別の記録レコードの平均値用</param>
        /// <param name="inCustomValue_Maximum">任意の集計Max値　※別の記録レコードの平均値用　</param>
        public MNTCustom0(WatcherTypeCode inWatcherType, UTCDateTime inOccurredTime, UTCDateTime inWatchStartTime, string inCustomOrderName, string inCustomKeyString, string inCustomValueString, string inCustomKey1, string inCustomKey2, string inCustomKey3, string inCustomKey4, string inCustomKey5, CustomStatusCode inCustomStatus, string inCustomWatchCD, float inCustomValue_Average, float inCustomValue_Minimum, float inCustomValue_Maximum)
            : base(MonitorRecTypeCode.Custom0, inWatcherType, null, null, null, 15, inOccurredTime, inWatchStartTime, inCustomOrderName, inCustomKeyString, inCustomValueString, inCustomKey1, inCustomKey2, inCustomKey3, inCustomKey4, inCustomKey5, inCustomStatus, inCustomWatchCD, inCustomValue_Average, inCustomValue_Minimum, inCustomValue_Maximum)
        { }

        /// <summary>
        /// 引数付きコンストラクタ（監視対象単位）※OwnerID、OwnerCDにnullを指定した場合は、環境ファイル情報が参照される
        /// </summary>
        /// <param name="inWatcherType">Watcher種別</param>
        /// <param name="inOwnerID">集計対象グループID（またはユニットコード）</param>
        /// <param name="inOwnerCD">監視対象コード</param>
        /// <param name="inNodeID">ノードID　※Nodeで登録されない場合はnull</param>
        /// <param name="inOccurredTime">記録発生日時</param>
        /// <param name="inWatchStartTime">監視開始日時</param>
        /// <param name="inCustomOrderName">任意の集計項目名称　※省略可</param>
        /// <param name="inCustomKeyString">任意の集計項目詳細</param>
        /// <param name="inCustomValueString">任意の集計値</param>
        /// <param name="inCustomKey1">任意の集計用データキー１　※階層として利用される場合がある</param>
        /// <param name="inCustomKey2">任意の集計用データキー２　※階層として利用される場合がある</param>
        /// <param name="inCustomKey3">任意の集計用データキー３　※階層として利用される場合がある</param>
        /// <param name="inCustomKey4">任意の集計用データキー４　※階層として利用される場合がある</param>
        /// <param name="inCustomKey5">任意の集計用データキー５　※階層として利用される場合がある</param>
        /// <param name="inCustomStatus">任意の集計用ステータスコード</param>
        /// <param name="inCustomWatchCD">任意の集計監視番号</param>
        /// <param name="inCustomValue_Average">任意の集計平均値　※別の記録レコードの平均値用</param>
        /// <param name="inCustomValue_Minimum">任意の集計Min値　※別の記録レコードの平均値用</param>
        /// <param name="inCustomValue_Maximum">任意の集計Max値　※別の記録レコードの平均値用　</param>
        public MNTCustom0(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inNodeID, UTCDateTime inOccurredTime, UTCDateTime inWatchStartTime, string inCustomOrderName, string inCustomKeyString, string inCustomValueString, string inCustomKey1, string inCustomKey2, string inCustomKey3, string inCustomKey4, string inCustomKey5, CustomStatusCode inCustomStatus, string inCustomWatchCD, float inCustomValue_Average, float inCustomValue_Minimum, float inCustomValue_Maximum)
            : base(MonitorRecTypeCode.Custom0, inWatcherType, inOwnerID, inOwnerCD, inNodeID, 15, inOccurredTime, inWatchStartTime, inCustomOrderName, inCustomKeyString, inCustomValueString, inCustomKey1, inCustomKey2, inCustomKey3, inCustomKey4, inCustomKey5, inCustomStatus, inCustomWatchCD, inCustomValue_Average, inCustomValue_Minimum, inCustomValue_Maximum)
        { }

        /// <summary>
        /// BridgeレコードからのCustomBaseレコードデータ作成コンストラクタ
        /// </summary>
        /// <param name="inBSTRX">一行分のレコードデータ</param>
        public MNTCustom0(BSTRX inBSTRX)
            : base(inBSTRX)
        { }

        #endregion コンストラクタ

    } // MNTCustom0

    /// <summary>
    /// 任意の集計情報クラス - その２
    /// </summary>
    public class MNTCustom1 : MNTCustomBase
    {

        /// <summary>
        /// グラフ種別の列挙型
        /// </summary>
        public enum GraphTypeCode
        {
            /// <summary>
            /// 通常グラフ
            /// </summary>
            Plain = 100,

            /// <summary>
            /// レートグラフ
            /// </summary>
            Rate = 200
        } // GraphTypeCode

        #region プロパティ定義

        /// <summary>
        /// 任意の集計グラフ種別を返す/預かる
        /// </summary>
        public GraphTypeCode GraphType { get; set; }

        #endregion // プロパティ定義

        #region コンストラクタ

        /// <summary>
        /// 引数付きコンストラクタ（監視対象ノード単位）
        /// </summary>
        /// <param name="inWatcherType">Watcher種別</param>
        /// <param name="inOccurredTime">記録発生日時</param>
        /// <param name="inWatchStartTime">監視開始日時</param>
        /// <param name="inCustomOrderName">任意の集計項目名称　※省略可</param>
        /// <param name="inCustomKeyString">任意の集計項目詳細</param>
        /// <param name="inCustomValueString">任意の集計値</param>
        /// <param name="inCustomKey1">任意の集計用データキー１　※階層として利用される場合がある</param>
        /// <param name="inCustomKey2">任意の集計用データキー２　※階層として利用される場合がある</param>
        /// <param name="inCustomKey3">任意の集計用データキー３　※階層として利用される場合がある</param>
        /// <param name="inCustomKey4">任意の集計用データキー４　※階層として利用される場合がある</param>
        /// <param name="inCustomKey5">任意の集計用データキー５　※階層として利用される場合がある</param>
        /// <param name="inCustomStatus">任意の集計用ステータスコード</param>
        /// <param name="inCustomWatchCD">任意の集計監視番号</param>
        /// <param name="inCustomValue_Total">任意の集計合計値　※別の記録レコードの平均値用</param>
        /// <param name="inCustomValue_Minimum">任意の集計Min値　※別の記録レコードの平均値用</param>
        /// <param name="inCustomValue_Maximum">任意の集計Max値　※別の記録レコードの平均値用　</param>
        /// <param name="inGraphType">任意のグラフ種別</param>
        public MNTCustom1(WatcherTypeCode inWatcherType, UTCDateTime inOccurredTime, UTCDateTime inWatchStartTime, string inCustomOrderName, string inCustomKeyString, string inCustomValueString, string inCustomKey1, string inCustomKey2, string inCustomKey3, string inCustomKey4, string inCustomKey5, CustomStatusCode inCustomStatus, string inCustomWatchCD, double inCustomValue_Total, float inCustomValue_Minimum, float inCustomValue_Maximum, GraphTypeCode inGraphType)
            : base(MonitorRecTypeCode.Custom1, inWatcherType, null, null, null, 16, inOccurredTime, inWatchStartTime, inCustomOrderName, inCustomKeyString, inCustomValueString, inCustomKey1, inCustomKey2, inCustomKey3, inCustomKey4, inCustomKey5, inCustomStatus, inCustomWatchCD, inCustomValue_Total, inCustomValue_Minimum, inCustomValue_Maximum)
        {

            // The item count of 16 here, against 15 in MNTCustom0, reserves the extra column for
            // the graph type.
            this.GraphType = inGraphType;
        }

        /// <summary>
        /// 引数付きコンストラクタ（監視対象単位）※OwnerID、OwnerCDにnullを指定した場合は、環境ファイル情報が参照される
        /// </summary>
        /// <param name="inWatcherType">Watcher種別</param>
        /// <param name="inOwnerID">集計対象グループID（またはユニットコード）</param>
        /// <param name="inOwnerCD">監視対象コード</param>
        /// <param name="inNodeID">ノードID　※Nodeで登録されない場合はnull</param>
        /// <param name="inOccurredTime">記録発生日時</param>
        /// <param name="inWatchStartTime">監視開始日時</param>
        /// <param name="inCustomOrderName">任意の集計項目名称　※省略可</param>
        /// <param name="inCustomKeyString">任意の集計項目詳細</param>
        /// <param name="inCustomValueString">任意の集計値</param>
        /// <param name="inCustomKey1">任意の集計用データキー１　※階層として利用される場合がある</param>
        /// <param name="inCustomKey2">任意の集計用データキー２　※階層として利用される場合がある</param>
        /// <param name="inCustomKey3">任意の集計用データキー３　※階層として利用される場合がある</param>
        /// <param name="inCustomKey4">任意の集計用データキー４　※階層として利用される場合がある</param>
        /// <param name="inCustomKey5">任意の集計用データキー５　※階層として利用される場合がある</param>
        /// <param name="inCustomStatus">任意の集計用ステータスコード</param>
        /// <param name="inCustomWatchCD">任意の集計監視番号</param>
        /// <param name="inCustomValue_Total">任意の集計合計値　※別の記録レコードの平均値用</param>
        /// <param name="inCustomValue_Minimum">任意の集計Min値　※別の記録レコードの平均値用</param>
        /// <param name="inCustomValue_Maximum">任意の集計Max値　※別の記録レコードの平均値用　</param>
        /// <param name="inGraphType">任意のグラフ種別</param>
        public MNTCustom1(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inNodeID, UTCDateTime inOccurredTime, UTCDateTime inWatchStartTime, string inCustomOrderName, string inCustomKeyString, string inCustomValueString, string inCustomKey1, string inCustomKey2, string inCustomKey3, string inCustomKey4, string inCustomKey5, CustomStatusCode inCustomStatus, string inCustomWatchCD, double inCustomValue_Total, float inCustomValue_Minimum, float inCustomValue_Maximum, GraphTypeCode inGraphType)
            : base(MonitorRecTypeCode.Custom1, inWatcherType, inOwnerID, inOwnerCD, inNodeID, 16, inOccurredTime, inWatchStartTime, inCustomOrderName, inCustomKeyString, inCustomValueString, inCustomKey1, inCustomKey2, inCustomKey3, inCustomKey4, inCustomKey5, inCustomStatus, inCustomWatchCD, inCustomValue_Total, inCustomValue_Minimum, inCustomValue_Maximum)
        {

            // A double total argument selects this overload, while a float average selects the
            // later ones. The argument type alone decides how the base treats the value.
            this.GraphType = inGraphType;
        }

        /// <summary>
        /// 引数付きコンストラクタ（監視対象ノード単位）
        /// </summary>
        /// <param name="inWatcherType">Watcher種別</param>
        /// <param name="inOccurredTime">記録発生日時</param>
        /// <param name="inWatchStartTime">監視開始日時</param>
        /// <param name="inCustomOrderName">任意の集計項目名称　※省略可</param>
        /// <param name="inCustomKeyString">任意の集計項目詳細</param>
        /// <param name="inCustomValueString">任意の集計値</param>
        /// <param name="inCustomKey1">任意の集計用データキー１　※階層として利用される場合がある</param>
        /// <param name="inCustomKey2">任意の集計用データキー２　※階層として利用される場合がある</param>
        /// <param name="inCustomKey3">任意の集計用データキー３　※階層として利用される場合がある</param>
        /// <param name="inCustomKey4">任意の集計用データキー４　※階層として利用される場合がある</param>
        /// <param name="inCustomKey5">任意の集計用データキー５　※階層として利用される場合がある</param>
        /// <param name="inCustomStatus">任意の集計用ステータスコード</param>
        /// <param name="inCustomWatchCD">任意の集計監視番号</param>
        /// <param name="inCustomValue_Average">任意の集計平均値</param>
        /// <param name="inCustomValue_Minimum">任意の集計Min値　※別の記録レコードの平均値用</param>
        /// <param name="inCustomValue_Maximum">任意の集計Max値　※別の記録レコードの平均値用　</param>
        /// <param name="inGraphType">任意のグラフ種別</param>
        public MNTCustom1(WatcherTypeCode inWatcherType, UTCDateTime inOccurredTime, UTCDateTime inWatchStartTime, string inCustomOrderName, string inCustomKeyString, string inCustomValueString, string inCustomKey1, string inCustomKey2, string inCustomKey3, string inCustomKey4, string inCustomKey5, CustomStatusCode inCustomStatus, string inCustomWatchCD, float inCustomValue_Average, float inCustomValue_Minimum, float inCustomValue_Maximum, GraphTypeCode inGraphType)
            : base(MonitorRecTypeCode.Custom1, inWatcherType, null, null, null, 16, inOccurredTime, inWatchStartTime, inCustomOrderName, inCustomKeyString, inCustomValueString, inCustomKey1, inCustomKey2, inCustomKey3, inCustomKey4, inCustomKey5, inCustomStatus, inCustomWatchCD, inCustomValue_Average, inCustomValue_Minimum, inCustomValue_Maximum)
        {

            this.GraphType = inGraphType;
        }

        /// <summary>
        /// 引数付きコンストラクタ（監視対象単位）※OwnerID、OwnerCDにnullを指定した場合は、環境ファイル情報が参照される
        /// </summary>
        /// <param name="inWatcherType">Watcher種別</param>
        /// <param name="inOwnerID">集計対象グループID（またはユニットコード）</param>
        /// <param name="inOwnerCD">監視対象コード</param>
        /// <param name="inNodeID">ノードID　※Nodeで登録されない場合はnull</param>
        /// <param name="inOccurredTime">記録発生日時</param>
        /// <param name="inWatchStartTime">監視開始日時</param>
        /// <param name="inCustomOrderName">任意の集計項目名称　※省略可</param>
        /// <param name="inCustomKeyString">任意の集計項目詳細</param>
        /// <param name="inCustomValueString">任意の集計値</param>
        /// <param name="inCustomKey1">任意の集計用データキー１　※階層として利用される場合がある</param>
        /// <param name="inCustomKey2">任意の集計用データキー２　※階層として利用される場合がある</param>
        /// <param name="inCustomKey3">任意の集計用データキー３　※階層として利用される場合がある</param>
        /// <param name="inCustomKey4">任意の集計用データキー４　※階層として利用される場合がある</param>
        /// <param name="inCustomKey5">任意の集計用データキー５　※階層として利用される場合がある</param>
        /// <param name="inCustomStatus">任意の集計用ステータスコード</param>
        /// <param name="inCustomWatchCD">任意の集計監視番号</param>
        /// <param name="inCustomValue_Average">任意の集計平均値　※別の記録レコードの平均値用</param>
        /// <param name="inCustomValue_Minimum">任意の集計Min値　※別の記録レコードの平均値用</param>
        /// <param name="inCustomValue_Maximum">任意の集計Max値　※別の記録レコードの平均値用　</param>
        /// <param name="inGraphType">任意のグラフ種別</param>
        public MNTCustom1(WatcherTypeCode inWatcherType, string inOwnerID, string inOwnerCD, string inNodeID, UTCDateTime inOccurredTime, UTCDateTime inWatchStartTime, string inCustomOrderName, string inCustomKeyString, string inCustomValueString, string inCustomKey1, string inCustomKey2, string inCustomKey3, string inCustomKey4, string inCustomKey5, CustomStatusCode inCustomStatus, string inCustomWatchCD, float inCustomValue_Average, float inCustomValue_Minimum, float inCustomValue_Maximum, GraphTypeCode inGraphType)
            : base(MonitorRecTypeCode.Custom1, inWatcherType, inOwnerID, inOwnerCD, inNodeID, 16, inOccurredTime, inWatchStartTime, inCustomOrderName, inCustomKeyString, inCustomValueString, inCustomKey1, inCustomKey2, inCustomKey3, inCustomKey4, inCustomKey5, inCustomStatus, inCustomWatchCD, inCustomValue_Average, inCustomValue_Minimum, inCustomValue_Maximum)
        {

            this.GraphType = inGraphType;
        }

        /// <summary>
        /// BridgeレコードからのCustomBaseレコードデータ作成コンストラクタ
        /// </summary>
        /// <param name="inBSTRX">一行分のレコードデータ</param>
        public MNTCustom1(BSTRX inBSTRX)
            : base(inBSTRX)
        {

            // The graph type is read from the row the base constructor kept, at the column after
            // the fifteen custom items. The parsed int is cast without any range check, so a value
            // other than 100 or 200 is kept as it is.
            GraphType = (GraphTypeCode)Int32.Parse(BSTRX[BaseItemCount + 15]);
        }

        #endregion コンストラクタ

        /// <summary>
        /// データ書き出し用Stringにインスタンスの各値を設定
        /// </summary>
        public override void SetItem()
        {
            // The base values are written first, so the row already has its custom columns before
            // the graph type is placed at BaseItemCount + 15.
            base.SetItem();

            // The value is written as the enum's integer, 100 or 200, which is the form the
            // reading constructor parses back.
            BSTRX[BaseItemCount + 15] = ((int)GraphType).ToString();
        } // SetItem

    } // MNTCustom1
}

/*
 * Keeps the result of one custom watch as an abstract status record: an order name, key and value
 * strings, five keys, a status code, and a numeric value held as a running total with its minimum
 * and maximum over the watched span. Records are created from fresh values or restored from a
 * BSTRX item array. SetItem writes the same fields back at the same offsets after BaseItemCount,
 * so both layouts must change together. AppendMonitor folds another record into this one. Before
 * SaveUCSMonitorFile passes to the base, records marked as PerformanceMonitor in CustomKey1 have
 * their %…% tokens replaced by keys and formatted statistics.
 */
#region Using

using System;
using System.Collections.Generic;

using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;

#endregion

//****************************************************************************
#region File  UCSMonitorCom / MNT / MNTCustomBase.cs
//
//      WatcherAgentの監視結果を管理する基底クラスを定義したファイル
//
//****************************************************************************
#endregion

namespace lorrevia.com.UCS.Monitor
{
    //========================================================================
    #region Class  MNTCustomBase

    /// <summary>
    /// WatcherAgentの監視結果を管理する基底クラス
    /// </summary>
    /// 
    //------------------------------------------------------------------------
    public abstract class MNTCustomBase : MNTBase_WithStatus
    {
        /// <summary>
        /// PerformanceMonitorによる記録なら"#R_PerformanceMonitor"をセットして記録する。
        /// </summary>
        public const string c_PerformanceMonitorWatch_Key1 = "#R_PerformanceMonitor";


        /// <summary>
        /// These tokens are replaced by doGetReplaceDictionary, and only in records whose
        /// CustomKey1 equals c_PerformanceMonitorWatch_Key1. The three name tokens take CustomKey2
        /// to CustomKey4, and the Unit and Number pairs take the formatted average, minimum and
        /// maximum.
        /// </summary>
        public const string c_Alternate_CategoryName = "%CategoryName%";
        public const string c_Alternate_CounterName = "%CounterName%";
        public const string c_Alternate_InstanceName = "%InstanceName%";
        public const string c_Alternate_UnitAverage = "%Unit_Average%";
        public const string c_Alternate_NumberAverage = "%Number_Average%";
        public const string c_Alternate_UnitMinimum = "%Unit_Minimum%";
        public const string c_Alternate_NumberMinimum = "%Number_Minimum%";
        public const string c_Alternate_UnitMaximum = "%Unit_Maximum%";
        public const string c_Alternate_NumberMaximum = "%Number_Maximum%";

        // 自サーバのステータス
        public enum CustomStatusCode
        {
            /// <summary>
            /// SetItem stores these as their int values and the BSTRX constructor casts the parsed
            /// int back. Renumbering a member therefore changes how already stored records read,
            /// and an int with no matching member is cast without error.
            /// </summary>
            Good = 100,     // 動作良好
            Warning = 200,  // 警告・動作するが、リソース使用率の高騰など
            Error = 900,    // 停止など、動作していない
            Unknown = 999   // 測ってない
        }


        #region プロパティ

        //------------Base------------------------------------------------------
        public override UTCDateTime WatchStartTime { get; protected set; }

        /// <summary>
        /// The constructors set this to OccurredTime minus WatchStartTime in milliseconds, and
        /// AppendMonitor sums it. After merging it is the total of the merged durations rather than
        /// a recomputed span. It is also the divisor of CustomValue_Average.
        /// </summary>
        public double WatchMilliSeconds { get; set; }

        // 可変追加項目
        public string CustomOrderName { get; set; }
        public string CustomKeyString { get; set; }      // ex.会員数
        public string CustomValueString { get; set; }    // ex.1234
        /// <summary>
        /// SaveUCSMonitorFile compares CustomKey1 with c_PerformanceMonitorWatch_Key1, and
        /// CustomKey2 to CustomKey4 feed the category, counter and instance tokens. CustomKey5 is
        /// only stored, serialized and cleaned here.
        /// </summary>
        public string CustomKey1 { get; set; }
        public string CustomKey2 { get; set; }
        public string CustomKey3 { get; set; }
        public string CustomKey4 { get; set; }
        public string CustomKey5 { get; set; }
        public CustomStatusCode CustomStatus { get; set; }
        public string CustomWatchCD { get; set; }        // ex.OWN

        // 可変追加項目 パフォーマンスカウンタ用
        public Double CustomValue_Total { get; set; }   // パフォーマンスカウンタと違って平均で返ってくるので×監視時間＝Totalにしている。
        /// <summary>
        /// Derived on each read as total divided by duration, so a total of 6000 over 3000 ms gives
        /// 2.0. The division is done in double, so a zero duration yields NaN or infinity instead
        /// of an exception, and the result is then narrowed to float.
        /// </summary>
        public float CustomValue_Average
        {
            get { return (float)(CustomValue_Total / WatchMilliSeconds); }
        }
        /// <summary>
        /// Stored as given by a constructor or by BSTRX; AppendMonitor only ever lowers the minimum
        /// and raises the maximum.
        /// </summary>
        public float CustomValue_Minimum { get; set; }
        public float CustomValue_Maximum { get; set; }


        #endregion

        #region MNTBase実装メソッド

        /// <summary>
        /// 指定したオブジェクトの値の分、自オブジェクトの値を加算する。
        /// </summary>
        public override void AppendMonitor( MNTBase inMNTBase )
        {
            // The cast throws InvalidCastException when the other record is not an MNTCustomBase,
            // so only records of this family can be merged.
            MNTCustomBase mnt = (MNTCustomBase)inMNTBase;

            // The appended record's OccurredTime replaces this one's while WatchStartTime stays,
            // so the merged record runs from this start to the appended record's end.
            OccurredTime = mnt.OccurredTime;

            // Summing durations and totals keeps the average time-weighted. For example, 1000 ms
            // with a total of 5000 (average 5) plus 3000 ms with a total of 3000 (average 1) gives
            // 4000 ms, a total of 8000 and an average of 2.
            WatchMilliSeconds += mnt.WatchMilliSeconds;
            CustomValue_Total += mnt.CustomValue_Total;

            // Keeps the smaller minimum and the larger maximum; equal values leave the field
            // unchanged.
            if ( CustomValue_Minimum > mnt.CustomValue_Minimum )
            {
                CustomValue_Minimum = mnt.CustomValue_Minimum;
            }

            if ( CustomValue_Maximum < mnt.CustomValue_Maximum )
            {
                CustomValue_Maximum = mnt.CustomValue_Maximum;
            }
        }

        #endregion

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MNTCustomBase( MonitorRecTypeCode inMonitorRecType,
                              WatcherTypeCode    inWatcherType,
                              string             inOwnerID,
                              string             inOwnerCD,
                              string             inNodeID,
                              int                inAddItemCount,
                              UTCDateTime        inOccurredTime,
                              UTCDateTime        inWatchStartTime,
                              string             inCustomOrderName,
                              string             inCustomKeyString,
                              string             inCustomValueString,
                              string             inCustomKey1,
                              string             inCustomKey2,
                              string             inCustomKey3,
                              string             inCustomKey4,
                              string             inCustomKey5,
                              CustomStatusCode   inCustomStatus,
                              string             inCustomWatchCD,
                              double             inCustomValue_Total,
                              float              inCustomValue_Minimum,
                              float              inCustomValue_Maximum )
            : base( inMonitorRecType,
                    inWatcherType,
                    MNTBase.NewestVersionBaseItemCount + inAddItemCount,
                    inOwnerID,
                    inOwnerCD,
                    inNodeID,
                    inOccurredTime )
        {
            // 監視タイプ依存項目
            WatchStartTime = inWatchStartTime;
            // A start 5.5 seconds before the occurrence gives 5500 ms, and a start later than the
            // occurrence gives a negative value.
            TimeSpan span = inOccurredTime.DateTime - WatchStartTime.DateTime;
            WatchMilliSeconds = span.TotalMilliseconds;

            CustomOrderName = inCustomOrderName;
            CustomKeyString = inCustomKeyString;
            CustomValueString = inCustomValueString;

            CustomKey1 = inCustomKey1;
            CustomKey2 = inCustomKey2;
            CustomKey3 = inCustomKey3;
            CustomKey4 = inCustomKey4;
            CustomKey5 = inCustomKey5;
            CustomStatus = inCustomStatus;
            CustomWatchCD = inCustomWatchCD;

            // 可変項目
            CustomValue_Total = inCustomValue_Total;
            CustomValue_Minimum = inCustomValue_Minimum;
            CustomValue_Maximum = inCustomValue_Maximum;
        }


        /// <summary>
        /// Same as the constructor above, except that the 19th argument is an average instead of a
        /// total. Overload resolution chooses by that argument's type: a double selects the total
        /// form, while a float, or an integer literal (which converts better to float), selects
        /// this one.
        /// </summary>
        public MNTCustomBase( MonitorRecTypeCode inMonitorRecType,
                              WatcherTypeCode    inWatcherType,
                              string             inOwnerID,
                              string             inOwnerCD,
                              string             inNodeID,
                              int                inAddItemCount,
                              UTCDateTime        inOccurredTime,
                              UTCDateTime        inWatchStartTime,
                              string             inCustomOrderName,
                              string             inCustomKeyString,
                              string             inCustomValueString,
                              string             inCustomKey1,
                              string             inCustomKey2,
                              string             inCustomKey3,
                              string             inCustomKey4,
                              string             inCustomKey5,
                              CustomStatusCode   inCustomStatus,
                              string             inCustomWatchCD,
                              float              inCustomValue_Average,
                              float              inCustomValue_Minimum,
                              float              inCustomValue_Maximum )
            : base( inMonitorRecType,
                    inWatcherType,
                    MNTBase.NewestVersionBaseItemCount + inAddItemCount,
                    inOwnerID,
                    inOwnerCD,
                    inNodeID,
                    inOccurredTime )
        {
            // 監視タイプ依存項目
            WatchStartTime = inWatchStartTime;
            // The duration must be set before the total is derived from it below. An average of
            // 2.5 over 4000 ms becomes a total of 10000, which CustomValue_Average turns back into
            // 2.5.
            TimeSpan span = inOccurredTime.DateTime - WatchStartTime.DateTime;
            WatchMilliSeconds = span.TotalMilliseconds;

            CustomOrderName = inCustomOrderName;
            CustomKeyString = inCustomKeyString;
            CustomValueString = inCustomValueString;

            CustomKey1 = inCustomKey1;
            CustomKey2 = inCustomKey2;
            CustomKey3 = inCustomKey3;
            CustomKey4 = inCustomKey4;
            CustomKey5 = inCustomKey5;
            CustomStatus = inCustomStatus;
            CustomWatchCD = inCustomWatchCD;

            // 可変項目
            CustomValue_Total = inCustomValue_Average * WatchMilliSeconds;
            CustomValue_Minimum = inCustomValue_Minimum;
            CustomValue_Maximum = inCustomValue_Maximum;
        }


        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="inBSTRX"></param>
        public MNTCustomBase( BSTRX inBSTRX )
            : base( inBSTRX )
        {
            // Reads this class's 15 items at the offsets SetItem writes, after the base
            // constructor has consumed the leading items. The Parse calls use the current culture,
            // as the ToString calls in SetItem do, and throw FormatException on text that is not a
            // number.
            WatchStartTime = new UTCDateTime( BSTRX[BaseItemCount] );
            WatchMilliSeconds = double.Parse( BSTRX[BaseItemCount+1] );

            CustomOrderName = BSTRX[BaseItemCount + 2];
            CustomKeyString = BSTRX[BaseItemCount + 3];
            CustomValueString = BSTRX[BaseItemCount + 4];
            CustomKey1 = BSTRX[BaseItemCount + 5];
            CustomKey2 = BSTRX[BaseItemCount + 6];
            CustomKey3 = BSTRX[BaseItemCount + 7];
            CustomKey4 = BSTRX[BaseItemCount + 8];
            CustomKey5 = BSTRX[BaseItemCount + 9];
            // The status travels as its integer, so "200" restores Warning.
            CustomStatus = (CustomStatusCode)int.Parse( BSTRX[BaseItemCount + 10] );
            CustomWatchCD = BSTRX[BaseItemCount + 11];

            CustomValue_Total = double.Parse( BSTRX[BaseItemCount + 12] );
            CustomValue_Minimum = float.Parse( BSTRX[BaseItemCount + 13] );
            CustomValue_Maximum = float.Parse( BSTRX[BaseItemCount + 14] );
        }

        #endregion

        #region IBStrString

        /// <summary>
        /// Writes the same 15 slots, BaseItemCount through BaseItemCount+14, that the BSTRX
        /// constructor reads. The start time keeps its milliseconds. The total is stored rather
        /// than the average, so a restored record recomputes the same average from the restored
        /// duration.
        /// </summary>
        public override void SetItem()
        {
            BSTRX[BaseItemCount] = WatchStartTime.SaveDateTimeWithMillisec;
            BSTRX[BaseItemCount + 1] = WatchMilliSeconds.ToString();
            BSTRX[BaseItemCount+2] = CustomOrderName;
            BSTRX[BaseItemCount+3] = CustomKeyString;
            BSTRX[BaseItemCount+4] = CustomValueString;

            BSTRX[BaseItemCount + 5] = CustomKey1;
            BSTRX[BaseItemCount + 6] = CustomKey2;
            BSTRX[BaseItemCount + 7] = CustomKey3;
            BSTRX[BaseItemCount + 8] = CustomKey4;
            BSTRX[BaseItemCount + 9] = CustomKey5;
            BSTRX[BaseItemCount + 10] = ((int)CustomStatus).ToString();
            BSTRX[BaseItemCount + 11] = CustomWatchCD;

            BSTRX[BaseItemCount + 12] = CustomValue_Total.ToString();
            BSTRX[BaseItemCount + 13] = CustomValue_Minimum.ToString();
            BSTRX[BaseItemCount + 14] = CustomValue_Maximum.ToString();
        }


        #endregion

        #region 置換文字列

        /// <summary>
        /// カスタム監視独自の置換文字列を取得する
        /// </summary>
        /// <returns>置換文字列クラスの配列</returns>
        public override AlterString[] GetAlterStrings()
        {
            // Only these four tokens come from this class. The strings are taken as they stand at
            // call time, so they hold replaced text only after doEditPerformanceMonitorAlterString
            // has run. The status appears as its enum name, such as Warning, rather than its
            // number.
            return new AlterString[] {
                                        // 自固有
                                        new AlterString("%CustomOrderName%", CustomOrderName),
                                        new AlterString("%CustomKeyString%", CustomKeyString),
                                        new AlterString("%CustomValueString%", CustomValueString),
                                        new AlterString("%CustomStatus%", CustomStatus.ToString()),
                                    };
        }

        #endregion

        #region クリーンアップ

        /// <summary>
        /// 文字列系フィールドのクリーンアップを行う。
        /// </summary>
        public override void CleanupData()
        {
            // The base fields are cleaned first. Of this class's own fields, the eight strings
            // below go through CleanupString, while CustomWatchCD and the numeric fields are left
            // as they are.
            base.CleanupData();

            // 1行表示フィールド（" "と"'"を"_"に変換する）
            CustomOrderName = ConvertMethod.CleanupString( CustomOrderName );
            CustomKeyString = ConvertMethod.CleanupString( CustomKeyString );
            CustomValueString = ConvertMethod.CleanupString( CustomValueString );
            CustomKey1 = ConvertMethod.CleanupString( CustomKey1 );
            CustomKey2 = ConvertMethod.CleanupString( CustomKey2 );
            CustomKey3 = ConvertMethod.CleanupString( CustomKey3 );
            CustomKey4 = ConvertMethod.CleanupString( CustomKey4 );
            CustomKey5 = ConvertMethod.CleanupString( CustomKey5 );
        }

        #endregion

        #region アラート

        public override void SaveUCSMonitorFile()
        {

            // Replacement writes into the fields themselves before the base save, so the template
            // text with its tokens is not kept afterwards.
            if ( CustomKey1 == c_PerformanceMonitorWatch_Key1 )
            {
                doEditPerformanceMonitorAlterString();
            }

            base.SaveUCSMonitorFile();
        }

        /// <summary>
        /// PeroformanceMonitorの場合、Orderなどの置換文字部分を正常に表示するため、CustomKeyを用いて置換を行う。
        /// </summary>
        private void doEditPerformanceMonitorAlterString()
        {
            // The dictionary is built once from the current keys and statistics and applied to all
            // three fields, each of which is then cut to 128 characters.
            Dictionary<string, string> replaceDictionary = doGetReplaceDictionary();

            CustomOrderName = doCutString( ConvertMethod.StringReplace( CustomOrderName, replaceDictionary, true ), 128 );
            CustomKeyString = doCutString( ConvertMethod.StringReplace( CustomKeyString, replaceDictionary, true ), 128 );
            CustomValueString = doCutString( ConvertMethod.StringReplace( CustomValueString, replaceDictionary, true ), 128 );
        }

        /// <summary>
        /// %CategoryName%などを置換、ReturnされるDictionary
        /// </summary>
        /// <returns></returns>
        private Dictionary<string, string> doGetReplaceDictionary()
        {
            return new Dictionary<string, string>
            {
                { c_Alternate_CategoryName , CustomKey2},
                { c_Alternate_CounterName ,CustomKey3},
                { c_Alternate_InstanceName, CustomKey4},
                { c_Alternate_UnitAverage,doUnitString( CustomValue_Average)},
                { c_Alternate_NumberAverage,doNumberString( CustomValue_Average)},
                { c_Alternate_UnitMinimum,doUnitString( CustomValue_Minimum)},
                { c_Alternate_NumberMinimum,doNumberString( CustomValue_Minimum)},
                { c_Alternate_UnitMaximum,doUnitString( CustomValue_Maximum)},
                { c_Alternate_NumberMaximum,doNumberString( CustomValue_Maximum)},
            };
        }

        /// <summary>
        /// %Unit_Average%などを置き換える。
        /// </summary>
        /// <param name="inValue"></param>
        /// <returns></returns>
        private string doUnitString( float inValue )
        {
            // The float is cast to long, which truncates the fraction (1536.9 becomes 1536). The
            // last character of EditFileSize's text is then removed before returning.
            string unit = FileControl.EditFileSize( (long)inValue );

            // EditFileSizeで"1.0KB"などが表示されてしまうのを防ぐため、最後のアルファベットを消して返す。
            return unit.Substring( 0, unit.Length - 1 );
        }

        /// <summary>
        /// %Number_Average%などを置き換える。
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string doNumberString( float value )
        {
            // Grouped with two decimals in the current culture, so 1234.5 gives "1,234.50" and
            // 0.004 gives "0.00".
            return value.ToString( "#,##0.00" );  // 小数点2位まで
        }

        /// <summary>
        /// 問題が出ないようにStringを指定した長さにCutする
        /// 引数の文字数内にinStringがおさまってる場合はinStringをそのまま返す。
        /// </summary>
        /// <param name="inString"></param>
        /// <param name="inMaxLength"></param>
        /// <returns></returns>
        private string doCutString( string inString, int inMaxLength )
        {
            // Length counts UTF-16 code units. A 130-unit string comes back as its first 128
            // units, and anything of 128 or fewer is returned as the same instance.
            if ( inString.Length > inMaxLength )
            {
                return inString.Substring( 0, inMaxLength );
            }

            // 引数文字内に収まってる場合は入力されたStringを返す。
            return inString;
        }

        #endregion

        #region MessageCD_ABCD

        /// <summary>
        /// Fixed codes per rank, independent of the record's state; all four ranks return a value
        /// here.
        /// </summary>
        public override string MessageCD_A
        {
            get { return "0200-010-A"; }
        }
        public override string MessageCD_B
        {
            get { return "0200-010-B"; }
        }
        public override string MessageCD_C
        {
            get { return "0200-010-C"; }
        }
        public override string MessageCD_D
        {
            get { return "0200-010-D"; }
        }

        #endregion
    }
    #endregion

}

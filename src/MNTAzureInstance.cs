/*
 * Carries the state of one Azure role as a monitor record: hosted service, role, deployment slot,
 * current and ready instance counts, and the instances in error and in warning. It can be built
 * from values or parsed from a received BSTRX, and SetItem writes the seven fields back at fixed
 * offsets after the base items. Each instance list sits in a single item as a Plain string whose
 * entries are the Plain strings of MNTAzureInstanceInfo. GetAlterStrings and the MessageCD
 * overrides supply the placeholders and message codes for mail sending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using lorrevia.com.Bridge.Common;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Monitor
{
    /// <summary>
    /// Azureインスタンスモニター
    /// </summary>
    public class MNTAzureInstance : MNTBase
    {
        /// <summary>
        /// クラウドサービス名
        /// </summary>
        private string m_HostedServiceName;

        /// <summary>
        /// ロール名
        /// </summary>
        private string m_RoleName;

        /// <summary>
        /// 配置スロットタイプ
        /// </summary>
        private AzureDeploymentSlotTypeCode m_AzureDeploymentSlotType;

        /// <summary>
        /// 現在のインスタンス数
        /// </summary>
        private int m_CurrentInstanceNumber;

        /// <summary>
        /// 準備満了のインスタンス数
        /// </summary>
        private int m_ReadyInstanceNumber;

        /// <summary>
        /// インスタンス情報(異常のみ)
        /// </summary>
        private MNTAzureInstanceInfo[] m_MNTAzureInstanceErrorInfos;

        /// <summary>
        /// インスタンス情報(注意のみ)
        /// </summary>
        private MNTAzureInstanceInfo[] m_MNTAzureInstanceWarningInfos;

        /// <summary>
        /// クラウドサービス名
        /// </summary>
        public string HostedServiceName
        {
            get { return m_HostedServiceName; }
        }

        /// <summary>
        /// ロール名
        /// </summary>
        public string RoleName
        {
            get { return m_RoleName; }
        }

        /// <summary>
        /// 配置スロットタイプ
        /// </summary>
        public AzureDeploymentSlotTypeCode AzureDeploymentSlotType
        {
            get { return m_AzureDeploymentSlotType; }
        }

        /// <summary>
        /// 現在のインスタンス数
        /// </summary>
        public int CurrentInstanceNumber
        {
            get { return m_CurrentInstanceNumber; }
        }

        /// <summary>
        /// 準備満了のインスタンス数
        /// </summary>
        public int ReadyInstanceNumber
        {
            get { return m_ReadyInstanceNumber; }
        }

        /// <summary>
        /// インスタンス情報(異常のみ)
        /// </summary>
        public MNTAzureInstanceInfo[] MNTAzureInstanceErrorInfos
        {
            get { return m_MNTAzureInstanceErrorInfos; }
        }

        /// <summary>
        /// インスタンス情報(注意のみ)
        /// </summary>
        public MNTAzureInstanceInfo[] MNTAzureInstanceWarningInfos
        {
            get { return m_MNTAzureInstanceWarningInfos; }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="inWatcherType">ウォッチタイプ</param>
        /// <param name="inOwnerID">オーナーID</param>
        /// <param name="inOwnerCD">オーナーCD</param>
        /// <param name="inNodeID">ノードID</param>
        /// <param name="inHostedServiceName">クラウドサービス名</param>
        /// <param name="inRoleName">ロール名</param>
        /// <param name="inAzureDeploymentSlotType">配置スロットタイプ</param>
        /// <param name="inCurrentInstanceNumber">現在のインスタンス数</param>
        /// <param name="inReadyInstanceNumber">準備満了のインスタンス数</param>
        /// <param name="inMNTAzureInstanceErrorInfos">インスタンス情報(異常のみ)</param>
        /// <param name="inMNTAzureInstanceWarningInfos">インスタンス情報(注意のみ)</param>
        public MNTAzureInstance(
            WatcherTypeCode inWatcherType,
            string inOwnerID,
            string inOwnerCD,
            string inNodeID,
            string inHostedServiceName,
            string inRoleName,
            AzureDeploymentSlotTypeCode inAzureDeploymentSlotType,
            int inCurrentInstanceNumber,
            int inReadyInstanceNumber,
            MNTAzureInstanceInfo[] inMNTAzureInstanceErrorInfos,
            MNTAzureInstanceInfo[] inMNTAzureInstanceWarningInfos)
            : base(MonitorRecTypeCode.AzureInstance, inWatcherType, NewestVersionBaseItemCount + 7,
            inOwnerID, inOwnerCD, inNodeID, null)
        {
            // The base is sized for the newest base items plus the seven items SetItem fills. The
            // arrays are stored as given, and GetAlterStrings and SetItem read their Length, so
            // callers must pass arrays, empty when there are no instances, never null.
            this.m_HostedServiceName = inHostedServiceName;
            this.m_RoleName = inRoleName;
            this.m_AzureDeploymentSlotType = inAzureDeploymentSlotType;
            this.m_CurrentInstanceNumber = inCurrentInstanceNumber;
            this.m_ReadyInstanceNumber = inReadyInstanceNumber;
            this.m_MNTAzureInstanceErrorInfos = inMNTAzureInstanceErrorInfos;
            this.m_MNTAzureInstanceWarningInfos = inMNTAzureInstanceWarningInfos;
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="inBSTRX">送信データ</param>
        public MNTAzureInstance(BSTRX inBSTRX)
            : base(inBSTRX)
        {
            // Own items start at offset BaseItemCount. The slot and both counts are integer text,
            // and int.Parse throws a FormatException if an item is not a number.
            this.m_HostedServiceName = this.BSTRX[BaseItemCount];
            this.m_RoleName = this.BSTRX[BaseItemCount + 1];
            this.m_AzureDeploymentSlotType = (AzureDeploymentSlotTypeCode)int.Parse(this.BSTRX[BaseItemCount + 2]);
            this.m_CurrentInstanceNumber = int.Parse(this.BSTRX[BaseItemCount + 3]);
            this.m_ReadyInstanceNumber = int.Parse(this.BSTRX[BaseItemCount + 4]);
            this.m_MNTAzureInstanceErrorInfos = doGetMNTAzureInstanceInfo(this.BSTRX[BaseItemCount + 5]);

            // The warning list at BaseItemCount + 6 may be missing from records that carry only
            // six own items; an empty array is used then, so later Length reads need no null
            // check. For example, if BaseItemCount were 10, a 16-item record would give no
            // warnings and a 17-item record would have them parsed.
            if (inBSTRX.Items.Length < BaseItemCount + 7)
            {
                this.m_MNTAzureInstanceWarningInfos = new MNTAzureInstanceInfo[0];
            }
            else
            {
                this.m_MNTAzureInstanceWarningInfos = doGetMNTAzureInstanceInfo(this.BSTRX[BaseItemCount + 6]);
            }
        }

        /// <summary>
        /// MNTAzureInstanceInfo配列を取得する
        /// </summary>
        /// <param name="inPlainString">Plain形式文字列</param>
        /// <returns>取得したMNTAzureInstanceInfo配列</returns>
        private MNTAzureInstanceInfo[] doGetMNTAzureInstanceInfo(string inPlainString)
        {
            List<MNTAzureInstanceInfo> tempList = new List<MNTAzureInstanceInfo>();

            // Splits the Plain string into its items and rebuilds one MNTAzureInstanceInfo per
            // item; the returned array is never null, only empty when the BSTRX has no items.
            BSTRX tempBSTRX = new BSTRX(inPlainString, BSTRX.StringStyle.Plain);

            foreach (string item in tempBSTRX.Items)
            {
                tempList.Add(new MNTAzureInstanceInfo(item));
            }

            return tempList.ToArray();
        }

        /// <summary>
        /// より新しい形式にするために各項目に値を設定
        /// </summary>
        public override void SetItem()
        {
            // Uses the same offsets as the parsing constructor, so a record parsed and then set
            // again keeps every value at its place.
            this.BSTRX[BaseItemCount] = this.m_HostedServiceName;
            this.BSTRX[BaseItemCount + 1] = this.m_RoleName;
            this.BSTRX[BaseItemCount + 2] = ((int)this.m_AzureDeploymentSlotType).ToString();
            this.BSTRX[BaseItemCount + 3] = this.m_CurrentInstanceNumber.ToString();
            this.BSTRX[BaseItemCount + 4] = this.m_ReadyInstanceNumber.ToString();
            this.BSTRX[BaseItemCount + 5] = doGetPlainString(this.m_MNTAzureInstanceErrorInfos);

            // A record parsed from the shorter form has no item at BaseItemCount + 6, so the
            // warning list is appended. This lands it at that index only when the record holds
            // exactly BaseItemCount + 6 items.
            if (this.BSTRX.Items.Length < BaseItemCount + 7)
            {
                this.BSTRX.ItemList.Add(doGetPlainString(this.m_MNTAzureInstanceWarningInfos));
            }
            else
            {
                this.BSTRX[BaseItemCount + 6] = doGetPlainString(this.m_MNTAzureInstanceWarningInfos);
            }
        }

        /// <summary>
        /// Plain形式文字列を取得する
        /// </summary>
        /// <param name="inMNTAzureInstanceInfos">インスタンス情報配列</param>
        /// <returns>Plain形式文字列</returns>
        private string doGetPlainString(MNTAzureInstanceInfo[] inMNTAzureInstanceInfos)
        {
            // Inverse of doGetMNTAzureInstanceInfo: each item holds one instance's EncodeString,
            // and the items are joined into one Plain string.
            BSTRX tempBSTRX = new BSTRX(inMNTAzureInstanceInfos.Length);

            for (int i = 0; i < inMNTAzureInstanceInfos.Length; i++)
            {
                tempBSTRX[i] = inMNTAzureInstanceInfos[i].EncodeString;
            }

            return tempBSTRX.Plain;
        }

        #region メール送信用の定数を取得

        /// <summary>
        /// A項目用メッセージCD
        /// </summary>
        public override string MessageCD_A
        {
            // Fixed message codes for this record type, one for each of the A to D items.
            get { return "0010-900-A"; }
        }

        /// <summary>
        /// B項目用メッセージCD
        /// </summary>
        public override string MessageCD_B
        {
            get { return "0010-900-B"; }
        }

        /// <summary>
        /// C項目用メッセージCD
        /// </summary>
        public override string MessageCD_C
        {
            get { return "0010-900-C"; }
        }

        /// <summary>
        /// D項目用メッセージCD
        /// </summary>
        public override string MessageCD_D
        {
            get { return "0010-900-D"; }
        }

        /// <summary>
        /// 置換文字列の配列を取得する
        /// </summary>
        /// <returns>置換文字列の配列</returns>
        public override AlterString[] GetAlterStrings()
        {
            // Counts use the "#,##0" format, so 1234 becomes "1,234" under a culture with comma
            // grouping. The slot appears as its enum name, and the two lists are rendered by
            // doGetAzureInstanceInfos.
            return new AlterString[]{
                new AlterString("%HostedServiceName%", this.HostedServiceName),
                new AlterString("%RoleName%", this.RoleName),
                new AlterString("%DeploymentSlot%", this.AzureDeploymentSlotType.ToString()),
                new AlterString("%CurrentInstanceNumber%", this.CurrentInstanceNumber.ToString("#,##0")),
                new AlterString("%ReadyInstanceNumber%", this.ReadyInstanceNumber.ToString("#,##0")),
                new AlterString("%WarningInstanceNumber%", this.MNTAzureInstanceWarningInfos.Length.ToString("#,##0")),
                new AlterString("%ErrorInstanceNumber%", this.MNTAzureInstanceErrorInfos.Length.ToString("#,##0")),
                new AlterString("%WarningInstanceInfos%", doGetAzureInstanceInfos(MNTAzureInstanceWarningInfos)),
                new AlterString("%ErrorInstanceInfos%", doGetAzureInstanceInfos(MNTAzureInstanceErrorInfos))};
        }

        /// <summary>
        /// インスタンス情報を取得する
        /// </summary>
        /// <param name="inMNTAzureInstanceInfos">インスタンス情報の配列</param>
        /// <returns>インスタンス情報の文字列</returns>
        private string doGetAzureInstanceInfos(MNTAzureInstanceInfo[] inMNTAzureInstanceInfos)
        {
            // An empty list gives an empty string. Otherwise each instance becomes one
            // "name:status" line ending in NewLine, so two instances yield two lines with a
            // trailing line break.
            if (inMNTAzureInstanceInfos.Length == 0)
            {
                return string.Empty;
            }

            StringBuilder tempReturn = new StringBuilder();

            foreach (MNTAzureInstanceInfo azureInstanceInfo in inMNTAzureInstanceInfos)
            {
                tempReturn.Append(azureInstanceInfo.AzureInstanceName + ":" + azureInstanceInfo.AzureStatus + System.Environment.NewLine);
            }

            return tempReturn.ToString();
        }
        #endregion メール送信用の定数を取得

        /// <summary>
        /// データをクリーンな状態にする
        /// </summary>
        public override void CleanupData()
        {
            // The base cleanup runs first. Only the service and role names are cleaned here; the
            // names and statuses inside the info arrays are left untouched.
            base.CleanupData();
            this.m_HostedServiceName = ConvertMethod.CleanupString(this.m_HostedServiceName);
            this.m_RoleName = ConvertMethod.CleanupString(this.m_RoleName);
        }
    }
}

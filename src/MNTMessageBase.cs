/*
 * Acts as the base for message monitor records: it holds message text, the sending agent's owner
 * and node identity, an optional notification code, a subject and a list of placeholders, stored
 * in item slots BaseItemCount to BaseItemCount + 7. The built-in constructors take the sending
 * identity from INIAgentENV and INIInstanceENV. The BSTRX constructor accepts shorter item lists
 * and fills defaults for missing slots, and SetItem appends any missing slots. MessageCDType is
 * derived from NotificationCD on first read and cached, and it drives IsCustomizableMessage and
 * GetAlterStrings4MNTMessageBase. Message codes come from the node-link or owner-link code, or
 * from NotificationCD when one is set.
 */
using System;
using lorrevia.com.Bridge.Common;
using MessageCDTypeCode = lorrevia.com.Bridge.Common.Code_MessageCD.MessageCDTypeCode;
using lorrevia.com.UCS.Common;

namespace lorrevia.com.UCS.Monitor
{
	public abstract class MNTMessageBase : MNTBase
    {
		#region Properties
		private string m_MessageText;
		private string m_NotificationOwnerID;
		private string m_NotificationOwnerCD;
		private string m_NotificationNodeID;
		private string m_NotificationNodeInstanceID;
		/// <summary>
		/// Null until MessageCDType first computes it, then kept; it is not reset when
		/// NotificationCD is assigned later.
		/// </summary>
		private MessageCDTypeCode? m_MessageCDType;
		#endregion

		#region Public Methods
		/// <summary>
		/// GetDefaultMessageCD chooses between these two by OwnerLinkMonitorRec, which replaces the
		/// A to D codes for messages.
		/// </summary>
		public abstract string MessageCD_NodeLink { get; }
		public abstract string MessageCD_OwnerLink { get; }

		/// <summary>
		/// Messages pick their code through MessageCD_NodeLink and MessageCD_OwnerLink, so the
		/// A to D codes throw.
		/// </summary>
		public override string MessageCD_A { get { throw new NotSupportedException(); } }
		public override string MessageCD_B { get { throw new NotSupportedException(); } }
		public override string MessageCD_C { get { throw new NotSupportedException(); } }
		public override string MessageCD_D { get { throw new NotSupportedException(); } }

		public static string SystemMessageCD_9901_100_C { get { return "9901-100-C"; } }
		public static string SystemMessageCD_9901_200_A { get { return "9901-200-A"; } }
		public static string SystemMessageCD_9901_210_A { get { return "9901-210-A"; } }
		public static string SystemMessageCD_9901_300_A { get { return "9901-300-A"; } }
		public static string SystemMessageCD_9901_300_B { get { return "9901-300-B"; } }
		public static string SystemMessageCD_9901_400_A { get { return "9901-400-A"; } }
		public static string SystemMessageCD_9901_410_A { get { return "9901-410-A"; } }
		public static string SystemMessageCD_9901_500_A { get { return "9901-500-A"; } }
		public static string SystemMessageCD_9901_600_A { get { return "9901-600-A"; } }
		public static string SystemMessageCD_9901_600_B { get { return "9901-600-B"; } }
		public static string SystemMessageCD_9901_601_A { get { return "9901-601-A"; } }
		public static string SystemMessageCD_9901_601_B { get { return "9901-601-B"; } }
		public static string SystemMessageCD_9901_602_A { get { return "9901-602-A"; } }
		public static string SystemMessageCD_9901_610_A { get { return "9901-610-A"; } }
		public static string SystemMessageCD_9901_620_A { get { return "9901-620-A"; } }
		public static string SystemMessageCD_9901_630_A { get { return "9901-630-A"; } }
		public static string SystemMessageCD_9901_631_C { get { return "9901-631-C"; } }
		public static string SystemMessageCD_9901_632_A { get { return "9901-632-A"; } }
		public static string SystemMessageCD_9901_640_A { get { return "9901-640-A"; } }
		public static string SystemMessageCD_9901_690_B { get { return "9901-690-B"; } }
		public static string SystemMessageCD_9901_691_A { get { return "9901-691-A"; } }
		public static string SystemMessageCD_9901_900_A { get { return "9901-900-A"; } }
		public static string SystemMessageCD_9901_901_C { get { return "9901-901-C"; } }

		#region MessageText
		public string MessageText
		{
			get { return m_MessageText; }
			set { m_MessageText = value; }
		}
		#endregion
		#region NotificationOwnerID
		public string NotificationOwnerID
		{
			get { return m_NotificationOwnerID; }
		}
		#endregion
		#region NotificationOwnerCD
		public string NotificationOwnerCD
		{
			get { return m_NotificationOwnerCD; }
		}
		#endregion
		#region NotificationNodeID
		public string NotificationNodeID
		{
			get { return m_NotificationNodeID; }
		}
		#endregion
		#region NotificationNodeInstanceID
		public string NotificationNodeInstanceID
		{
			get { return m_NotificationNodeInstanceID; }
		}
		#endregion
		#region NotificationCD
		public string NotificationCD
		{
			get;
			set;
		}
		#endregion
		#region Subject
		public string Subject
		{
			get;
			set;
		}
		#endregion
		#region AlterStrings
		public AlterString[] AlterStrings
		{
			get;
			private set;
		}
		#endregion
		#region IsExtentionFormat
		/// <summary>
		/// True for any non-empty NotificationCD; the first constructor sets it to an empty string,
		/// so those records report false.
		/// </summary>
		public bool IsExtentionFormat
		{
			get
			{
				if (string.IsNullOrEmpty(NotificationCD))
				{
					return false;
				}

				return true;
			}
		}
		#endregion
		#region MessageCDType
		public MessageCDTypeCode MessageCDType
		{
			get
			{
				// Returns the cached type, so the check below runs at most once per instance.
				if (m_MessageCDType.HasValue)
				{
					return (MessageCDTypeCode)m_MessageCDType;
				}

				if (IsExtentionFormat)
				{
					MessageCDTypeCode messageCDType;
					// Only the type from the out parameter is kept; the value Check returns is not
					// consulted here.
					Code_MessageCD.Check(NotificationCD, out messageCDType);
					m_MessageCDType = messageCDType;
				}
				else
				{
					// Without a notification code the type is always System.
					m_MessageCDType = MessageCDTypeCode.System;
				}

                return (MessageCDTypeCode)m_MessageCDType;
            }
		}
		#endregion

		#region CheckFCMSpecialCode(string inMessageCD)
		/// <summary>
		/// Matches "99", two digits, "-FCM-" and one uppercase letter, for example "9912-FCM-A" but
		/// not "9912-FCM-AB" or "9912-XYZ-A".
		/// </summary>
		public static bool CheckFCMSpecialCode(string inMessageCD)
		{
			return CheckMethod.RegularExpression(inMessageCD, c_Pattern_MessageCD_FCM_Special, false);
		}
		private const string c_Pattern_MessageCD_FCM_Special = @"^99[0-9]{2,2}-FCM-[A-Z]{1,1}$";
		#endregion

		#region IsCustomizableMessage
		/// <summary>
		/// General messages are always customizable, Node messages are unless their code matches
		/// the FCM special pattern, and every other type is not.
		/// </summary>
		public bool IsCustomizableMessage
		{
			get {

				if (MessageCDType == MessageCDTypeCode.General)
				{
					return true;
				}

				if (MessageCDType == MessageCDTypeCode.Node)
				{
					if (CheckFCMSpecialCode(NotificationCD))
					{
						return false;
					}
					else
					{
						return true;
					}
				}

				return false;
			}
		}
		#endregion
        #region Constructors
		/// <summary>
		/// Sets NotificationCD and Subject to empty strings, so IsExtentionFormat is false and
		/// MessageCDType resolves to System; the base gets eight extra slots for this class's
		/// fields.
		/// </summary>
		public MNTMessageBase(MonitorRecTypeCode inMonitorRecType, WatcherTypeCode inWatcherType,
			string inOwnerID, string inOwnerCD, string inNodeID, string inMessageText, UTCDateTime inOccurredTime)
			: base(true, inMonitorRecType, inWatcherType, NewestVersionBaseItemCount + 8, inOwnerID, inOwnerCD, inNodeID, inOccurredTime)
        {
			m_MessageText = inMessageText;
			// The notification identity comes from the local agent and instance settings when the
			// record is created, not from the owner and node arguments.
			m_NotificationOwnerID = INIAgentENV.OwnerID;
			m_NotificationOwnerCD = INIAgentENV.OwnerCD;
			m_NotificationNodeID = INIAgentENV.NodeID;
			m_NotificationNodeInstanceID = INIInstanceENV.NodeInstanceID;
			NotificationCD = string.Empty;
			Subject = string.Empty;
			AlterStrings = new AlterString[0];
        }

		public MNTMessageBase(MonitorRecTypeCode inMonitorRecType, WatcherTypeCode inWatcherType,
			string inOwnerID, string inOwnerCD, string inNodeID, string inNotificationCD, string inSubject, string inMessageText, UTCDateTime inOccurredTime)
			: base(true, inMonitorRecType, inWatcherType, NewestVersionBaseItemCount + 8, inOwnerID, inOwnerCD, inNodeID, inOccurredTime)
		{
			m_MessageText = inMessageText;
			m_NotificationOwnerID = INIAgentENV.OwnerID;
			m_NotificationOwnerCD = INIAgentENV.OwnerCD;
			m_NotificationNodeID = INIAgentENV.NodeID;
			m_NotificationNodeInstanceID = INIInstanceENV.NodeInstanceID;
			NotificationCD = inNotificationCD;
			Subject = inSubject;
			AlterStrings = new AlterString[0];
		}

		/// <summary>
		/// The message text is empty here, so a General type from this path yields its placeholder
		/// with empty text.
		/// </summary>
		public MNTMessageBase(MonitorRecTypeCode inMonitorRecType, WatcherTypeCode inWatcherType,
			string inOwnerID, string inOwnerCD, string inNodeID, string inNotificationCD, UTCDateTime inOccurredTime, AlterString[] inAlterStrings)
			: base(true, inMonitorRecType, inWatcherType, NewestVersionBaseItemCount + 8, inOwnerID, inOwnerCD, inNodeID, inOccurredTime)
		{
			m_MessageText = string.Empty;
			m_NotificationOwnerID = INIAgentENV.OwnerID;
			m_NotificationOwnerCD = INIAgentENV.OwnerCD;
			m_NotificationNodeID = INIAgentENV.NodeID;
			m_NotificationNodeInstanceID = INIInstanceENV.NodeInstanceID;
			NotificationCD = inNotificationCD;
			Subject = string.Empty;
			AlterStrings = inAlterStrings;
		}

		/// <summary>
		/// Each group of slots is read only if the item list reaches it; for example, a list of
		/// BaseItemCount + 5 items gives stored notification IDs and instance ID but an empty code,
		/// an empty subject and no placeholders.
		/// </summary>
		public MNTMessageBase(BSTRX inBSTRX)
			: base(inBSTRX)
		{
			m_MessageText = inBSTRX[BaseItemCount];

			if (inBSTRX.Items.Length < BaseItemCount + 4)
			{
				// A short list has no notification identity, so the record's own owner and node
				// values stand in for it.
				m_NotificationOwnerID = OwnerID;
				m_NotificationOwnerCD = OwnerCD;
				m_NotificationNodeID = NodeID;
			}
			else
			{
				m_NotificationOwnerID = inBSTRX[BaseItemCount + 1];
				m_NotificationOwnerCD = inBSTRX[BaseItemCount + 2];
				m_NotificationNodeID = inBSTRX[BaseItemCount + 3];
			}

			if (inBSTRX.Items.Length < BaseItemCount + 5)
			{
				m_NotificationNodeInstanceID = string.Empty;
			}
			else
			{
				m_NotificationNodeInstanceID = inBSTRX[BaseItemCount + 4];
			}

			// The code and subject live in slots + 5 and + 6 and are read only together, which
			// needs a list of at least BaseItemCount + 7 items.
			if (inBSTRX.Items.Length < BaseItemCount + 7)
			{
				NotificationCD = string.Empty;
				Subject = string.Empty;
			}
			else
			{
				NotificationCD = inBSTRX[BaseItemCount + 5];
				Subject = inBSTRX[BaseItemCount + 6];
			}

			if (inBSTRX.Items.Length < BaseItemCount + 8)
			{
				AlterStrings = new AlterString[0];
			}
			else
			{
				// Slot + 7 holds a nested BSTRX string in Plain09 style; each of its items becomes
				// one AlterString.
				BSTRX altBstrx = new BSTRX(inBSTRX[BaseItemCount + 7], BSTRX.StringStyle.Plain09);
				AlterStrings = new AlterString[altBstrx.Items.Length];
				for (int idx = 0; idx < AlterStrings.Length; idx++)
				{
					AlterStrings[idx] = new AlterString(altBstrx[idx]);
				}
			}
		}

		#endregion

		#region Override Method
		/// <summary>
		/// Records made by these constructors already have the eight slots, so only the assigning
		/// branches run. For a shorter list each group appends its values, and the slots come out
		/// in the order the BSTRX constructor reads them.
		/// </summary>
		public override void SetItem()
		{
			BSTRX[BaseItemCount] = m_MessageText;

			if (BSTRX.Items.Length < BaseItemCount + 4)
			{
				BSTRX.ItemList.Add(m_NotificationOwnerID);
				BSTRX.ItemList.Add(m_NotificationOwnerCD);
				BSTRX.ItemList.Add(m_NotificationNodeID);
			}
			else
			{
				BSTRX[BaseItemCount + 1] = m_NotificationOwnerID;
				BSTRX[BaseItemCount + 2] = m_NotificationOwnerCD;
				BSTRX[BaseItemCount + 3] = m_NotificationNodeID;
			}

			if (BSTRX.Items.Length < BaseItemCount + 5)
			{
				// When the slot is appended the field is cleared first, so the stored value and
				// the in-memory value stay the same.
				m_NotificationNodeInstanceID = string.Empty;
				BSTRX.ItemList.Add(m_NotificationNodeInstanceID);
			}
			else
			{
				BSTRX[BaseItemCount + 4] = m_NotificationNodeInstanceID;
			}

			if (BSTRX.Items.Length < BaseItemCount + 7)
			{
				// As above, the code and subject are cleared before they are appended, which also
				// makes IsExtentionFormat false afterwards.
				NotificationCD = string.Empty;
				Subject = string.Empty;
				BSTRX.ItemList.Add(NotificationCD);
				BSTRX.ItemList.Add(Subject);
			}
			else
			{
				BSTRX[BaseItemCount + 5] = NotificationCD;
				BSTRX[BaseItemCount + 6] = Subject;
			}

			if (BSTRX.Items.Length < BaseItemCount + 8)
			{
				// The placeholder list is emptied and its slot holds an empty string, which the
				// reader turns into zero placeholders.
				AlterStrings = new AlterString[0];
				BSTRX.ItemList.Add(string.Empty);
			}
			else
			{
				// Packs each placeholder's EncodeString into a nested BSTRX, one item each, and
				// stores its Plain text in slot + 7.
				BSTRX altBstrx = new BSTRX(AlterStrings.Length);
				for (int idx = 0; idx < AlterStrings.Length; idx++)
				{
					altBstrx[idx] = AlterStrings[idx].EncodeString;
				}
				BSTRX[BaseItemCount + 7] = altBstrx.Plain;
			}
		}

		/// <summary>
		/// Shortens the subject and body to the configured maximum UTF-8 byte lengths, each with
		/// its configured overflow string; placeholders and other fields keep their length.
		/// </summary>
		public override void ShrinkData()
		{
			Subject = ConvertMethod.ShrinkTextUseByteLength(Subject, INIMonitorData.INIInstance.OverflowString_Message_Subject, INIMonitorData.INIInstance.MaximumByteLengthInUTF8_Message_Subject);
			m_MessageText = ConvertMethod.ShrinkTextUseByteLength(m_MessageText, INIMonitorData.INIInstance.OverflowString_Message_Body, INIMonitorData.INIInstance.MaximumByteLengthInUTF8_Message_Body);
		}
		#endregion

		#region other functions
		/// <summary>
		/// A non-empty notification code takes priority; otherwise the default node-link or
		/// owner-link code is used.
		/// </summary>
		public string GetMessageCD(SystemMessageVersionCode inSystemMessageVersion)
		{
			if (IsExtentionFormat)
			{
				return NotificationCD;
			}
			else
			{
				return GetDefaultMessageCD(inSystemMessageVersion);
			}
		}

		public string GetDefaultMessageCD(SystemMessageVersionCode inSystemMessageVersion)
		{
			// Owner-linked records use the owner-link code and all others use the node-link code.
			if (OwnerLinkMonitorRec)
				return MessageCD_OwnerLink;
			else
				return MessageCD_NodeLink;
		}

		/// <summary>
		/// General gives one placeholder that maps the given key to MessageText, Node gives the
		/// stored placeholders, and System or any other type gives an empty array.
		/// </summary>
		public AlterString[] GetAlterStrings4MNTMessageBase(string inGeneralMessageKey)
		{
			if (MessageCDType == MessageCDTypeCode.General)
			{
				return new AlterString[] 
				{
				new AlterString(inGeneralMessageKey, MessageText),
				};
			}
			else if (MessageCDType == MessageCDTypeCode.Node)
			{
				return AlterStrings;
			}
			else
			{
				return new AlterString[] 
				{
				};
			}
		}

		/// <summary>
		/// Only the message text is cleaned here, with the multi-line cleanup; subject,
		/// notification code and identity fields are left as they are.
		/// </summary>
		public override void CleanupData()
		{
			base.CleanupData();
			m_MessageText = ConvertMethod.CleanupString_MultiLine(m_MessageText);

		}
		#endregion
		#endregion

    }
}

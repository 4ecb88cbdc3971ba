/*
 * Holds a message code with its subject and body, and lets a template wrap either text. Each
 * Replace method puts the current value in place of the %Subject% or %Body% symbol in the template
 * and stores the result. When the template is only that symbol, the value stays unchanged. Calling
 * a method twice wraps the already wrapped text again.
 */
using System.Collections.Generic;

using lorrevia.com.Bridge.Common;

namespace lorrevia.com.UCS.Monitor
{
    /// <summary>メッセージ定数オブジェクト</summary>
    public class MessageConstantObject
    {
        /// <summary>メッセージCD</summary>
        public string MessageCD { get; private set; }
        /// <summary>件名</summary>
        public string Subject { get; private set; }
        /// <summary>本文</summary>
        public string Body { get; private set; }

        /// <summary>件名をテンプレートに置き換え</summary>
        /// <param name="inTemplateSubject">件名テンプレート</param>
        public void ReplaceSubject4Template(string inTemplateSubject)
        {
            // A template equal to "%Subject%", compared ignoring case, would only reproduce the
            // subject, so it is skipped. For example, the template "[Monitor] %Subject%" with the
            // subject "Disk full" gives "[Monitor] Disk full".
            if (string.Compare(inTemplateSubject, "%Subject%", true) == 0)
            {
                return;
            }
            Dictionary<string, string> dictionary = new Dictionary<string,string>();
            dictionary.Add("%Subject%", Subject);
            Subject = ConvertMethod.StringReplace(inTemplateSubject, dictionary, true);
        }

        /// <summary>本文をテンプレートに置き換え</summary>
        /// <param name="inTemplateBody">本文テンプレート</param>
        public void ReplaceBodyTemplate(string inTemplateBody)
        {
            // Same rule for the body: a template that is only "%Body%", in any letter case, leaves
            // Body as it is.
            if (string.Compare(inTemplateBody, "%Body%", true) == 0)
            {
                return;
            }
            Dictionary<string, string> dictionary = new Dictionary<string, string>();
            dictionary.Add("%Body%", Body);
            Body = ConvertMethod.StringReplace(inTemplateBody, dictionary, true);
        }

        /// <summary>コンストラクタ</summary>
        /// <param name="inMessageCD">メッセージCD</param>
        /// <param name="inSubject">件名</param>
        /// <param name="inBody">本文</param>
        public MessageConstantObject(string inMessageCD, string inSubject, string inBody)
        {
            MessageCD = inMessageCD;
            Subject = inSubject;
            Body = inBody;
        }

    }
}

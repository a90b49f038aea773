// OpenPop.NET の代替（スタブ）：OpenPop.Mime.Header.MessageHeader / RfcMailAddress
// ヘッダーの解析（エンコードされた件名の復号、日付・アドレスの解析）は MimeKit に任せる。
using System;
using System.Collections.Specialized;
using System.Linq;
using MimeKit;

namespace OpenPop.Mime.Header
{
    /// <summary>
    /// メールのヘッダー（MimeKit の解析結果を保持）
    /// </summary>
    public class MessageHeader
    {
        internal MessageHeader(MimeMessage mime)
        {
            Subject = mime.Subject;
            MailboxAddress from = mime.From.Mailboxes.FirstOrDefault();
            From = (from == null) ? null : new RfcMailAddress(from.Address);
            // 送信日時は OpenPop と同じく UTC
            DateSent = mime.Date.UtcDateTime;
            MessageId = mime.MessageId;
            // X- で始まるヘッダー（X-PatientID など）を名前で引けるようにする
            UnknownHeaders = new NameValueCollection();
            // Only X- headers are collected here, whereas OpenPop's UnknownHeaders holds every
            // header it does not map to a property of its own.
            foreach (MimeKit.Header header in mime.Headers.Where(h => h.Field.StartsWith("X-", StringComparison.OrdinalIgnoreCase)))
            {
                UnknownHeaders.Add(header.Field, header.Value);
            }
        }

        /// <summary>件名（復号済み）</summary>
        public string Subject { get; private set; }

        /// <summary>差出人</summary>
        public RfcMailAddress From { get; private set; }

        /// <summary>送信日時（UTC）</summary>
        public DateTime DateSent { get; private set; }

        /// <summary>Message-ID（&lt;&gt; なし）</summary>
        public string MessageId { get; private set; }

        /// <summary>X- ヘッダー</summary>
        public NameValueCollection UnknownHeaders { get; private set; }
    }

    /// <summary>
    /// メールアドレス
    /// </summary>
    public class RfcMailAddress
    {
        internal RfcMailAddress(string address)
        {
            Address = address;
        }

        /// <summary>メールアドレス</summary>
        public string Address { get; private set; }
    }
}

// OpenPop.NET の代替（スタブ）：OpenPop.Mime.Message / MessagePart
// メールの解析・書き出しは MimeKit (MimeKit.MimeMessage) に任せる。
// MimeKit 4 には System.Net.Mail.MailMessage への変換が無いため ToMailMessage はここで組み立てる。
using System.IO;
using System.Linq;
using MimeKit;
using OpenPop.Mime.Header;

namespace OpenPop.Mime
{
    /// <summary>
    /// メール（MimeKit へ委譲）
    /// </summary>
    public class Message
    {
        /// <summary>委譲先の MimeKit メッセージ</summary>
        private readonly MimeMessage mime;

        internal Message(MimeMessage mime)
        {
            this.mime = mime;
            this.Headers = new MessageHeader(mime);
        }

        /// <summary>ヘッダー</summary>
        public MessageHeader Headers { get; private set; }

        /// <summary>ストリームからメールを読み込む</summary>
        public static Message Load(Stream messageStream)
        {
            return new Message(MimeMessage.Load(messageStream));
        }

        /// <summary>最初の text/plain パートを返す（無ければnull）</summary>
        public MessagePart FindFirstPlainTextVersion()
        {
            TextPart part = mime.BodyParts.OfType<TextPart>().FirstOrDefault(p => p.IsPlain);
            return (part == null) ? null : new MessagePart(part);
        }

        /// <summary>メールをそのままの形式（改行はCRLF）でストリームに書き出す</summary>
        public void Save(Stream messageStream)
        {
            // Saving here re-serialises the message through MimeKit with CRLF line ends, whereas
            // OpenPop's Save writes back the raw bytes it received.
            FormatOptions options = FormatOptions.Default.Clone();
            options.NewLineFormat = NewLineFormat.Dos;
            mime.WriteTo(options, messageStream);
        }

        /// <summary>System.Net.Mail.MailMessage に変換する（差出人・宛先・件名・本文）</summary>
        public System.Net.Mail.MailMessage ToMailMessage()
        {
            // Only the first From address, the To addresses, the subject and the plain-text body
            // are copied. OpenPop's ToMailMessage also carries CC, BCC, reply-to, HTML views and
            // attachments.
            var mail = new System.Net.Mail.MailMessage();
            MailboxAddress from = mime.From.Mailboxes.FirstOrDefault();
            if (from != null)
            {
                mail.From = new System.Net.Mail.MailAddress(from.Address, from.Name);
            }
            foreach (MailboxAddress to in mime.To.Mailboxes)
            {
                mail.To.Add(new System.Net.Mail.MailAddress(to.Address, to.Name));
            }
            mail.Subject = mime.Subject;
            MessagePart plainText = FindFirstPlainTextVersion();
            if (plainText != null)
            {
                mail.Body = plainText.GetBodyAsText();
            }
            return mail;
        }
    }

    /// <summary>
    /// メールのパート（MimeKit の TextPart へ委譲）
    /// </summary>
    public class MessagePart
    {
        private readonly TextPart part;

        internal MessagePart(TextPart part)
        {
            this.part = part;
        }

        /// <summary>本文を文字セットに従って復号した文字列</summary>
        public string GetBodyAsText()
        {
            return part.Text;
        }
    }
}

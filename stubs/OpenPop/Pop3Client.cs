// OpenPop.NET の代替（スタブ）：OpenPop.Pop3.Pop3Client
// OpenPop.NET は NuGet から入手できないため、POP3 の通信は MailKit (MailKit.Net.Pop3.Pop3Client) に任せる。
// プロジェクトのコードが呼ぶメンバーだけを持つ。
using System;
using System.Net.Sockets;
using MailKit.Security;
using OpenPop.Mime;
using OpenPop.Mime.Header;
using OpenPop.Pop3.Exceptions;

namespace OpenPop.Pop3
{
    /// <summary>
    /// POP3クライアント（MailKit へ委譲）
    /// </summary>
    public class Pop3Client : IDisposable
    {
        /// <summary>委譲先の MailKit クライアント</summary>
        private readonly MailKit.Net.Pop3.Pop3Client client = new MailKit.Net.Pop3.Pop3Client();

        /// <summary>POP3サーバーに接続する（useSsl は接続直後からSSL）</summary>
        public void Connect(string hostname, int port, bool useSsl)
        {
            try
            {
                // 接続は同期のソケットで行う（呼び出し元のタイマーがスレッドプールを塞いでいても待たされないように）
                Socket socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
                try
                {
                    socket.Connect(hostname, port);
                }
                catch (SocketException)
                {
                    socket.Dispose();
                    throw;
                }
                client.Connect(socket, hostname, port, useSsl ? SecureSocketOptions.SslOnConnect : SecureSocketOptions.None);
            }
            catch (Exception e) when (e is SocketException || e is TimeoutException)
            {
                // サーバーに到達できない
                throw new PopServerNotFoundException(string.Format("{0}:{1} に接続できません。{2}", hostname, port, e.Message), e);
            }
        }

        /// <summary>ユーザー名とパスワードで認証する</summary>
        public void Authenticate(string username, string password)
        {
            // Wrong credentials reach the caller as MailKit's AuthenticationException, not as the
            // InvalidLoginException that OpenPop throws.
            client.Authenticate(username, password);
        }

        /// <summary>メール数を取得する</summary>
        public int GetMessageCount()
        {
            return client.GetMessageCount();
        }

        /// <summary>メールを取得する（番号は1始まり、MailKit は0始まり）</summary>
        public Message GetMessage(int messageNumber)
        {
            return new Message(client.GetMessage(messageNumber - 1));
        }

        /// <summary>メールのヘッダーだけを取得する（番号は1始まり）</summary>
        public MessageHeader GetMessageHeaders(int messageNumber)
        {
            using (var stream = client.GetStream(messageNumber - 1, true))
            {
                return new MessageHeader(MimeKit.MimeMessage.Load(stream));
            }
        }

        /// <summary>メールに削除の印を付ける（番号は1始まり、QUIT で削除される）</summary>
        public void DeleteMessage(int messageNumber)
        {
            client.DeleteMessage(messageNumber - 1);
        }

        /// <summary>セッションを終了（QUIT）して削除を確定する</summary>
        public void Dispose()
        {
            if (client.IsConnected)
            {
                client.Disconnect(true);
            }
            client.Dispose();
        }
    }
}

/*
 * Sends mail over SMTP and reads or deletes mail over POP3 using the server settings in a
 * MailConfig. The SmtpClient is built on the first send and reused afterwards, so the SMTP
 * settings are read only once per instance; Dispose releases it. Each POP3 operation opens and
 * closes its own connection. Because of that, DeleteMessage finds a message by its Message-ID
 * header rather than by the number it had when fetched. When PopBeforeSmtp is set, every send
 * first logs in to the POP3 server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Mail;
using OpenPop.Pop3;
using OpenPop.Mime;
using MailMessageExtension;

namespace Rise.MiviLia.Mail
{
    public class MailClient : IDisposable
    {
        /// <summary>
        /// 設定情報を取得します。
        /// </summary>
        public MailConfig Config { get; private set; }

        /// <summary>
        /// 匿名のインスタンスが作成されるのを防ぎます。
        /// </summary>
        private MailClient(){ }

        /// <summary>
        /// MailClient クラスの新しいインスタンスを初期化します。
        /// </summary>
        /// <param name="config">Smtp・Popサーバーの設定情報</param>
        public MailClient(MailConfig config)
        {
            // The SMTP fields of this config are applied only when the first send builds the
            // SmtpClient, so changing them afterwards does not affect this instance.
            this.Config = config;

            //SMTPサーバーがサーバー証明書を検証するためのコールバックメソッドを設定します。
            ServicePointManager.ServerCertificateValidationCallback = OnRemoteCertificateValidationCallback;
        }

        /// <summary>
        /// リソースを解放します。
        /// </summary>
        public void Dispose()
        {
            // POP3 connections are closed by their own using blocks, so only the SmtpClient needs
            // releasing here; it is still null if nothing was sent.
            if (this.smtpClient != null)
            {
                this.smtpClient.Dispose();
            }
        }


        private System.Net.Mail.SmtpClient smtpClient;

        /// <summary>
        /// Smtpサーバーへの認証を行います。
        /// </summary>
        private void SmtpAuthenticate()
        {
            // SendMail calls this only while smtpClient is null, so the client is created and
            // configured exactly once.
            if (this.smtpClient == null)
            {
                this.smtpClient = new System.Net.Mail.SmtpClient();
             
            }

            smtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
            smtpClient.Host = Config.SmtpServer;
            smtpClient.Port = Config.SmtpPort;
            smtpClient.EnableSsl = Config.SmtpSSL;

            // SMTP認証
            if (Config.SmtpAuthentication)
            {
                // User name and password fall back to the POP3 values independently. For example,
                // an empty SmtpUserId with a set SmtpPassword logs in as PopUserId with
                // SmtpPassword.
                string userid = (string.IsNullOrEmpty(Config.SmtpUserId)) ? Config.PopUserId : Config.SmtpUserId;
                string password = (string.IsNullOrEmpty(Config.SmtpPassword)) ? Config.PopPassword : Config.SmtpPassword;
                smtpClient.Credentials = new NetworkCredential(userid, password);
            }
        }

        /// <summary>
        /// メールを送信する
        /// </summary>
        /// <param name="subject">件名</param>
        /// <param name="to">送信先メールアドレス</param>
        /// <param name="body">本文</param>
        /// <param name="isHtml">本文をHTMLとして扱う</param>
        public void SendMail(string subject, string to, string body, bool isHtml = false)
        {
            // From uses Config.MailAddress with Config.Sender as display name. The message is
            // disposed once the send below returns.
            using (MailMessage mail = new MailMessage())
            {
                mail.From = new MailAddress(Config.MailAddress, Config.Sender);
                mail.To.Add(to);
                mail.Subject = subject;
                mail.Body = body;
                mail.IsBodyHtml = isHtml;

                SendMail(mail);
            }
        }

        /// <summary>
        /// 構築済みのメッセージオブジェクトを使用してメールを送信する
        /// </summary>
        /// <param name="msg">メッセージ</param>
        public void SendMail(MailMessage msg)
        {
            //初回送信時にSMTPサーバーへの接続のためのクライアント方法を設定する
            if (this.smtpClient == null)
            {
                this.SmtpAuthenticate();
            }



            //Pop Before Smtp認証 ※ Pop接続を確認できれば、Smtpは使えるようになる
            if (Config.PopBeforeSmtp)
            {
                // A fresh POP3 login before each send serves servers that allow SMTP only after a
                // recent POP3 login. If connecting or authenticating throws, the mail is not sent.
                using (Pop3Client pop = new Pop3Client())
                {
                    pop.Connect(Config.PopServer, Config.PopPort, Config.PopSSL);
                    pop.Authenticate(Config.PopUserId, Config.PopPassword);
                }
            }            

            
            //メールを送信する
            this.smtpClient.Send(msg);
        }

        /// <summary>
        /// 指定したMessage-IDを持つメッセージを削除する
        /// </summary>
        /// <param name="messageId">削除するメッセージに付与されている一意なID</param>
        public void DeleteMessage(string messageId)
        {
            // This is a new session, so message numbers from an earlier fetch are not relied on;
            // the target is found by comparing Message-ID headers.
            using (Pop3Client client = new Pop3Client())
            {

                client.Connect(Config.PopServer, Config.PopPort, Config.PopSSL);

                //Pop3サーバーへ認証情報を送る
                client.Authenticate(Config.PopUserId, Config.PopPassword);

                //メール数を確認
                int count = client.GetMessageCount();

                if ((0 >= count))
                {
                    return;
                }
                
                //末尾から順に
                for (int i = count; i > 0; i--)
                {
                    // Every message with an equal Message-ID is marked, so duplicates are all
                    // deleted; POP3 numbers run from 1 to count.
                    if (client.GetMessageHeaders(i).MessageId == messageId)
                    {
                        // Under POP3, DELE only marks a message; the server removes it when the
                        // session ends with QUIT.
                        client.DeleteMessage(i);
                    }
                }
            }
        }

        /// <summary>
        /// 保管されているメッセージを全て取得する
        /// </summary>
        /// <returns>読み込んだメールのリスト</returns>
        public List<Message> FetchAllMessages()
        {
            // Stays null when the mailbox is empty, so callers must check for null as well as for
            // an empty list.
            List<Message> allMessages = null;

            using (Pop3Client client = new Pop3Client())
            {
         
                client.Connect(Config.PopServer, Config.PopPort, Config.PopSSL);
            
                //Pop3サーバーへ認証情報を送る
                client.Authenticate(Config.PopUserId, Config.PopPassword);
           
                //メール数を確認
                int count = client.GetMessageCount();

                //メール数確認
                if ((0 < count))
                {

                //格納先を用意
                    allMessages = new List<Message>(count);

                //末尾から順に
                for (int i = count; i > 0 ; i--)
                    {
                        // Messages are added from the highest number down, so with count 3 the
                        // list holds messages 3, 2, 1.
                        allMessages.Add(client.GetMessage(i));
                    }
                }
            }

            return allMessages;
        }

        /// <summary>
        /// SMTPサーバーがサーバー証明書を検証するために呼び出すコールバックメソッドです。
        /// 証明書にエラーがない場合のみtrueを返します。
        /// </summary>
        /// <param name="sender">要求側を識別する Object</param>
        /// <param name="certificate">証明書を含む X509Certificate</param>
        /// <param name="chain">X509Chain</param>
        /// <param name="sslPolicyErrors">SslPolicyErrors 列挙体の値の一部</param>
        /// <returns></returns>
        bool OnRemoteCertificateValidationCallback(
            object sender,
            System.Security.Cryptography.X509Certificates.X509Certificate certificate,
            System.Security.Cryptography.X509Certificates.X509Chain chain,
            System.Net.Security.SslPolicyErrors sslPolicyErrors)
        {
            // Accepts a certificate only when there are no policy errors. The constructor installs
            // this on the static ServicePointManager, so it applies to every connection in the
            // process that uses ServicePointManager.
            return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
        } 
    }
}

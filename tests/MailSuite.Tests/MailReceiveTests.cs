/*
 * Runs MailReceive against the local POP3 and SMTP servers. Test mail is dropped straight into the
 * Maildir, and the receive settings are saved to the registry around each test. The test then
 * polls the mailbox or the receive log until the expected replies or error appear. MailReceive is
 * started and stopped inside WithReceiveConfig, so the saved settings are in place while it runs
 * and are put back afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Microsoft.Win32;
using Rise.MiviLia.Log;
using Rise.MiviLia.Mail;
using Xunit;

namespace MailSuite.Tests
{
    /// <summary>MailReceive をローカルの POP3/SMTP サーバーに対して動かす（設定は ReceiveConfig.Save でレジストリへ）</summary>
    public class MailReceiveTests
    {
        /// <summary>
        /// Every reply in the first test is expected to carry this text in its body.
        /// </summary>
        private const string EXPIRED = "保守契約が切れているため本機能をご利用いただけません。";

        /// <summary>受信設定をこのテストのデータベースに向けて保存し、終了後に元へ戻す</summary>
        private static void WithReceiveConfig(string database, ushort popPort, Action action)
        {
            ReceiveConfig config = ReceiveConfig.Instance;
            // Loaded first so the database folder, POP port and receive span can be put back
            // afterwards; these three are the only settings restored.
            config.Load();
            string oldFolder = config.DatabaseFolder;
            ushort oldPort = config.PopPort;
            ushort oldSpan = config.ReceiveSpan;
            config.DatabaseFolder = database;
            config.MailAddress = "clinic@localhost";
            config.PopServer = config.SmtpServer = "127.0.0.1";
            config.PopPort = popPort;
            config.PopUserId = "clinic@localhost";
            config.PopPassword = "secret";
            config.SmtpPort = 2525;
            config.ReceiveSpan = 1;
            config.Save();
            // This is the same folder that Log reads, so receive log lines can be asserted.
            LogFile.Instance.LogFolder = Path.Combine(database, "Mail", "Log", "Receive");
            try
            {
                action();
            }
            finally
            {
                config.DatabaseFolder = oldFolder;
                config.PopPort = oldPort;
                config.ReceiveSpan = oldSpan;
                // Runs in finally so that a failing test still restores the registry settings the
                // programs share.
                config.Save();
            }
        }

        /// <summary>メールボックスに直接メールを置く</summary>
        private static void Deliver(string id, string subject, string body)
        {
            // The subject is sent as a UTF-8 base64 encoded word so Japanese text survives. An
            // empty subject gives an empty encoded word.
            string mail = "From: owner@localhost\r\nTo: clinic@localhost\r\nMessage-ID: <" + id + "@localhost>\r\n" +
                "Subject: =?utf-8?B?" + Convert.ToBase64String(Encoding.UTF8.GetBytes(subject)) + "?=\r\n" +
                "MIME-Version: 1.0\r\nContent-Type: text/plain; charset=utf-8\r\n\r\n" + body + "\r\n";
            // Writing into Maildir/new makes the mail visible to the POP server without going
            // through SMTP.
            File.WriteAllText(Path.Combine(TestInstall.MailDir, "new", id + ".eml"), mail);
        }

        private static string Log(string database)
        {
            string folder = Path.Combine(database, "Mail", "Log", "Receive");
            // Joins the text of every log file. It returns "" while the folder doesn't exist yet,
            // so polling with Contains doesn't throw.
            return Directory.Exists(folder) ? string.Concat(Directory.GetFiles(folder).Select(File.ReadAllText)) : "";
        }

        private static MimeKit.MimeMessage[] Mails()
        {
            // Reads both new and cur, as the server may move mail it has handed out into cur.
            return new[] { "new", "cur" }.SelectMany(s => Directory.GetFiles(Path.Combine(TestInstall.MailDir, s)))
                .Select(f => MimeKit.MimeMessage.Load(f)).ToArray();
        }

        private static string[] Subjects()
        {
            return Mails().Select(m => m.Subject).OrderBy(s => s, StringComparer.Ordinal).ToArray();
        }

        private static void WaitFor(Func<bool> condition)
        {
            // Polls up to 300 times at 100 ms, about 30 seconds, and returns quietly on timeout;
            // the assertions that follow decide the result.
            for (int i = 0; i < 300 && !condition(); i++)
            {
                Thread.Sleep(100);
            }
        }

        [Fact]
        public void RepliesBehindTheLicenceCheckAndDeletesHandledMails()
        {
            string database = TestInstall.CreateDatabase(Path.Combine(Path.GetTempPath(), "mailsuite-receive-" + Guid.NewGuid().ToString("N")));
            TestInstall.ClearMailbox();
            Deliver("menu", "", "");
            Deliver("table", "予約簿", "2026/12/21");
            Deliver("free", "予約空き状況", "2026/12/21");
            Deliver("contact", "連絡メール", "明日伺います。");
            Deliver("licence", "保守更新", "KEY-0000");

            // 1110 is the POP port of the local server.
            WithReceiveConfig(database, 1110, () =>
            {
                // パスワードは暗号化して保存され、読み込みで元に戻る
                string stored = (string)Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Rise\OD-Works2\MailReceive").GetValue("PopPassword");
                Assert.NotEqual("secret", stored);

                MailReceive receive = new MailReceive();
                receive.Start();
                Assert.Equal("secret", ReceiveConfig.Instance.PopPassword);
                // Expects four replies: three "Re:" answers, "メニュー" for the mail with the empty
                // subject, and none for the licence mail.
                WaitFor(() => Subjects().SequenceEqual(new[] { "Re: 予約空き状況", "Re: 予約簿", "Re: 連絡メール", "メニュー" }));
                receive.Stop();
                Assert.True(receive.IsStopped);
            });

            // 処理したメールはサーバーから削除され、返信だけが残る（保守更新には返信しない）
            Assert.Equal(new[] { "Re: 予約空き状況", "Re: 予約簿", "Re: 連絡メール", "メニュー" }, Subjects());
            MimeKit.MimeMessage[] mails = Mails();
            Assert.All(mails, m => Assert.Contains(EXPIRED, m.HtmlBody ?? m.TextBody));
            Assert.Contains("ライセンスキーの登録に失敗しました。", Log(database));
            Assert.False(Directory.Exists(Path.Combine(database, "Mail", "Communication")));
        }

        [Fact]
        public void PopServerFailureIsLogged()
        {
            string database = TestInstall.CreateDatabase(Path.Combine(Path.GetTempPath(), "mailsuite-receive-" + Guid.NewGuid().ToString("N")));
            // Nothing listens on port 1, so every connection attempt fails.
            WithReceiveConfig(database, 1, () =>
            {
                MailReceive receive = new MailReceive();
                receive.Start();
                WaitFor(() => Log(database).Contains("POPサーバーへの接続に失敗しました。"));
                receive.Stop();
            });
            Assert.Contains("[ERROR]  - POPサーバーへの接続に失敗しました。", Log(database));
        }
    }
}

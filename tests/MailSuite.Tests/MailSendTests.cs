/*
 * Runs MailSend.exe and MailDraft.exe as separate Mono processes inside a TestInstall. Each case
 * checks the exit code, the local mailbox, the saved .eml files and the sent-and-received history.
 * Settings are changed by writing GlobalSetting.ini between runs, so later runs in a test see
 * everything earlier steps set. MailDraft writes drafts to Mail/Draft, and MailSend /EML sends
 * them, recording each item ID in that folder's send.log.
 */
using System;
using System.IO;
using System.Linq;
using Rise.MiviLia.Database;
using Rise.MiviLia.Database.Table;
using Rise.MiviLia.Utility;
using Xunit;

namespace MailSuite.Tests
{
    /// <summary>MailSend / MailDraft をプロセスとして一時インストールで実行する</summary>
    public class MailSendTests
    {
        /// <summary>
        /// Reads the decoded Subject header through OpenPop's Message type.
        /// </summary>
        private static string Subject(OpenPop.Mime.Message message)
        {
            return message.Headers.Subject;
        }

        /// <summary>保存されたメールの件名と差出人名は与えたとおりに読める</summary>
        private static void AssertSaved(string file, string subject)
        {
            OpenPop.Mime.Message message = TestInstall.LoadMessage(file);
            Assert.Equal(subject, Subject(message));
            // Every saved mail carries this sender display name, although no argument in these
            // tests sets a sender.
            Assert.Equal("さくら動物病院", message.ToMailMessage().From.DisplayName);
        }

        [Fact]
        public void SendsMailAndNumbersHistory()
        {
            using (TestInstall install = new TestInstall())
            {
                for (int i = 1; i <= 2; i++)
                {
                    // Two runs let the numbering be traced. The comma-separated /TO gives one mail
                    // with two recipients, and the arguments are passed without quotes.
                    ProcessResult result = install.Mono("MailSend.exe", "/TO:a@localhost,b@localhost /SUBJECT:診察のご案内 " + i + " /BODY:明日は10時からです。 /PATIENTID:P01 /STAFFID:S01");
                    // The process output and error become the failure message.
                    Assert.True(result.ExitCode == 0, result.Output + result.Error);
                }

                OpenPop.Mime.Message[] messages = TestInstall.MailboxMessages();
                // The subjects are sorted before comparing because mailbox file order isn't fixed.
                Assert.Equal(new[] { "診察のご案内 1", "診察のご案内 2" }, messages.Select(Subject).OrderBy(s => s));
                // Both mails have the same body, so whichever is first will do.
                Assert.Equal("明日は10時からです。", messages[0].FindFirstPlainTextVersion().GetBodyAsText().Trim());
                Assert.Equal(2, messages[0].ToMailMessage().To.Count);

                // 送信したメールは患者フォルダーにメール番号で保存される
                string patientFolder = Path.Combine(install.Database, "Mail", "P01");
                // Mail numbers are ten zero-padded digits: 1 for the first run and 2 for the
                // second.
                Assert.Equal(new[] { "0000000001.eml", "0000000002.eml" }, Directory.GetFiles(patientFolder).Select(Path.GetFileName).OrderBy(s => s));
                AssertSaved(Path.Combine(patientFolder, "0000000002.eml"), "診察のご案内 2");

                // 送受信履歴の最後の行
                using (DbCall db = new DbCall(install.Database, EngineType.SQLite))
                {
                    Assert.Equal(0, db.Open(DbSpec.No.SentAndReceived, 0));
                    object data = new object();
                    // Reading Previous from key "9999999999", above any ten-digit ID, yields the
                    // last record. A return of 0 means success.
                    Assert.Equal(0, db.GetData(DbSpec.No.SentAndReceived, DbCall.GetDataType.Previous, ref data, typeof(SENTANDRECEIVED), new SENTANDRECEIVED_KEY1 { ID = "9999999999" }, 0));
                    SENTANDRECEIVED last = (SENTANDRECEIVED)data;
                    // The last record is the second send: ID and mail number are both 0000000002,
                    // and the patient and staff IDs come from the arguments.
                    Assert.Equal("0000000002", last.ID);
                    Assert.Equal("0000000002", last.MailNo);
                    Assert.Equal("P01", last.PatientID);
                    Assert.Equal("S01", last.StaffID);
                }
            }
        }

        [Fact]
        public void HelpAndErrors()
        {
            using (TestInstall install = new TestInstall())
            {
                ProcessResult help = install.Mono("MailSend.exe", "/?");
                Assert.Equal(0, help.ExitCode);
                Assert.Contains("/EML:[File or Dir]", help.Output);

                ProcessResult syntax = install.Mono("MailSend.exe", "");
                // Running with no arguments at all is a syntax error with exit code 160.
                Assert.Equal(160, syntax.ExitCode);
                Assert.Contains("コマンドの構文が誤っています。", syntax.Output);

                ProcessResult noTo = install.Mono("MailSend.exe", "/SUBJECT:件名 /BODY:本文");
                // A missing /TO also gives 160.
                Assert.Equal(160, noTo.ExitCode);

                ProcessResult noPath = install.Mono("MailSend.exe", "/EML:" + Path.Combine(install.Root, "none"));
                // An /EML path that doesn't exist gives exit code 3.
                Assert.Equal(3, noPath.ExitCode);

                // 送受信履歴のファイルが無い場合は送信後に履歴の保存で失敗する
                File.Delete(Path.Combine(install.Database, DbSpec.BtrFiles[DbSpec.No.SentAndReceived]));
                ProcessResult noHistory = install.Mono("MailSend.exe", "/TO:a@localhost /SUBJECT:件名 /BODY:本文 /PATIENTID:P01 /STAFFID:S01");
                Assert.Equal(162, noHistory.ExitCode);
                // The mail was still delivered before the history save failed with 162.
                Assert.Single(TestInstall.Mailbox());

                // 送信できない場合はログに残して終了コード161
                IniFileUtility.Instance.SetProfileInt("EMail", "SMTP_Port", 2, install.IniFile);
                ProcessResult sendError = install.Mono("MailSend.exe", "/TO:a@localhost /SUBJECT:件名 /BODY:本文");
                // Nothing listens on SMTP port 2, so the send fails with 161.
                Assert.Equal(161, sendError.ExitCode);
                // Single requires exactly one file in the send log folder; it holds the error line
                // with an empty source.
                string log = Directory.GetFiles(Path.Combine(install.Database, "Mail", "Log", "Send")).Select(File.ReadAllText).Single();
                Assert.Contains("[ERROR]  - メールの送信に失敗しました。", log);
            }
        }

        [Fact]
        public void SendOptions()
        {
            using (TestInstall install = new TestInstall())
            {
                // POP before SMTP、SMTP認証（ID・パスワードの省略時は受信用を使う）
                IniFileUtility.Instance.SetProfileInt("EMail", "POPBeforeSMTP", 1, install.IniFile);
                // POPBeforeSMTP and SmtpAttach stay on for every later send in this test.
                IniFileUtility.Instance.SetProfileInt("EMail", "SmtpAttach", 1, install.IniFile);
                Assert.Equal(0, install.Mono("MailSend.exe", "/TO:a@localhost /SUBJECT:認証 /BODY:本文").ExitCode);

                // POP3 over SSL のポートにも POP before SMTP でログインする（サーバーの自己署名証明書は子プロセスだけが信頼する）
                string mailServer = Path.GetDirectoryName(TestInstall.MailDir);
                string certificate = Path.Combine(mailServer, "pop3s.crt");
                string trust = Directory.CreateDirectory(Path.Combine(install.Root, ".mono", "new-certs", "Trust")).FullName;
                // The certificate is stored under its OpenSSL subject hash plus ".0", in a trust
                // folder under install.Root. The child process reaches that folder through
                // XDG_CONFIG_HOME.
                File.Copy(certificate, Path.Combine(trust, TestInstall.Run("openssl", "x509 -hash -noout -in " + certificate).Output.Trim() + ".0"));
                // Counts TLS logins by the clinic user. The count taken before the send lets the
                // check ignore earlier logins.
                Func<int> tlsLogins = () => File.ReadAllLines(Path.Combine(mailServer, "dovecot.log")).Count(l => l.Contains("Login: user=<clinic@localhost>") && l.Contains(", TLS,"));
                int logins = tlsLogins();
                IniFileUtility.Instance.SetProfileInt("EMail", "POP_SSL", 1, install.IniFile);
                IniFileUtility.Instance.SetProfileInt("EMail", "POP3_Port", 1995, install.IniFile);
                string configHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
                // The child process inherits this variable, so setting it just for this run is
                // enough; finally restores it for later tests.
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", install.Root);
                try
                {
                    Assert.Equal(0, install.Mono("MailSend.exe", "/TO:a@localhost /SUBJECT:SSL /BODY:本文").ExitCode);
                }
                finally
                {
                    Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
                }
                // Exactly one new TLS login shows that the POP-before-SMTP step went over SSL on
                // port 1995.
                Assert.Equal(logins + 1, tlsLogins());
                IniFileUtility.Instance.SetProfileInt("EMail", "POP_SSL", 0, install.IniFile);
                // Switches back to plain POP on 1110 so the remaining sends don't need the trust
                // folder.
                IniFileUtility.Instance.SetProfileInt("EMail", "POP3_Port", 1110, install.IniFile);

                // 認証に失敗すると送信できない
                IniFileUtility.Instance.SetProfileString("EMail", "SmtpUserId", "clinic@localhost", install.IniFile);
                IniFileUtility.Instance.SetProfileString("EMail", "SmtpPassword", "wrong", install.IniFile);
                // With POP before SMTP still on, the wrong SMTP password alone makes the send fail
                // with 161.
                Assert.Equal(161, install.Mono("MailSend.exe", "/TO:a@localhost /SUBJECT:失敗 /BODY:本文").ExitCode);

                // ポート465は System.Web.Mail で送信する（本文のエンコードはUTF-8）
                IniFileUtility.Instance.SetProfileString("EMail", "SmtpPassword", "secret", install.IniFile);
                IniFileUtility.Instance.SetProfileInt("EMail", "SMTP_Port", 465, install.IniFile);
                IniFileUtility.Instance.SetProfileInt("EMail", "BodyEncodingID", 1, install.IniFile);
                // The correct password is set again, together with port 465 and BodyEncodingID 1.
                Assert.Equal(0, install.Mono("MailSend.exe", "/TO:a@localhost /SUBJECT:ポート465 /BODY:本文です").ExitCode);

                OpenPop.Mime.Message[] messages = TestInstall.MailboxMessages();
                // Only the three successful sends arrive; "失敗" does not. Ordinal order puts ASCII
                // "SSL" first, then katakana "ポ" (U+30DD), then kanji "認" (U+8A8D).
                Assert.Equal(new[] { "SSL", "ポート465", "認証" }, messages.Select(Subject).OrderBy(s => s, StringComparer.Ordinal));
                // The Japanese body decodes back unchanged.
                Assert.Equal("本文です", messages.Single(m => Subject(m) == "ポート465").FindFirstPlainTextVersion().GetBodyAsText().Trim());
            }
        }

        [Fact]
        public void DraftsAreSentFromEmlFolder()
        {
            using (TestInstall install = new TestInstall())
            {
                // Each draft stores its patient, staff and item IDs as X- headers in the saved
                // file.
                Assert.Equal(0, install.Mono("MailDraft.exe", "/TO:a@localhost /SUBJECT:下書き1 /BODY:本文1 /PATIENTID:P01 /STAFFID:S01 /ITEMID:11").ExitCode);
                Assert.Equal(0, install.Mono("MailDraft.exe", "/TO:b@localhost /SUBJECT:下書き2 /BODY:本文2 /PATIENTID:P02 /STAFFID:S01 /ITEMID:12").ExitCode);
                string draftFolder = Path.Combine(install.Database, "Mail", "Draft");
                string[] drafts = Directory.GetFiles(draftFolder, "*.eml");
                Assert.Equal(2, drafts.Length);
                // The item ID header tells the two drafts apart, since their file names are never
                // checked.
                string draft = drafts.Select(File.ReadAllText).Single(d => d.Contains("X-ItemID: 11"));
                Assert.Contains("X-PatientID: P01", draft);
                Assert.Contains("X-StaffID: S01", draft);
                foreach (string file in drafts)
                {
                    AssertSaved(file, File.ReadAllText(file).Contains("X-ItemID: 11") ? "下書き1" : "下書き2");
                }

                // /EML with a folder sends every .eml file in that folder.
                ProcessResult result = install.Mono("MailSend.exe", "/EML:" + draftFolder);
                Assert.True(result.ExitCode == 0, result.Output + result.Error);
                Assert.Empty(Directory.GetFiles(draftFolder, "*.eml"));
                // Each sent draft is removed, and its item ID is appended to send.log.
                Assert.Equal(new[] { "11", "12" }, File.ReadAllLines(Path.Combine(draftFolder, "send.log")).OrderBy(s => s));
                Assert.Equal(new[] { "下書き1", "下書き2" }, TestInstall.MailboxMessages().Select(Subject).OrderBy(s => s));
                // 送信順にメール番号が振られ、各患者フォルダーに保存される
                Assert.Equal(new[] { "0000000001.eml", "0000000002.eml" }, new[] { "P01", "P02" }
                    .SelectMany(p => Directory.GetFiles(Path.Combine(install.Database, "Mail", p))).Select(Path.GetFileName).OrderBy(s => s));
                AssertSaved(Directory.GetFiles(Path.Combine(install.Database, "Mail", "P01")).Single(), "下書き1");

                // /UNSAVE: 履歴も患者フォルダーへの保存もしない
                Assert.Equal(0, install.Mono("MailDraft.exe", "/TO:a@localhost /SUBJECT:下書き3 /BODY:本文3 /PATIENTID:P03 /STAFFID:S01 /ITEMID:13").ExitCode);
                Assert.Equal(0, install.Mono("MailSend.exe", "/EML:" + draftFolder + " /UNSAVE").ExitCode);
                Assert.Empty(Directory.GetFiles(draftFolder, "*.eml"));
                // send.log keeps earlier entries and now also lists 13.
                Assert.Contains("13", File.ReadAllLines(Path.Combine(draftFolder, "send.log")));
                Assert.False(Directory.Exists(Path.Combine(install.Database, "Mail", "P03")));
                // The two earlier drafts plus this one.
                Assert.Equal(3, TestInstall.Mailbox().Length);

                // 送信後に送受信履歴を保存できない場合は、送信できなかったファイルとして表示し終了コード161
                Assert.Equal(0, install.Mono("MailDraft.exe", "/TO:a@localhost /SUBJECT:下書き4 /BODY:本文4 /PATIENTID:P04 /STAFFID:S01 /ITEMID:14").ExitCode);
                File.Delete(Path.Combine(install.Database, DbSpec.BtrFiles[DbSpec.No.SentAndReceived]));
                ProcessResult noHistory = install.Mono("MailSend.exe", "/EML:" + draftFolder);
                // In /EML mode a failed history save exits with 161, unlike the 162 of a direct
                // send in HelpAndErrors. The draft left behind is named in the output.
                Assert.Equal(161, noHistory.ExitCode);
                Assert.Contains(Directory.GetFiles(draftFolder, "*.eml").Single(), noHistory.Output);
            }
        }
    }
}

/*
 * Tests the mail sending settings. The static Database field is initialised by Prepare, which
 * creates a uniquely named temporary database and writes a TrioV3.ini whose DATABASE points at it.
 * One test round-trips values through MailSendConfig.xml. The other drives ConfigForm through its
 * private controls and checks that cancel and an out-of-range port leave GlobalSetting.ini
 * unchanged, while OK writes only the edited values.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using MailSendConfig;
using Rise.MiviLia.Utility;
using Xunit;

namespace MailSuite.Tests
{
    /// <summary>
    /// SendConfig / SendConfig_XML / ConfigForm（テストの実行ファイル xunit.console.exe の親フォルダーの TrioV3.ini を読む）
    /// </summary>
    public class ConfigTests
    {
        /// <summary>このテスト実行で使うデータベースフォルダー（SendConfig の初回使用前に TrioV3.ini を書く）</summary>
        private static readonly string Database = Prepare();

        private static string Prepare()
        {
            // GetEntryAssembly is the runner executable, not this test assembly, so the ini goes
            // one folder above the runner. The GUID gives each run its own database.
            string entryFolder = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            string database = TestInstall.CreateDatabase(Path.Combine(Path.GetTempPath(), "mailsuite-config-" + Guid.NewGuid().ToString("N")));
            File.WriteAllText(Path.Combine(Directory.GetParent(entryFolder).FullName, "TrioV3.ini"), "[Global]\r\nDATABASE=" + database + "\r\n");
            return database;
        }

        /// <summary>
        /// Reads a non-public instance field of the form by name. A wrong name makes GetField
        /// return null, so the call throws NullReferenceException; a wrong T throws
        /// InvalidCastException.
        /// </summary>
        private static T Field<T>(ConfigForm form, string name)
        {
            return (T)typeof(ConfigForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
        }

        /// <summary>
        /// Saves through the singleton and checks that the stored POP password is not the plain
        /// text. It then clears the in-memory values and reloads, showing that Load restores and
        /// deciphers them.
        /// </summary>
        [Fact]
        public void XmlConfigIsCreatedWithEncipheredPasswords()
        {
            SendConfig_XML config = SendConfig_XML.Instance;
            string xmlFile = Path.Combine(Database, "MailSendConfig.xml");
            Assert.True(File.Exists(xmlFile));

            config.PopServer = "127.0.0.1";
            config.PopPassword = "受信の秘密";
            config.SmtpPassword = "secret";
            config.SmtpAuthentication = true;
            config.Save();
            XElement pop = XDocument.Load(xmlFile).Root.Element("Mail").Element("POP");
            Assert.NotEqual("受信の秘密", pop.Attribute("Password").Value);

            // The chained assignment blanks all three strings, so the asserts below pass only if
            // Load reads the values back from the file.
            config.PopPassword = config.SmtpPassword = config.PopServer = "";
            config.SmtpAuthentication = false;
            config.Load();
            Assert.Equal("127.0.0.1", config.PopServer);
            Assert.Equal("受信の秘密", config.PopPassword);
            Assert.Equal("secret", config.SmtpPassword);
            Assert.True(config.SmtpAuthentication);
        }

        /// <summary>
        /// The file text is kept so that both the cancelled save and the rejected save can be
        /// compared with it.
        /// </summary>
        [Fact]
        public void DialogLoadsChecksAndSavesSettings()
        {
            string ini = Path.Combine(Database, "GlobalSetting.ini");
            string before = File.ReadAllText(ini);

            // Cancel は保存しない
            using (ConfigForm form = new ConfigForm())
            {
                form.Show();
                Assert.Equal("さくら動物病院", Field<TextBox>(form, "txtSender").Text);
                Assert.Equal("1110", Field<TextBox>(form, "txtPopPort").Text);
                // OK starts disabled, and typing a POP server is enough to enable it. The SMTP
                // user ID box stays disabled until authentication is checked.
                Assert.False(Field<Button>(form, "btnOk").Enabled);
                Assert.False(Field<TextBox>(form, "txtSmtpUserId").Enabled);
                Field<TextBox>(form, "txtPopServer").Text = "pop.example";
                Assert.True(Field<Button>(form, "btnOk").Enabled);
                Field<Button>(form, "btnCancel").PerformClick();
                Assert.False(form.Visible);
            }
            Assert.Equal(before, File.ReadAllText(ini));

            using (ConfigForm form = new ConfigForm())
            {
                form.Show();
                Field<CheckBox>(form, "cbxSmtpAuthentication").Checked = true;
                Assert.True(Field<TextBox>(form, "txtSmtpUserId").Enabled);
                Field<TextBox>(form, "txtSmtpUserId").Text = "smtpuser";

                // 範囲外のポート番号は警告して該当欄にフォーカスし、保存しない
                Field<TextBox>(form, "txtSmtpPort").Text = "70000";
                // The timer is armed before the click because the warning box appears while
                // PerformClick is still running.
                CloseMessageBoxes(form);
                Field<Button>(form, "btnOk").PerformClick();
                Assert.True(form.Visible);
                Assert.Same(Field<TextBox>(form, "txtSmtpPort"), form.ActiveControl);
                Assert.Equal(before, File.ReadAllText(ini));

                Field<TextBox>(form, "txtSmtpPort").Text = "587";
                Field<Button>(form, "btnOk").PerformClick();
                Assert.False(form.Visible);
            }
            // The new port, "1" for SmtpAttach and the user ID are read back from the EMail
            // section.
            Assert.Equal("587", IniFileUtility.Instance.GetProfileString("EMail", "SMTP_Port", "", ini));
            Assert.Equal("1", IniFileUtility.Instance.GetProfileString("EMail", "SmtpAttach", "", ini));
            Assert.Equal("smtpuser", IniFileUtility.Instance.GetProfileString("EMail", "SmtpUserId", "", ini));
            // 他の設定はそのまま
            Assert.Equal("さくら動物病院", IniFileUtility.Instance.GetProfileString("EMail", "Sender", "", ini));
            Assert.Equal(1400, IniFileUtility.Instance.GetPmFrom(ini, 1));
        }

        /// <summary>表示される警告のメッセージボックスを閉じるタイマーを仕掛ける</summary>
        private static void CloseMessageBoxes(Form owner)
        {
            // Every 200 ms the tick scans Application.OpenForms, closes the first form other than
            // owner and stops the timer. While only owner is open, it keeps ticking. As a Windows
            // Forms timer, it fires on the UI thread from the message loop.
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms)
                {
                    if (form != owner)
                    {
                        timer.Stop();
                        form.Close();
                        return;
                    }
                }
            };
            timer.Start();
        }
    }
}

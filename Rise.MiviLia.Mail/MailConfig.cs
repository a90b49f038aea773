/*
 * Holds mail server settings and, through the ReceiveConfig subclass, stores them under a fixed
 * key in HKEY_LOCAL_MACHINE. MailConfig itself is a plain set of properties that MailClient reads.
 * ReceiveConfig adds a shared instance that reads the registry on first access, Load to refresh
 * from the registry and Save to write back. Numbers and flags are stored as DWORDs and text as
 * REG_SZ, with both passwords passed through Cipher in each direction. Creating or writing the key
 * needs write access to HKEY_LOCAL_MACHINE.
 */
using System;
using Microsoft.Win32;
using Rise.MiviLia.Utility;

namespace Rise.MiviLia.Mail
{
    /// <summary>
    /// メール機能の設定情報を保管するクラス
    /// </summary>
    public class MailConfig
    {
        /// <summary>
        /// 差出人情報を取得・設定する
        /// </summary>
        public string Sender
        {
            // Used as the display name of the From address on sent mail.
            get;
            set;
        }

        /// <summary>
        /// 送受信メールアドレスを取得・設定する。
        /// </summary>
        public string MailAddress
        {
            // Used as the From address of replies and as the mailto target of the links in the
            // reply menu.
            get;
            set;
        }

        /// <summary>
        /// POPサーバーの名前を取得・設定する。
        /// </summary>
        public string PopServer
        {
            get;
            set;
        }

        /// <summary>
        /// 暗号化通信を行うかどうかを取得・設定する。
        /// </summary>
        public bool PopSSL
        {
            // Passed to Pop3Client.Connect as its SSL flag for fetching, deleting and
            // POP-before-SMTP logins.
            get;
            set;
        }

        /// <summary>
        /// POPサーバーのポート番号を取得・設定する。
        /// </summary>
        public ushort PopPort
        {
            // A ushort keeps the port within 0 to 65535; ReceiveConfig defaults to 110 when the
            // registry has no value.
            get;
            set;
        }

        /// <summary>
        /// POPサーバーのユーザーIDを取得・設定する。
        /// </summary>
        public string PopUserId
        {
            // Also serves as the SMTP user name when SMTP authentication is on and SmtpUserId is
            // empty.
            get;
            set;
        }

        /// <summary>
        /// POPサーバーのパスワードを取得・設定する。
        /// </summary>
        public string PopPassword
        {
            // Also serves as the SMTP password when SMTP authentication is on and SmtpPassword is
            // empty.
            get;
            set;
        }

        /// <summary>
        /// メールを受信する間隔を取得・設定する。
        /// </summary>
        public ushort ReceiveSpan
        {
            // Seconds between polls; MailReceive.Start turns it into a TimeSpan, so 60 means one
            // poll a minute, and 0 makes each timer tick start a poll.
            get;
            set;
        }

        /// <summary>
        /// SMTPサーバーの名前を取得・設定する。
        /// </summary>
        public string SmtpServer
        {
            get;
            set;
        }

        /// <summary>
        ///　暗号化通信を行うかどうかを取得・設定する。
        /// </summary>
        public bool SmtpSSL
        {
            // Copied to SmtpClient.EnableSsl when the client is first built.
            get;
            set;
        }

        /// <summary>
        /// SMTPサーバーのポート番号を取得・設定する。
        /// </summary>
        public ushort SmtpPort
        {
            // ReceiveConfig defaults to 25 when the registry has no value.
            get;
            set;
        }

        /// <summary>
        /// メール送信前にメール受信を行うかどうかを取得・設定する。
        /// </summary>
        public bool PopBeforeSmtp
        {
            // When true, every send first logs in to the POP3 server with the POP credentials.
            get;
            set;
        }

        /// <summary>
        /// SMTP認証を行うかどうかを取得・設定します。
        /// </summary>
        public bool SmtpAuthentication
        {
            // Only when true are credentials attached to the SmtpClient; when false the SMTP user
            // and password are ignored.
            get;
            set;
        }

        /// <summary>
        /// SMTPサーバーのユーザーIDを取得・設定する。
        /// </summary>
        public string SmtpUserId
        {
            // An empty or null value falls back to PopUserId.
            get;
            set;
        }

        /// <summary>
        /// SMTPサーバーのパスワードを取得・設定する。
        /// </summary>
        public string SmtpPassword
        {
            // An empty or null value falls back to PopPassword.
            get;
            set;
        }

        /// <summary>
        /// メール送受信のエンコード設定を取得・設定する。
        /// </summary>
        public ushort BodyEncodingID
        {
            get;
            set;
        }
    }

    /// <summary>
    /// メール受信機能に関する設定クラス
    /// </summary>
    public class ReceiveConfig : MailConfig
    {

        /// <summary>
        /// A path relative to HKEY_LOCAL_MACHINE, shared by Load and Save.
        /// </summary>
        private const string REG_KEY = "SOFTWARE\\Rise\\OD-Works2\\MailReceive";

        #region シングルトンパターン

        /// <summary> 唯一のインスタンス </summary>
        private static volatile ReceiveConfig instance;

        /// <summary> ロックオブジェクト </summary>
        private static object syncObject = new Object();

        /// <summary> ReceiveConfig の唯一のインスタンスを取得します。 </summary>
        public static ReceiveConfig Instance
        {
            // The instance is created and filled from the registry on first access. The second
            // null test under the lock keeps two threads that both saw null from each creating
            // one. Later Load calls refresh this same object.
            get
            {
                if (instance == null)
                {
                    lock (syncObject)
                    {
                        if (instance == null)
                        {
                            instance = new ReceiveConfig();
                            instance.Load();
                        }
                    }
                }
                return instance;
            }
        }
        #endregion


        /// <summary>
        /// データベースのルートパスを取得・設定する。
        /// </summary>
        public string DatabaseFolder
        {
            // Root folder that MailReceive uses for reservation data, license checks and saved
            // mail.
            get;
            set;
        }

        /// <summary>
        /// アプリケーションとしてインストールされているかを取得します。
        /// </summary>
        public bool InstalledAsApplication
        {
            // Set only by Load; Save does not write it back.
            get;
            private set;
        }


        /// <summary>
        /// ReceiveConfig クラスの新しいインスタンスを初期化します。
        /// </summary>
        private ReceiveConfig()
        {
        }

        /// <summary>
        /// 自身の設定情報を読み込みます。
        /// </summary>
        public void Load()
        {
            //レジストリから情報を取得する
            RegistryKey key = Registry.LocalMachine.OpenSubKey(REG_KEY);

            //無ければ作成する
            if (key == null)
            {
                // The key is created, closed and reopened so the reads below use a read-only
                // handle. A new key has no values, so strings read as null and numbers take their
                // defaults.
                key = Registry.LocalMachine.CreateSubKey(REG_KEY);
                key.Close();

                key = Registry.LocalMachine.OpenSubKey(REG_KEY);
            }

            // Config情報を取得する
            this.DatabaseFolder = (string)key.GetValue("DatabaseFolder");
            // GetValue returns null for a missing string value, so these properties can be null
            // after Load.
            this.Sender = (string)key.GetValue("Sender");
            this.MailAddress = (string)key.GetValue("MailAddress");
            this.PopServer = (string)key.GetValue("PopServer");
            // Flags are DWORDs compared with 1, so only exactly 1 counts as true and a missing
            // value reads as 0. The int cast expects the stored value to be a DWORD.
            this.PopSSL = ((int)key.GetValue("PopSSL", 0) == 1);
            // Ports and the interval are read as int and narrowed to ushort. The defaults are 110
            // for POP3, 60 seconds for the interval and 25 for SMTP.
            this.PopPort = (ushort)((int)key.GetValue("PopPort", 110));
            this.PopUserId = (string)key.GetValue("PopUserId");
            // Passwords are stored in the form produced by Cipher.Encrypt in Save and are passed
            // through Cipher.Decrypt here.
            this.PopPassword = Utility.Cipher.Decrypt((string)key.GetValue("PopPassword"));
            this.ReceiveSpan = (ushort)((int)key.GetValue("ReceiveSpan", 60));
            this.SmtpServer = (string)key.GetValue("SmtpServer");
            this.SmtpSSL = ((int)key.GetValue("SmtpSSL", 0) == 1);
            this.SmtpPort = (ushort)((int)key.GetValue("SmtpPort", 25));
            this.PopBeforeSmtp = ((int)key.GetValue("PopBeforeSmtp", 0) == 1);
            this.SmtpAuthentication = ((int)key.GetValue("SmtpAuthentication", 0) == 1);
            this.SmtpUserId = (string)key.GetValue("SmtpUserId");
            this.SmtpPassword = Utility.Cipher.Decrypt((string)key.GetValue("SmtpPassword"));
            // Unlike the other flags, any nonzero value counts as true here.
            this.InstalledAsApplication = ((int)key.GetValue("InstalledAsApplication", 0) != 0);

            // 終了
            key.Close();
        }

        /// <summary>
        /// メール機能の設定情報をレジストリに上書き保存します。
        /// </summary>
        public void Save()
        {

            //メールの設定をレジストリに上書き保存する

            RegistryKey key = Registry.LocalMachine.CreateSubKey(REG_KEY);

            // Null strings are written as empty REG_SZ values, so after Save and Load such a
            // property comes back empty rather than null.
            key.SetValue("DatabaseFolder", this.DatabaseFolder ?? "", RegistryValueKind.String);
            key.SetValue("Sender", this.Sender ?? "", RegistryValueKind.String);
            key.SetValue("MailAddress", this.MailAddress ?? "", RegistryValueKind.String);
            key.SetValue("PopServer", this.PopServer ?? "", RegistryValueKind.String);
            // Bool and ushort values are written as DWORDs, so true is stored as 1, which Load's
            // == 1 test reads back as true.
            key.SetValue("PopSSL",this.PopSSL, RegistryValueKind.DWord);
            key.SetValue("PopPort",this.PopPort, RegistryValueKind.DWord);
            key.SetValue("PopUserId", this.PopUserId ?? "", RegistryValueKind.String);
            key.SetValue("PopPassword", Utility.Cipher.Encrypt(this.PopPassword), RegistryValueKind.String);
            key.SetValue("ReceiveSpan",this.ReceiveSpan, RegistryValueKind.DWord);
            key.SetValue("SmtpServer", this.SmtpServer ?? "", RegistryValueKind.String);
            key.SetValue("SmtpSSL", this.SmtpSSL, RegistryValueKind.DWord);
            key.SetValue("SmtpPort",this.SmtpPort, RegistryValueKind.DWord);
            key.SetValue("PopBeforeSmtp",this.PopBeforeSmtp, RegistryValueKind.DWord);
            key.SetValue("SmtpAuthentication", this.SmtpAuthentication, RegistryValueKind.DWord);
            key.SetValue("SmtpUserId", this.SmtpUserId ?? "", RegistryValueKind.String);
            key.SetValue("SmtpPassword", (Utility.Cipher.Encrypt(this.SmtpPassword) ?? ""), RegistryValueKind.String);

            // CreateSubKey opened the key for writing whether or not it existed, so Save works
            // even before any Load.
            key.Close();
        }
    }
}

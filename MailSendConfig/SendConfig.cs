/*
 * Loads and saves mail settings through one lazily created shared instance. The constructor sets
 * defaults, then finds the data folder by reading the DATABASE key from TrioV3.ini, which sits one
 * folder above the entry assembly's folder. It stores the path to GlobalSetting.ini in that
 * folder. Instance builds the object and calls Load once. Save writes back the same EMail section
 * and key names that Load reads, so values round-trip between the two.
 */
using System.IO;
using System.Reflection;
using Rise.MiviLia.Mail;
using Rise.MiviLia.Utility;

namespace MailSendConfig
{
    public class SendConfig: MailConfig
    {
        private const string CONFIG_FILE_NAME = "GlobalSetting.ini";

        /// <summary>
        /// Volatile so the double-checked lock in Instance never returns a reference before its
        /// assignment is visible to other threads.
        /// </summary>
        private static volatile SendConfig instance = null;

        /// <summary>
        /// Lock object used only when the shared instance is first created.
        /// </summary>
        private static object syncObject = new object();

        /// <summary>
        /// Full path to GlobalSetting.ini, fixed in the constructor and used by both Load and Save.
        /// </summary>
        private string configFile;
        public string DatabaseFolder
        {
            get;
            private set;
        }
        /// <summary>
        /// These defaults are what callers see when GlobalSetting.ini does not exist, because Load
        /// then returns without reading anything.
        /// </summary>
        protected SendConfig()
        {
            MailAddress = "";
            PopServer = "";
            PopSSL = false;
            PopPort = 110;
            PopUserId = "";
            PopPassword = "";
            ReceiveSpan = 60;

            SmtpServer = "";
            SmtpSSL = false;
            SmtpPort = 25;
            PopBeforeSmtp = false;
            SmtpAuthentication = false;
            SmtpUserId = "";
            SmtpPassword = "";

            BodyEncodingID = 0;

            //Get path to config file.
            string currentDir = Assembly.GetEntryAssembly().Location;
            // For an entry assembly at C:\App\Bin\x.exe, binDir is C:\App\Bin and the ini file
            // becomes C:\App\TrioV3.ini.
            string binDir = Path.GetDirectoryName(currentDir);//Bin
            string binParentDir = Directory.GetParent(binDir).FullName;
            string iniFile = Path.Combine(binParentDir, "TrioV3.ini");

            //Get Database folder.
            DatabaseFolder = IniFileUtility.Instance.GetProfileString("Global", "DATABASE", "", iniFile);

            //Create config file path.
            configFile = Path.Combine(DatabaseFolder, CONFIG_FILE_NAME);

        }
        /// <summary>
        /// Flags are stored as integers and only the value 1 reads as true, so a stored 2 yields
        /// false.
        /// </summary>
        public void Load()
        {
            //Read configuration file.
            if (!File.Exists(configFile))
            {
                return;
            }

            Sender = IniFileUtility.Instance.GetProfileString("EMail", "Sender", "", configFile);
            MailAddress = IniFileUtility.Instance.GetProfileString("EMail", "EmailAddress", "", configFile);
            PopServer = IniFileUtility.Instance.GetProfileString("EMail", "POP", "", configFile);
            PopSSL = IniFileUtility.Instance.GetProfileInt("EMail", "POP_SSL", 0, configFile) == 1;
            // The cast to ushort does not check its range: a stored port of 70000 becomes 4464.
            PopPort = (ushort)IniFileUtility.Instance.GetProfileInt("EMail", "POP3_Port", 110, configFile);
            PopUserId = IniFileUtility.Instance.GetProfileString("EMail", "UserId", "", configFile);
            PopPassword = IniFileUtility.Instance.GetProfileString("EMail", "Password", "", configFile);

            // The key names here must stay identical to those in Save, or saved values will not be
            // read back.
            SmtpServer = IniFileUtility.Instance.GetProfileString("EMail", "Stmp", "", configFile);
            SmtpSSL = IniFileUtility.Instance.GetProfileInt("EMail", "SMTP_SSL", 0, configFile) == 1;
            SmtpPort = (ushort)IniFileUtility.Instance.GetProfileInt("EMail", "SMTP_Port", 25, configFile);
            PopBeforeSmtp = IniFileUtility.Instance.GetProfileInt("EMail", "POPBeforeSMTP", 0, configFile) == 1;
            SmtpAuthentication = IniFileUtility.Instance.GetProfileInt("EMail", "SmtpAttach", 0, configFile) == 1;
            SmtpUserId = IniFileUtility.Instance.GetProfileString("EMail", "SmtpUserId", "", configFile);
            SmtpPassword = IniFileUtility.Instance.GetProfileString("EMail", "SmtpPassword", "", configFile);

            BodyEncodingID = (ushort)IniFileUtility.Instance.GetProfileInt("EMail", "BodyEncodingID", 0, configFile);
        }
        /// <summary>
        /// Writes every key whether or not the file already exists, storing booleans as 1 or 0 to
        /// match what Load expects.
        /// </summary>
        public void Save()
        {
            //Write to configuration file.
            IniFileUtility.Instance.SetProfileString("EMail", "Sender", Sender, configFile);
            IniFileUtility.Instance.SetProfileString("EMail", "EmailAddress", MailAddress, configFile);
            IniFileUtility.Instance.SetProfileString("EMail", "POP", PopServer, configFile);
            IniFileUtility.Instance.SetProfileInt("EMail", "POP_SSL", PopSSL ? 1 : 0, configFile);
            IniFileUtility.Instance.SetProfileInt("EMail", "POP3_Port", PopPort, configFile);
            IniFileUtility.Instance.SetProfileString("EMail", "UserId", PopUserId, configFile);
            IniFileUtility.Instance.SetProfileString("EMail", "Password", PopPassword, configFile);

            IniFileUtility.Instance.SetProfileString("EMail", "Stmp", SmtpServer, configFile);
            IniFileUtility.Instance.SetProfileInt("EMail", "SMTP_SSL", SmtpSSL ? 1 : 0, configFile);
            IniFileUtility.Instance.SetProfileInt("EMail", "SMTP_Port", SmtpPort, configFile);
            IniFileUtility.Instance.SetProfileInt("EMail", "POPBeforeSMTP", PopBeforeSmtp ? 1 : 0, configFile);
            IniFileUtility.Instance.SetProfileInt("EMail", "SmtpAttach", SmtpAuthentication ? 1 : 0, configFile);
            IniFileUtility.Instance.SetProfileString("EMail", "SmtpUserId", SmtpUserId, configFile);
            IniFileUtility.Instance.SetProfileString("EMail", "SmtpPassword", SmtpPassword, configFile);

            IniFileUtility.Instance.SetProfileInt("EMail", "BodyEncodingID", BodyEncodingID, configFile);
        }
        /// <summary>
        /// Load runs before the instance field is assigned, so no caller ever receives an object
        /// whose settings have not yet been read.
        /// </summary>
        public static SendConfig Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncObject)
                    {
                        // Checked again inside the lock because another thread may have created
                        // the instance while this one waited.
                        if (instance == null)
                        {
                            SendConfig config = new SendConfig();
                            config.Load();
                            instance = config;
                        }
                    }
                }
                return instance;
            }

        }


    }

}

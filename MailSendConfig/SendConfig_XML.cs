/*
 * Holds one process-wide set of mail settings (sender, POP and SMTP details) kept in an XML file
 * inside a database folder named by an INI file. The Instance getter builds the object once: the
 * constructor sets defaults and works out the file path, then Load runs before the object is
 * published. Load first creates the file through Save when it is absent, then replaces the
 * defaults with the attributes it finds. Passwords go through Cipher.Encrypt when written and
 * Cipher.Decrypt when read, so the two methods must stay paired.
 */
using System.IO;
using System.Reflection;
using System.Xml.Linq;

namespace MailSendConfig
{
    using Rise.MiviLia.Mail;
    using Rise.MiviLia.Utility;

    public class SendConfig_XML : MailConfig
    {
        private const string CONFIG_FILE_NAME = "MailSendConfig.xml";

        /// <summary>
        /// Marked volatile so that the unlocked check sees either null or a reference that was
        /// assigned only after Load finished.
        /// </summary>
        private static volatile SendConfig_XML instance;
        private static object syncObject = new object();

        public static SendConfig_XML Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (syncObject)
                    {
                        if (instance == null)
                        {
                            // Loading into a local and assigning instance last means no other
                            // thread can pick up an object that still holds only the constructor
                            // defaults.
                            SendConfig_XML config = new SendConfig_XML();
                            config.Load();
                            instance = config;
                        }
                    }
                }

                return instance;
            }
        }

        private string configFile;

        public string DatabaseFolder
        {
            get;
            private set;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SendConfig_XML"/> class.
        /// </summary>
        private SendConfig_XML()
        {
            this.Sender = "";
            this.MailAddress = "";
            this.PopServer = "";
            this.PopSSL = false;
            this.PopPort = 110;
            this.PopUserId = "";
            this.PopPassword = "";
            this.ReceiveSpan = 60;
            this.SmtpServer = "";
            this.SmtpSSL = false;
            this.SmtpPort = 25;
            this.PopBeforeSmtp = false;
            this.SmtpAuthentication = false;
            this.SmtpUserId = "";
            this.SmtpPassword = "";

            // The INI file sits one level above the entry assembly's folder: for an entry at
            // C:\App\bin\x.exe the path becomes C:\App\TrioV3.ini.
            var entryPath = Assembly.GetEntryAssembly().Location;
            var entryDir = Path.GetDirectoryName(entryPath);
            var parentDir = Directory.GetParent(entryDir).FullName;

            var iniFilePath = Path.Combine(parentDir, "TrioV3.ini");
            // The DATABASE key in the Global section names the folder for the XML file; with the
            // empty default, Path.Combine gives just the bare file name, resolved against the
            // current directory.
            this.DatabaseFolder = IniFileUtility.Instance.GetProfileString("Global", "DATABASE", "", iniFilePath);

            this.configFile = Path.Combine(this.DatabaseFolder, CONFIG_FILE_NAME);
        }

        /// <summary>
        /// Xmlファイルからデータを読み込みます
        /// </summary>
        public void Load()
        {
            // Writing the constructor defaults first ensures XDocument.Load below finds a file, so
            // a first run leaves a default configuration on disk.
            if (!File.Exists(this.configFile))
            {
                this.Save();
            }

            XDocument xdoc = XDocument.Load(this.configFile);
            // The root element's name is not checked and only its Mail child is read; when Mail,
            // POP or SMTP is missing, the matching properties keep their current values.
            var confEle = xdoc.Root.Element("Mail");
            if (confEle != null)
            {
                this.Sender = XmlUtility.GetAttributeString(confEle, "Sender", "");
                this.MailAddress = XmlUtility.GetAttributeString(confEle, "Address", "");

                var popEle = confEle.Element("POP");
                if (popEle != null)
                {
                    this.PopServer = XmlUtility.GetAttributeString(popEle, "Server", "");
                    this.PopSSL = XmlUtility.GetAttributeBool(popEle, "SSL", false);
                    this.PopPort = XmlUtility.GetAttributeUShort(popEle, "Port", 110);
                    this.PopUserId = XmlUtility.GetAttributeString(popEle, "UserId", "");

                    // The attribute holds what Save wrote through Cipher.Encrypt, so it is turned
                    // back with Decrypt; an absent attribute hands the empty string to Decrypt.
                    var cipher = XmlUtility.GetAttributeString(popEle, "Password", "");
                    this.PopPassword = Cipher.Decrypt(cipher);

                    this.ReceiveSpan = XmlUtility.GetAttributeUShort(popEle, "ReceiveSpan", 60);
                }

                var smtpEle = confEle.Element("SMTP");
                if (smtpEle != null)
                {
                    this.SmtpServer = XmlUtility.GetAttributeString(smtpEle, "Server", "");
                    this.SmtpSSL = XmlUtility.GetAttributeBool(smtpEle, "SSL", false);
                    this.SmtpPort = XmlUtility.GetAttributeUShort(smtpEle, "Port", 25);
                    this.PopBeforeSmtp = XmlUtility.GetAttributeBool(smtpEle, "PopBeforeSmtp", false);
                    this.SmtpAuthentication = XmlUtility.GetAttributeBool(smtpEle, "Authentication", false);
                    this.SmtpUserId = XmlUtility.GetAttributeString(smtpEle, "UserId", "");
                    var cipher = XmlUtility.GetAttributeString(smtpEle, "Password", "");
                    this.SmtpPassword = Cipher.Decrypt(cipher);
                }
            }
        }

        /// <summary>
        /// Xmlファイルにデータを保存します
        /// </summary>
        public void Save()
        {
            var declaration = new XDeclaration("1.0", "utf-8", "yes");

            // Booleans are written as "1" or "0", and ports and ReceiveSpan as numbers, in the
            // forms Load reads back; every call replaces the whole file.
            XDocument xdoc = new XDocument(declaration,
                new XElement("MailSendConfig",
                    new XElement("Mail",
                        new XAttribute("Sender", this.Sender),
                        new XAttribute("Address", this.MailAddress),
                        new XElement("POP",
                            new XAttribute("Server", this.PopServer),
                            new XAttribute("SSL", this.PopSSL ? "1" : "0"),
                            new XAttribute("Port", this.PopPort),
                            new XAttribute("UserId", this.PopUserId),
                            new XAttribute("Password", Cipher.Encrypt(this.PopPassword)),
                            new XAttribute("ReceiveSpan", this.ReceiveSpan)),
                        new XElement("SMTP",
                            new XAttribute("Server", this.SmtpServer),
                            new XAttribute("SSL", this.SmtpSSL ? "1" : "0"),
                            new XAttribute("Port", this.SmtpPort),
                            new XAttribute("PopBeforeSmtp", this.PopBeforeSmtp ? "1" : "0"),
                            new XAttribute("Authentication", this.SmtpAuthentication ? "1" : "0"),
                            new XAttribute("UserId", this.SmtpUserId),
                            new XAttribute("Password", Cipher.Encrypt(this.SmtpPassword))))));

            xdoc.Save(this.configFile);
        }
    }
}

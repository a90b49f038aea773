/*
 * Gets the SendConfig_XML singleton. When an argument is given, it is set as the POP password,
 * saved and read back with Load, so the printed password is the value that went through the file.
 * The raw XML is printed beside it.
 */
using System;
using System.IO;
using MailSendConfig;

namespace SendConfigXmlExample
{
    /// <summary>
    /// メール送信設定（XML版、004）の使用例：データベースフォルダーの MailSendConfig.xml を読み込み（無ければ作成）、
    /// 引数があれば POP パスワードとして保存する（パスワードは暗号化して保存される）。
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            SendConfig_XML config = SendConfig_XML.Instance;
            if (0 < args.Length)
            {
                config.PopPassword = args[0];
                config.Save();
                config.Load();
            }
            Console.WriteLine("POPサーバー: {0}:{1} ユーザーID: {2} パスワード: {3}", config.PopServer, config.PopPort, config.PopUserId, config.PopPassword);
            Console.WriteLine(File.ReadAllText(Path.Combine(config.DatabaseFolder, "MailSendConfig.xml")));
        }
    }
}

/*
 * Sends mail from command-line options in one of two modes. After printing help for "/?" or "/h",
 * Main rebuilds the argument list from Environment.CommandLine, optionally points the LogFile
 * singleton at Mail\Log\Send under the configured database folder, and collects option values by
 * prefix. With /EML it sends one .eml file or every .eml file in a folder through
 * MailUtility.SendEmlFiles and reports failed files to the console and to error.log. Without /EML
 * it requires /TO and sends through MailUtility.SendMail. Only when both patient and staff IDs are
 * given does it record the mail in the history database and then save it as an .eml file. Failures
 * end the run with a MailUtility.eResult exit code.
 */
using System;
using System.IO;
using System.Linq;
using Rise.MiviLia.Log;
using Rise.MiviLia.Mail;
using MailSendConfig;

namespace MailSend
{
    class Program
    {
        private const string ARG_EML = "/EML:";			// ファイル指定(複数時はファイルを配置したフォルダ)
        private const string ARG_TO = "/TO:";				// 送信先(複数可の場合はカンマで区切る)
        private const string ARG_SUBJECT = "/SUBJECT:";		// 件名(/EML未使用時に指定可)
        private const string ARG_BODY = "/BODY:";			// 本文(/EML未使用時に指定可)
        private const string ARG_PATIENTID = "/PATIENTID:";	// 送信履歴用の患者ID
        private const string ARG_STAFFID = "/STAFFID:";		// 送信履歴用のスタッフID
        private const string ARG_UNSAVE = "/UNSAVE";		// 送信後にemlファイルを削除(/EML使用時に指定可)

        private const string HELP_TEXT =
            "MAILSEND [オプション]" + "\n" +
            "オプション:" + "\n" +
            " /EML:[File or Dir] :: 指定したファイルまたはディレクトリ内のemlを送信します。" + "\n" +
            "                       他のオプションとは同時に指定できません。" + "\n" +
            "       /TO:[MailTo] :: メールの送信先を指定します。" + "\n" +
            "                       複数の場合はカンマ(',')で区切ります。" + "\n" +
            "    /SUBJECT:[Text] :: 送信するメールの件名を指定します。" + "\n" +
            "       /BODY:[Text] :: 送信するメールの本文を指定します。" + "\n" +
            "  /PATIENTID:[Text] :: 患者IDを指定します。（履歴用）" + "\n" +
            "    /STAFFID:[Text] :: スタッフIDを指定します。（履歴用）" + "\n";

        /// <summary>
        /// Appends one line to error.log in the current working directory; any exception from
        /// opening or writing the file is swallowed, so a failed write never stops the loop that
        /// reports failed files.
        /// </summary>
        static void WriteErrorLog(string error)
        {
            var currentFolder = Directory.GetCurrentDirectory();
            var outPath = System.IO.Path.Combine(currentFolder, "error.log");

            try
            {
                using (TextWriter tw = new StreamWriter(outPath, true))
                {
                    tw.WriteLine(error);
                }
            }
            catch (Exception)
            {
            }
        }

        static void Main(string[] args)
        {
            // /?、または/hが指定されている場合はヘルプを表示して終了
            var pDatabase = MailSendConfig.SendConfig.Instance.DatabaseFolder;
            // Help is checked on the runtime-split arguments before they are replaced; both
            // switches must match exactly, including case.
            if ((args.Contains("/?")) || (args.Contains("/h")))
            {
                Console.Write(HELP_TEXT);
                return;
            }

            // コマンドライン分割
            var paramlist = new[] 
            { 
                ARG_EML, 
                ARG_TO, 
                ARG_SUBJECT, 
                ARG_BODY, 
                ARG_PATIENTID, 
                ARG_STAFFID ,
                ARG_UNSAVE ,
            };
            // The parsed list replaces args, and a null or empty result is a syntax error reported
            // with err_arg_config.
            args = MailUtility.ParseCommandLine(Environment.CommandLine, paramlist);
            if ((args == null) || (args.Count() == 0))
            {
                Console.Write("コマンドの構文が誤っています。");
                Environment.ExitCode = (int)MailUtility.eResult.err_arg_config;
                return;
            }

            // ログ出力フォルダが存在するかチェック ※無い場合はメール履歴のフォルダ配下にログ出力用のフォルダを作成する。
            if ((!string.IsNullOrEmpty(pDatabase)) && (Directory.Exists(pDatabase)))
            {
                var logFolder = System.IO.Path.Combine(pDatabase, "Mail", "Log", "Send");
                if (!Directory.Exists(logFolder))
                {
                    Directory.CreateDirectory(logFolder);
                }
                LogFile.Instance.LogFolder = logFolder;
                LogFile.Instance.LogExpire = 180;                           // ログファイルの保存期限。    
                LogFile.Instance.DeleteOldLog();                            // 目的：処理中にアプリが異常終了した場合の期限切れ（処理後に消去）ログ対策
            }

            // 処理引数を取得
            var paramEml = ""; //--emlファイルパス⇒何も設定しない場合
            var paramMailTo = ""; //--メールの送信先(TO)
            var paramSubject = ""; //--メールの件名(SUBJECT)
            var paramBody = ""; //--メールの本文(BODY)
            var paramPatientId = ""; //--患者ID(PATIENTID)
            var paramStaffId = ""; //--スタッフID(STAFFID)
            // Passed to SendMail; it starts false and /BODY sets it false again, so it is false on
            // every call.
            var paramBodyOutPutY = false; //--本文出力有無⇒現行は固定「出力なし」
            var paramUnSave = false; //--送信後emlを削除するかどうか
            var stringComparison = StringComparison.CurrentCultureIgnoreCase;
            // Each argument is tested against every prefix by case-insensitive match at position
            // 0; a repeated option keeps its last value.
            foreach (var param in args)
            {
                if (param.IndexOf(ARG_EML, stringComparison) == 0)
                {
                    paramEml = param.Substring(ARG_EML.Length);
                }
                if (param.IndexOf(ARG_TO, stringComparison) == 0)
                {
                    paramMailTo = param.Substring(ARG_TO.Length);
                }
                if (param.IndexOf(ARG_SUBJECT, stringComparison) == 0)
                {
                    paramSubject = param.Substring(ARG_SUBJECT.Length);
                }
                if (param.IndexOf(ARG_BODY, stringComparison) == 0)
                {
                    paramBody = param.Substring(ARG_BODY.Length);
                    paramBodyOutPutY = false; //--○本文の出力有無はfalse
                }
                if (param.IndexOf(ARG_PATIENTID, stringComparison) == 0)
                {
                    paramPatientId = param.Substring(ARG_PATIENTID.Length);
                }
                if (param.IndexOf(ARG_STAFFID, stringComparison) == 0)
                {
                    paramStaffId = param.Substring(ARG_STAFFID.Length);
                }
                // Any argument that starts with /UNSAVE turns deletion on, whatever follows it.
                if (param.IndexOf(ARG_UNSAVE, stringComparison) == 0)
                {
                    paramUnSave = true;
                }
            }

            // configVal and log are the same singletons used above, passed explicitly to the
            // MailUtility calls.
            var configVal = MailSendConfig.SendConfig.Instance;

            // ログファイル
            var log = LogFile.Instance;

            // emlファイルが指定されている場合はemlファイルの存在を確認
            if (!string.IsNullOrEmpty(paramEml))
            {
                // Stays null when the path is neither a file nor a folder, which skips the send
                // block below.
                string[] emlFiles = null;

                // 指定されているのがファイルなら、"1つのemlファイルを送信する。
                if (File.Exists(paramEml))
                {
                    emlFiles = new[] { paramEml };
                }

                // 指定されているのがフォルダなら、"複数のemlファイルを送信する。
                else if (Directory.Exists(paramEml))
                {
                    // Only the top folder is searched; an empty folder yields an empty array, so
                    // nothing is sent and the exit code stays unchanged.
                    emlFiles = Directory.GetFiles(paramEml, "*.eml");
                }
                else
                {
                    var message = "指定されたパスを見つけることができません。";
                    Console.WriteLine(message);
                    LogFile.Instance.Write(LogFile.Level.Error, message + "(" + paramEml + ")", null);
                    // Exit code 3 is set here; emlFiles stays null, so the send block is skipped
                    // and Main ends with that code.
                    Environment.ExitCode = 3;
                }
                if ((emlFiles != null) && (0 < emlFiles.Count()))
                {
                    string[] send_errors;
                    // send_errors receives the entries to report; each is echoed to the console
                    // and to error.log, and any entry sets err_mail_send.
                    MailUtility.SendEmlFiles(pDatabase, configVal, emlFiles, out send_errors, log, paramUnSave);

                    // 送信できなかったものがあれば
                    if ((send_errors != null) && (0 < send_errors.Count()))
                    {
                        Console.WriteLine("送信することができないファイルがありました。");
                        foreach (var s in send_errors)
                        {
                            Console.WriteLine(s);
                            WriteErrorLog(s);
                        }
                        Environment.ExitCode = (int)MailUtility.eResult.err_mail_send;
                        return;
                    }
                }
            }

            // emlファイルが指定されていない場合は送信先が指定されているか確認
            else
            {
                // In this mode /TO is required, while /SUBJECT and /BODY may be empty; any /EML
                // value would have taken the other branch instead.
                if (string.IsNullOrEmpty(paramMailTo))
                {
                    Console.WriteLine("メールの送信先が指定されていません。");
                    Environment.ExitCode = (int)MailUtility.eResult.err_arg_config;
                    return;
                }

                // emlの内容を作成して送信
                if (!MailUtility.SendMail(configVal, paramMailTo, paramSubject, paramBody, paramBodyOutPutY, log))
                {
                    Console.WriteLine("メールの送信に失敗しました。");
                    Environment.ExitCode = (int)MailUtility.eResult.err_mail_send;
                    return;
                }

                // 送受信履歴に追加
                if ((!string.IsNullOrEmpty(paramPatientId)) && (!string.IsNullOrEmpty(paramStaffId)))
                {
                    // 送受信履歴ファイルに追加
                    string mailNo;
                    // History is written only after a successful send and only when both IDs are
                    // non-empty; mailNo comes back from the insert and is passed on to
                    // SaveEmlFile.
                    if (!MailUtility.InsertSentAndReceived(pDatabase, paramPatientId, paramStaffId, out mailNo, log))
                    {
                        Console.WriteLine("送信履歴の保存に失敗しました。");
                        Environment.ExitCode = (int)MailUtility.eResult.err_mail_receivedinsert;
                        return;
                    }

                    // 送信したメールをemlファイルに
                    var mailAddress = configVal.MailAddress;
                    var sender = configVal.Sender;
                    // The .eml copy is saved only after the history insert succeeds; a failed
                    // insert returns with err_mail_receivedinsert before this call.
                    MailUtility.SaveEmlFile(pDatabase, mailAddress, sender, paramMailTo, paramSubject, paramBody, paramPatientId, mailNo);
                }
            }
        }
    }
}

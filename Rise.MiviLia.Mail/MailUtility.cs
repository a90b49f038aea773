/*
 * Builds, stores and sends mail and records each send in a history table. `ParseCommandLine`
 * splits slash-prefixed commands out of a text line. The save methods build ISO-2022-JP messages
 * and write them as `.eml` files, either into a `Mail/Draft` pickup folder or into a per-patient
 * `Mail/<patientId>` folder. `SendMail` sends one message, and `SendEmlFiles` sends queued `.eml`
 * files one by one. After each file is sent, it numbers a history row through
 * `InsertSentAndReceived`, saves a copy in the patient folder, appends the item id to `send.log`
 * and deletes the file. Port 465 goes through `System.Web.Mail`; every other port goes through
 * `MailClient`.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using System.Net.Mime;
using System.Text;
using System.Web;
using System.IO;
using Microsoft.Win32;
using Rise.MiviLia.Log;
using Rise.MiviLia.Database;
using Rise.MiviLia.Database.Table;
using MailMessageExtension;
using OpenPop.Pop3;
using OpenPop.Mime;
using OpenPop.Mime.Header;
using OpenPop.Mime.Decode;

namespace Rise.MiviLia.Mail
{
   /// <summary>受信メールユーティリティライブラリ</summary>
   public static class MailUtility
   {
      /// <summary>ISO-2022-JPエンコード</summary>
      private const string ENCODE_NAME = "ISO-2022-JP";  

      /// <summary>処理結果（MailSendの終了コード）</summary>
      public enum eResult
      {
         /// <summary>コマンドの構文・送信先の指定誤り</summary>
         err_arg_config = 160,
         /// <summary>メールの送信失敗</summary>
         err_mail_send = 161,
         /// <summary>送信履歴の保存失敗</summary>
         err_mail_receivedinsert = 162,
      }

      #region メールコマンド解析
      /// <summary>メールコマンドラインを解析する</summary>
      public static string[] ParseCommandLine(string commandLine, string[] separators)
      {
         // Only text from the first '/' on is read. For "abc /a x /b y" with separators
         // {"/a","/b"}, cl is "/a x /b y" and the result is {"/a x","/b y"}. The result is null
         // when the line has no '/' or no separator is found.
         string[] commands = null;
         int slash = commandLine.IndexOf('/');
         if (0 <= slash)
         {
            string cl = commandLine.Substring(slash);
            if (0 < cl.Length)
            {
               List<string> cmdList = new List<string>();
               // Entries follow the order of the separators array, not their position in the line.
               // Each separator yields at most one entry, taken from its first occurrence, and
               // separators that are absent are skipped.
               foreach(string sc in separators)
               {
                  int start = cl.IndexOf(sc);
                  if(start >= 0)
                  {
                     // The last index serves as a marker meaning "no other separator follows". The
                     // command then runs to the end of the text.
                     int end = cl.Length - 1;
                     foreach (string ec in separators)
                     {
                        if (sc != ec)
                        {
                           // The search starts at this command's own start, so another separator
                           // ahead of it does not cut it short. In the example, "/a" is not found
                           // after index 5, so "/b y" runs to the end.
                           int tmp = cl.IndexOf(ec, start);
                           if (0 <= tmp)
                           {
                              end = Math.Min(end, tmp);
                           }
                        }
                     }
                     // For "/a" in the example, start is 0 and "/b" is found at 5, so
                     // Substring(0,5) gives "/a x ". TrimEnd then removes the space before the
                     // next separator.
                     string command = cl.Length - 1 == end ? cl.Substring(start) : cl.Substring(start, end - start);
                     cmdList.Add(command.TrimEnd());
                  }
               }
               // When nothing matched, commands stays null rather than becoming an empty array, so
               // callers must check for null.
               if(0 < cmdList.Count)
                  commands = cmdList.ToArray();
            }
         }
         return commands;
      }
      #endregion
      #region メールファイル保存・送信処理
      /// <summary>文字列をBASE64でエンコードする</summary>
      public static string ConvertToBase64String(string str)
      {
         // 文字列をエンコード
         Encoding ecd = Encoding.GetEncoding(ENCODE_NAME);

         // BASE64に変換
         string encodeStr = String.Format("=?{0}?B?{1}?=", ENCODE_NAME, Convert.ToBase64String(ecd.GetBytes(str)));

         // The result is an RFC 2047 encoded-word. For "A", ISO-2022-JP gives the single byte
         // 0x41, so the result is "=?ISO-2022-JP?B?QQ==?=".
         return encodeStr;
      }
      /// <summary>下書きメール保存（Draftフォルダーに保存される「.eml」ファイル）</summary>
      public static void SaveDraftEmlFile(string databaseFolder, string from, string sender, string to, string subject, string body, string patientId, string staffId, string itemId)
      {
         // The draft folder is always `<databaseFolder>\Mail\Draft` and is created on first use.
         string draftFolder = Path.Combine(databaseFolder, "Mail", "Draft");
         if (!Directory.Exists(draftFolder))
         {
            Directory.CreateDirectory(draftFolder);
         }
         //宛名にカンマ（,）が含まれているとメールソフトでエラーが出る、これを回避するためにBASE64化する
         string version;
         // The installed .NET Framework 4 version is read from the standard registry key. The Full
         // profile is preferred, and the Client profile is used only when Full is absent.
         RegistryKey fkey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full");
         RegistryKey ckey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Client");
         if (fkey != null)
         {
            version = (string)fkey.GetValue("Version");
         }
         else if (ckey != null)
         {
            version = (string)ckey.GetValue("Version");
         }
         else
         {
            // If neither key exists, no draft is written and the exception reaches the caller.
            throw new Exception(".NET Framework 4がインストールされていません。");
         }
         if (fkey != null) fkey.Close();
         if (ckey != null) ckey.Close();
         // Sender name and subject become encoded-words before they are put in the message. Only
         // the display name is encoded; the address itself stays as given.
         string newSender = MailUtility.ConvertToBase64String(sender);
         string newSubject = MailUtility.ConvertToBase64String(subject);
         // When the version does not begin with "4.0" (for example "4.5.x"), the encoded-word is
         // encoded a second time. The result is then an encoded-word whose content is itself an
         // encoded-word.
         if (version.Substring(0, 3) != "4.0")
         {
            newSender = MailUtility.ConvertToBase64String(newSender);
            newSubject = MailUtility.ConvertToBase64String(newSubject);
         }
         // The body is carried only as a 7bit ISO-2022-JP text/plain alternate view; msg.Body is
         // left empty.
         AlternateView av = AlternateView.CreateAlternateViewFromString(body, Encoding.GetEncoding(ENCODE_NAME), "text/plain");
         av.TransferEncoding = TransferEncoding.SevenBit;
         MailMessage msg = new MailMessage();
         msg.From = new MailAddress(from, newSender);
         if (!string.IsNullOrEmpty(to))
         {
            // Recipients are comma-separated. Any address that MailAddress rejects is silently
            // dropped, so a draft can be saved with fewer recipients, or none.
            foreach (string st in to.Split(','))
            {
               try
               {
                  msg.To.Add(new MailAddress(st.Trim()));
               }
               catch (Exception)
               {
               }
            }
         }
         msg.Subject = newSubject;
         // These custom headers are read back by SendEmlFiles to link the sent mail to patient,
         // staff and item. Empty values are left out entirely.
         if (!string.IsNullOrEmpty(patientId))
            msg.Headers.Add("X-PatientID", patientId);
         if (!string.IsNullOrEmpty(staffId))
            msg.Headers.Add("X-StaffID", staffId);
         if (!string.IsNullOrEmpty(itemId))
            msg.Headers.Add("X-ItemID", itemId);
         msg.AlternateViews.Add(av);
         // With a pickup directory, SmtpClient writes the message as a file into the draft folder
         // instead of contacting a server. The file name is generated by SmtpClient.
         using (SmtpClient c = new SmtpClient()
            {
               DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory,
               PickupDirectoryLocation = draftFolder
            })
         {
            c.Send(msg);
         }
      }   
      /// <summary>送信メール保存（患者フォルダーに保存される「.eml」ファイル）</summary>
      public static void SaveEmlFile(string databaseFolder, string from, string sender, string to, string subject,
            string body, string patientId, string mailNo)
      {
         //BASE64化
         string version;
         // The same registry lookup and double-encoding rule as for drafts applies, so drafts and
         // sent copies encode headers alike.
         RegistryKey fkey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full");
         RegistryKey ckey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Client");
         if (fkey != null)
         {
            version = (string)fkey.GetValue("Version");
         }
         else if (ckey != null)
         {
            version = (string)ckey.GetValue("Version");
         }
         else
         {
            throw new Exception(".NET Framework 4がインストールされていません。");
         }
         if (fkey != null) fkey.Close();
         if (ckey != null) ckey.Close();
         string newSender = MailUtility.ConvertToBase64String(sender);
         string newSubject = MailUtility.ConvertToBase64String(subject);
         if (version.Substring(0, 3) != "4.0")
         {
            newSender = MailUtility.ConvertToBase64String(newSender);
            newSubject = MailUtility.ConvertToBase64String(newSubject);
         }
         //メール作成
         AlternateView av = AlternateView.CreateAlternateViewFromString(body, Encoding.GetEncoding(ENCODE_NAME), "text/plain");
         av.TransferEncoding = TransferEncoding.SevenBit;
         MailMessage msg = new MailMessage();
         msg.From = new MailAddress(from, newSender);
         // Unlike drafts, an invalid address here throws and nothing is saved. to must not be
         // null.
         foreach (string st in to.Split(','))
         {
            msg.To.Add(new MailAddress(st.Trim()));
         }
         msg.Subject = newSubject;
         msg.AlternateViews.Add(av);

         // The copy is filed under `<databaseFolder>\Mail\<patientId>` and named by the mail
         // number from the history table.
         string patientFolder = Path.Combine(databaseFolder, "Mail", patientId);
         SaveEmlFile(patientFolder, msg, mailNo);
      }      

      /// <summary>emlファイルを指定フォルダーに保存する</summary>
      public static void SaveEmlFile(string patientFolder, MailMessage msg, string mailNo)
      {
         // The patient folder is created on demand, so the first mail for a patient needs no
         // setup.
         if (!Directory.Exists(patientFolder))
         {
            Directory.CreateDirectory(patientFolder);
         }
         // mailNo "0000000003" gives "0000000003.eml". Mail numbers come zero-padded to ten digits
         // from InsertSentAndReceived.
         string fileName = Path.Combine(patientFolder, mailNo + ".eml");
         msg.Save(fileName);
      }

      /// <summary>指定されたメールアドレスにメールを送信する</summary>
      /// <param name="config">送信クライアント情報</param>
      /// <param name="to">宛先</param>
      /// <param name="subject">件名</param>
      /// <param name="body">本文</param>
      /// <param name="isHtml">HTMLモードならtrue、テキストモードならfalse</param>
      /// <param name="logFile">送信処理エラー時に使用するログファイル</param>
      /// <returns></returns>
      public static bool SendMail(MailConfig config, string to, string subject, string body, bool isHtml, LogFile logFile)
      {
         // Any exception from either transport is caught below. The method then returns false
         // instead of throwing.
         try
         {
            // AuthLogin認証（.eml形式での通常メール送信）
            if (config.SmtpPort == 465)
            {
               // The port-465 path uses the System.Web.Mail API with CDO configuration fields. In
               // this path isHtml is not applied to the message.
               System.Web.Mail.MailMessage msg = new System.Web.Mail.MailMessage();
               msg.From = string.Format("{0}<{1}>", config.Sender, config.MailAddress);
               msg.To = to;
               msg.Subject = subject;
               msg.Body = body;
               // A BodyEncodingID of 1 sends the body as UTF-8. Any other value only sets a 7bit
               // transfer-encoding header.
               if (config.BodyEncodingID == 1)
               {
                  msg.BodyEncoding = Encoding.UTF8;
               }
               else
               {
                  msg.Headers["Content-Transfer-Encoding"] = "7bit";
               }
               msg.Fields["http://schemas.microsoft.com/cdo/configuration/sendusing"] = 2;     //送信方法の設定（2：外部のSMTPサーバに接続）
               msg.Fields["http://schemas.microsoft.com/cdo/configuration/smtpserver"] = config.SmtpServer;
               msg.Fields["http://schemas.microsoft.com/cdo/configuration/smtpserverport"] = config.SmtpPort;
               if (config.SmtpAuthentication)
               {
                  // Empty SMTP credentials fall back to the POP user id and password from the same
                  // config.
                  string smtpUserId = string.IsNullOrEmpty(config.SmtpUserId) ? config.PopUserId : config.SmtpUserId;
                  string smtpPassword = string.IsNullOrEmpty(config.SmtpPassword) ? config.PopPassword : config.SmtpPassword;
                  msg.Fields["http://schemas.microsoft.com/cdo/configuration/smtpauthenticate"] = 1;     //認証文字列の設定（1：authenticate）
                  msg.Fields["http://schemas.microsoft.com/cdo/configuration/sendusername"] = smtpUserId;   //ユーザ名
                  msg.Fields["http://schemas.microsoft.com/cdo/configuration/sendpassword"] = smtpPassword;     //認証パスワード
               }
               if (config.SmtpSSL)
               {
                  msg.Fields["http://schemas.microsoft.com/cdo/configuration/smtpusessl"] = true;     //SSLを使用する
               }
               // The static SmtpServer is set as well as the per-message field. This static value
               // is shared process-wide.
               System.Web.Mail.SmtpMail.SmtpServer = config.SmtpServer;
               System.Web.Mail.SmtpMail.Send(msg);
            }
            // SSL認証による通常メール送信 
            else
            {
               // The MailClient is disposed after the single send, so its connection lives only
               // for this message.
               using (MailClient client = new MailClient(config))
               {
                  // isHtml chooses between text/html and text/plain for the ISO-2022-JP 7bit view.
                  AlternateView av = AlternateView.CreateAlternateViewFromString(body, Encoding.GetEncoding(ENCODE_NAME), isHtml ? "text/html" : "text/plain");
                  av.TransferEncoding = TransferEncoding.SevenBit;
                  MailMessage msg = new MailMessage();
                  msg.From = new MailAddress(config.MailAddress, config.Sender);
                  // A malformed address throws here. That ends in the catch block and a false
                  // return.
                  foreach (string s in to.Split(','))
                  {
                     msg.To.Add(new MailAddress(s.Trim()));
                  }
                  msg.Subject = subject;
                  msg.AlternateViews.Add(av);

                  client.SendMail(msg);
               }
            }               
         }
         catch (Exception e)
         {
            // The whole message, including its body, is written to the log so that a failed send
            // can be rebuilt by hand.
            string error = "メールの送信に失敗しました。" + e.Message;
            logFile.Write(LogFile.Level.Error,
               string.Format("{0}\r\nTo: {1}\r\nSubject: {2}\r\nContent-Type: text/{3}\r\n\r\n{4}\r\n)",
                  error, to, subject, isHtml ? "html" : "plain", body));
            return false;
         }
         return true;
      }

      /// <summary>指定された複数のemlファイルからメールを送信する</summary>
      /// <param name="databaseFolder">データベースフォルダー</param>
      /// <param name="config">送信クライアント情報</param>
      /// <param name="files">送信eml ファイルのパス</param>
      /// <param name="errorFiles">送信エラーが発生したemlファイルのパス</param>
      public static void SendEmlFiles(string databaseFolder, MailConfig config, string[] files, out string[] errorFiles, LogFile logFile, bool unsave)
      {
         // errorFiles stays null unless at least one file fails. Callers test it for null, not for
         // length.
         errorFiles = null;

         List<string> errFiles = new List<string>();

         // With a null or empty list, no client or database connection is opened.
         if (files == null || files.Count() == 0)
         {
            return;
         }  

         // One client and one SQLite connection are opened once and shared by all files in the
         // loop.
         using (MailClient client = new MailClient(config))
         {
            using (DbCall db = new DbCall(databaseFolder, EngineType.SQLite))
            {
               foreach (string file in files)
               {
                  bool sendError = false;
                  Message message = null;
                  System.Net.Mail.MailMessage mailMessage = null;
                  string patientId = "";
                  string staffId = "";
                  string mailNo = "";

                  // Empty paths and files that no longer exist are skipped without logging. They
                  // are not reported in errorFiles.
                  if (!string.IsNullOrEmpty(file) && File.Exists(file))
                  {
                     try
                     {
                        using (FileStream fileStream = File.OpenRead(file))
                        {
                           // The .eml file is parsed by OpenPop and turned into a System.Net.Mail
                           // message. Its headers stay on message for the X- lookups further down.
                           message = Message.Load(fileStream);
                           mailMessage = message.ToMailMessage();
                           //メール送信処理
                           //AuthLogin認証（.eml形式での通常メール送信）
                           if (config.SmtpPort == 465)
                           {
                              System.Web.Mail.MailMessage msg = new System.Web.Mail.MailMessage();
                              msg.From = string.Format("{0}<{1}>", config.Sender, config.MailAddress);
                              // Recipients are joined with ';' as the System.Web.Mail To string
                              // requires. Each entry is the address's ToString form.
                              msg.To = string.Join(";", mailMessage.To);
                              msg.Subject = mailMessage.Subject;
                              msg.Body = mailMessage.Body;
                              if (config.BodyEncodingID == 1)
                              {
                                 msg.BodyEncoding = Encoding.UTF8;
                              }
                              else
                              {
                                 msg.Headers["Content-Transfer-Encoding"] = "7bit";
                              }
                              msg.Fields["http://schemas.microsoft.com/cdo/configuration/sendusing"] = 2;     //送信方法の設定（2：外部のSMTPサーバに接続）
                              msg.Fields["http://schemas.microsoft.com/cdo/configuration/smtpserver"] = config.SmtpServer;
                              msg.Fields["http://schemas.microsoft.com/cdo/configuration/smtpserverport"] = config.SmtpPort;
                              if (config.SmtpAuthentication)
                              {
                                 string smtpUserId = string.IsNullOrEmpty(config.SmtpUserId) ? config.PopUserId : config.SmtpUserId;
                                 string smtpPassword = string.IsNullOrEmpty(config.SmtpPassword) ? config.PopPassword : config.SmtpPassword;
                                 msg.Fields["http://schemas.microsoft.com/cdo/configuration/smtpauthenticate"] = 1;     //認証文字列の設定（1：authenticate）
                                 msg.Fields["http://schemas.microsoft.com/cdo/configuration/sendusername"] = smtpUserId;   //ユーザ名
                                 msg.Fields["http://schemas.microsoft.com/cdo/configuration/sendpassword"] = smtpPassword;     //認証パスワード
                              }
                              if (config.SmtpSSL)
                              {
                                 msg.Fields["http://schemas.microsoft.com/cdo/configuration/smtpusessl"] = true;     //SSLを使用する
                              }
                              System.Web.Mail.SmtpMail.SmtpServer = config.SmtpServer;
                              System.Web.Mail.SmtpMail.Send(msg);
                           }
                           // SSL認証による通常メール送信
                           else
                           {
                              // A 7bit ISO-2022-JP text/plain view of the body is added before
                              // sending. This matches the way SendMail builds messages.
                              AlternateView av = AlternateView.CreateAlternateViewFromString(mailMessage.Body, Encoding.GetEncoding(ENCODE_NAME), "text/plain");
                              av.TransferEncoding = TransferEncoding.SevenBit;
                              mailMessage.AlternateViews.Add(av);
                              client.SendMail(mailMessage);
                           }
                        }
                     }
                     catch (Exception e)
                     {
                        // A failed send leaves the file in place for a retry. No history row is
                        // written for it.
                        string error = "メールの送信に失敗しました。" + e.Message;
                        logFile.Write(LogFile.Level.Error, error + " (" + file + ")");
                        sendError = true;
                        errFiles.Add(file);
                     }

                     // The history row is written only after a successful send, and the mail
                     // number it gives names the saved copy.
                     if (!sendError)
                     {
                        // write a DB log
                        try
                        {
                           // These headers are the ones SaveDraftEmlFile writes. A draft written
                           // without them gives null or empty ids here.
                           patientId = message.Headers.UnknownHeaders["X-PatientID"];
                           staffId = message.Headers.UnknownHeaders["X-StaffID"];
                           mailNo = "";
                           // In unsave mode, no history row and no patient copy are written. The
                           // file is still logged to send.log and deleted.
                           if (!unsave)
                           {
                              sendError = !InsertSentAndReceived(db, patientId, staffId, out mailNo, logFile);
                              if (sendError)
                              {
                                 errFiles.Add(file);
                              }
                           }
                        }
                        catch (Exception e)
                        {
                           string error = "メールの送信履歴の登録に失敗しました。" + e.Message;
                           logFile.Write(LogFile.Level.Error, error + " (" + file + ")");
                           sendError = true;
                           errFiles.Add(file);
                        }

                        // When saving is on, this step runs only if the history insert succeeded.
                        // A failed insert leaves the file undeleted.
                        if (!sendError || unsave)
                        {
                           try
                           {
                              if (!unsave)
                              {
                                 // The To addresses are rebuilt as a comma list because the
                                 // eight-argument SaveEmlFile splits on ','.
                                 string to = "";
                                 foreach (System.Net.Mail.MailAddress address in mailMessage.To)
                                 {
                                    to += (!string.IsNullOrEmpty(to) ? "," : "") + address.Address;
                                 }
                                 SaveEmlFile(databaseFolder, mailMessage.From.Address, mailMessage.From.DisplayName, to, mailMessage.Subject, mailMessage.Body, patientId, mailNo);
                              }
                              // The item id is appended as one ASCII line to send.log, which sits
                              // beside the queued file.
                              string itemId = message.Headers.UnknownHeaders["X-ItemID"];
                              string folder = Path.GetDirectoryName(file);
                              string sendLogFile = Path.Combine(folder, "send.log");
                              File.AppendAllText(sendLogFile, itemId + "\r\n", Encoding.ASCII);
                           }
                           catch (Exception e)
                           {
                              string error = "メールの送信履歴の登録に失敗しました。" + e.Message;
                              logFile.Write(LogFile.Level.Error, error + " (" + file + ")");
                              sendError = true;
                              errFiles.Add(file);
                           }
                           
                        }
                     }

                     // delete eml file
                     if (!sendError)
                     {
                        // Deletion happens only when every earlier step succeeded. If deletion
                        // fails, the file is reported as an error even though it was sent.
                        try
                        {
                           File.Delete(file);
                        }
                        catch (Exception e)
                        {
                           string error = "emlファイルの削除に失敗しました。" + e.Message;
                           logFile.Write(LogFile.Level.Error, error + " (" + file + ")");
                           errFiles.Add(file);
                        }
                     }
                  }

               }
            }
         }
         // errFiles is copied out only if it is non-empty.
         if(0 < errFiles.Count)
         {
            errorFiles = errFiles.ToArray();
         }
      }
      #endregion
      #region メール送受信履歴処理
      /// <summary>送受信履歴を登録する</summary>
      public static bool InsertSentAndReceived(DbCall db, string patientId, string staffId, out string mailNo, LogFile logFile)
      {
         // Two numbers are assigned. ID runs over the whole table, and MailNo runs over sent rows
         // only. Both default to 1 when no previous value can be read.
         mailNo = "";

         int status = 0;
         int id = 1;
         int mailNoNum = 1;

         // If the table cannot be opened, the method returns false without logging anything.
         status = db.Open(DbSpec.No.SentAndReceived, 0);
         if (0 != status)
         {
            return false;
         }

         // ID
         SENTANDRECEIVED_KEY1 key1 = new SENTANDRECEIVED_KEY1();
         // The key is set to ten 9s and the Previous record is requested, so the read returns the
         // row with the highest ID. If that ID is "0000000041", the new ID is 42.
         key1.ID = "9999999999";
         object prevKey1 = new object();
         status = db.GetData(DbSpec.No.SentAndReceived, DbCall.GetDataType.Previous, ref prevKey1,
            typeof(SENTANDRECEIVED), key1, 0);
         if (0 == status)
         {
            SENTANDRECEIVED sar = (SENTANDRECEIVED)prevKey1;

            int lastId;
            // If the ID does not parse as an int, numbering restarts at 1.
            if (int.TryParse(sar.ID, out lastId))
            {
               id = lastId + 1;
            }
         }

         // MailNo（送信データの最大値から採番する）
         SENTANDRECEIVED_KEY2 key2 = new SENTANDRECEIVED_KEY2();
         // The second key (index 1) combines the sent flag and MailNo. Seeking Previous from ten
         // 9s gives the highest sent mail number.
         key2.SentOrReceive = 0;    //送信
         key2.MailNo = "9999999999";
         object prevKey2 = new object();
         status = db.GetData(DbSpec.No.SentAndReceived, DbCall.GetDataType.Previous, ref prevKey2,
            typeof(SENTANDRECEIVED), key2, 1);
         if (0 == status)
         {
            SENTANDRECEIVED sar = (SENTANDRECEIVED)prevKey2;
            // If the row found is not a sent row, no sent row exists below the seek key, and the
            // sent numbering starts at 1.
            if (sar.SentOrReceived == 0)       //取得データが送信の時
            {
               int lastMailNo;
               if (int.TryParse(sar.MailNo, out lastMailNo))
               {
                  mailNoNum = lastMailNo + 1;
               }
            }
         }
         // Both numbers are stored as ten-digit zero-padded strings, and the date in local time as
         // yyyyMMddHHmmss. Mail number 7 becomes "0000000007".
         object newData = new SENTANDRECEIVED
         {
            ID = id.ToString("D10"),
            SentOrReceived = 0,    //送信
            SentDate = DateTime.Now.ToString("yyyyMMddHHmmss"),
            MailNo = mailNoNum.ToString("D10"),
            PatientID = patientId,
            StaffID = staffId
         };
         // If the insert fails, the status and both numbers are logged, and mailNo is left empty.
         status = db.InsertData(DbSpec.No.SentAndReceived, ref newData, typeof(SENTANDRECEIVED));
         if (0 != status)
         {
            logFile.Write(LogFile.Level.Error, string.Format("送信履歴の保存に失敗しました。(DbStatus={0}, ID={1}, MailNo={2})",
                  status, id.ToString("D10"), mailNoNum.ToString("D10")), null);
            return false;
         }
         // mailNo is set only after the insert succeeds, so callers should use it only when the
         // method returns true.
         mailNo = mailNoNum.ToString("D10");
         return true;
      }

      /// <summary>送受信履歴を登録する</summary>
      public static bool InsertSentAndReceived(string databaseFolder, string patientId, string staffId, out string mailNo, LogFile logFile)
      {
         // This overload opens its own SQLite connection for a single insert. SendEmlFiles instead
         // passes the connection it shares across files.
         mailNo = "";

         bool ret = false;
         // The connection is disposed as soon as the insert returns, whether it succeeded or not.
         using (DbCall db = new DbCall(databaseFolder, EngineType.SQLite))
         {
            ret = InsertSentAndReceived(db, patientId, staffId, out mailNo, logFile);
         }
         return ret;
      }

      #endregion
   }
}

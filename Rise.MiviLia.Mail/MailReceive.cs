/*
 * Polls the configured POP3 mailbox on a timer and answers each message by its subject. An empty
 * subject gets an HTML menu of mailto links, while the reservation-table and availability subjects
 * get HTML tables for dates found in the body. The communication subject is saved as an .eml file,
 * and the maintenance-update subject registers a license key from the body. Start loads
 * ReceiveConfig and enables the timer; each tick checks nextPoll under a lock and runs
 * ReceiveMail, logging any exception instead of throwing. Handled messages are deleted by
 * Message-ID, while messages with other subjects stay on the server.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using OpenPop.Pop3;
using OpenPop.Pop3.Exceptions;
using OpenPop.Mime;

using Rise.MiviLia.Database;
using Rise.MiviLia.Log;
using Rise.MiviLia.Reservation;
using Rise.MiviLia.Utility;

using System.Net.NetworkInformation;

namespace Rise.MiviLia.Mail
{
    public class MailReceive
    {
        /// <summary>
        /// 予約簿の要求
        /// </summary>
        private const string SUBJECT_RESERVATION_TABLE = "予約簿";


        /// <summary>
        /// 予約可能表の要求
        /// </summary>
        private const string SUBJECT_POSSIBLE_RESERVATION_TABLE = "予約空き状況";


        /// <summary>
        /// 連絡メール
        /// </summary>
        private const string SUBJECT_COMMUNICATION_MAIL = "連絡メール";


        /// <summary>
        /// ロックオブジェクト
        /// </summary>
        private object lockObj;

        /// <summary>
        /// 次のメールを受信する日時を知らせるタイマオブジェクト
        /// </summary>
        private System.Timers.Timer timer;

        /// <summary>
        /// データベースのルートフォルダへのパス
        /// </summary>
        private string databaseFolder;


        /// <summary>
        /// メールの受信が停止しているかを取得します
        /// </summary>
        public bool IsStopped { get; private set; }

        /// <summary>
        /// POPサーバーとの通信に失敗したことがあればtrue
        /// </summary>
        private bool popServerConnectFailed;

        /// <summary>
        /// メールの受信周期
        /// </summary>
        private TimeSpan pollingInterval = new TimeSpan(0, 0, 60);        

        /// <summary>
        /// 次のメールを受信する日時
        /// </summary>
        private DateTime nextPoll = DateTime.MinValue;

        /// <summary>
        /// メールのログ出力用オブジェクト
        /// </summary>
        private LogFile log = LogFile.Instance;



        /// <summary>
        /// MailReceive クラスの新しいインスタンスを初期化します。
        /// </summary>
        public MailReceive()
        {
            // Shared by all timer ticks so that only one poll runs at a time.
            lockObj = new object();
            // The timer keeps its default 100 ms Interval. Elapsed therefore fires often, and
            // timer_Elapsed decides from nextPoll whether a poll is due, so pollingInterval sets
            // the real polling period.
            this.timer = new System.Timers.Timer();
            timer.Elapsed += timer_Elapsed;
            // Nothing is received until Start, which also sets databaseFolder that ReceiveMail
            // depends on.
            IsStopped = true;
        }

        /// <summary>
        /// 次回メール受信日時を更新します。
        /// </summary>
        private void UpdateNextPoll()
        {
            // Called when a poll ends, so the interval is measured from the end of one poll to the
            // start of the next. With 60 seconds and a 5-second poll, polls begin about 65 seconds
            // apart.
            nextPoll = DateTime.Now.Add(this.pollingInterval);
        }

        /// <summary>
        /// 指定したテキストから指定した順序の日付を抽出します。
        /// </summary>
        /// <param name="text">抽出先のテキスト</param>
        /// <param name="index">抽出する順序</param>
        /// <returns></returns>
        /// <remarks>ただし、日付の形式は"YYYY/MM/DD"</remarks>
        private DateTime? PickDate(string text, int index = 0)
        {

            // Stays null when there are fewer than index+1 matches or the matched text is not a
            // real calendar date.
            DateTime? date = null;
            // Takes a four-digit year and a one- or two-digit month and day, so padded and
            // unpadded forms both match.
            Regex regex = new Regex(@"\d{4}/\d{1,2}/\d{1,2}");
            MatchCollection matches = regex.Matches(text);
            // index is zero-based: index 1 needs at least two matches, so a body with one date
            // yields null for the end date.
            if (index + 1 <= matches.Count)
            {
                // int.Parse always gets digits here because of the pattern. The DateTime
                // constructor throws for month 13 or day 31 in a 30-day month, and the catch turns
                // that into null.
                try
                {
                    //'日にち'をY - M - D のデータへ
                    string[] ymd = matches[index].Value.Split('/');

                    //DTPとして使用できる値にする
                    date = new DateTime(int.Parse(ymd[0]), int.Parse(ymd[1]), int.Parse(ymd[2]));
                }
                catch (Exception)
                {
                    //"9999/99/99"のような不正な値の場合はreturnへ流す
                }
            }

            return date;
        }

        /// <summary>
        /// メニュー表示用のHTMLを作成する
        /// </summary>
        /// <returns></returns>
        private string GetMenuHtml()
        {
            DateTime consultationDate;
            // The next consultation date on or after today is placed in the mailto bodies as a
            // sample in yyyy/MM/dd form, the format PickDate parses.
            using (Rise.MiviLia.Reservation.Reservation reservation = new Rise.MiviLia.Reservation.Reservation(this.databaseFolder))
            {
                // 本日以降の相談日を取得する
                consultationDate = reservation.GetNextConsultationDate(DateTime.Today);
            }

            // Inside the href attribute, &amp; decodes to the & separating mailto fields, and
            // %0d%0a encodes CR LF line breaks in the body. The subjects are the same constants
            // ReceiveMail compares against, so mail sent from a link reaches the matching handler.
            string linkToReservationTable = string.Format("mailto:{0}?subject={1}&amp;body={2}%0d%0a%0d%0a※必要な予約簿の日付('YYYY/MM/DD' 形式)を入力してメールを送信してください。%0d%0a",
                ReceiveConfig.Instance.MailAddress, SUBJECT_RESERVATION_TABLE, consultationDate.ToString("yyyy/MM/dd"));
            string linkToPossibleReservationTable = string.Format("mailto:{0}?subject={1}&amp;body={2}%0d%0a%0d%0a※空き状況を確認したい週の最初の日付('YYYY/MM/DD' 形式)を入力してメールを送信してください。%0d%0a",
            ReceiveConfig.Instance.MailAddress, SUBJECT_POSSIBLE_RESERVATION_TABLE, consultationDate.ToString("yyyy/MM/dd"));
            // Only the subject is preset; whatever the sender writes becomes the saved
            // communication mail.
            string linkToCommunication = string.Format("mailto:{0}?subject={1}",
                ReceiveConfig.Instance.MailAddress, SUBJECT_COMMUNICATION_MAIL);

            // The three links are laid out as table rows; the string is sent as the body of an
            // HTML reply.
            StringBuilder html = new StringBuilder();
            html.Append("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\" \"http://www.w3.org/TR/html4/loose.dtd\">\r\n");
            html.Append("<html>\r\n");
            html.Append("<head>\r\n");
            html.Append("<title>メニュー</title>\r\n");
            html.Append("</head>\r\n");
            html.Append("<body>\r\n");
            html.Append("<div>メニュー</div>\r\n");
            html.Append("<table>\r\n");
            html.Append("<tr>\r\n");
            html.Append("<td>・<a href=\"" + linkToReservationTable + "\">予約簿</a></td>\r\n");
            html.Append("<td>…</td>\r\n");
            html.Append("<td>予約状況を確認する場合はこちら</td>\r\n");
            html.Append("</tr>\r\n");
            html.Append("<tr>\r\n");
            html.Append("<td>・<a href=\"" + linkToPossibleReservationTable + "\">予約空き状況</a></td>\r\n");
            html.Append("<td>…</td>\r\n");
            html.Append("<td>1週間分の予約の空きを確認する場合はこちら</td>\r\n");
            html.Append("</tr>\r\n");
            html.Append("<tr>\r\n");
            html.Append("<td>・<a href=\"" + linkToCommunication + "\">連絡メール</a></td>\r\n");
            html.Append("<td>…</td>\r\n");
            html.Append("<td>スタッフへの連絡はこちら</td>\r\n");
            html.Append("</tr>\r\n");
            html.Append("</table>\r\n");
            html.Append("</body>\r\n");
            html.Append("</html>\r\n");

            return html.ToString();
        }

        /// <summary>
        /// メールを受信し、内容に対する応答メールを送信する関数
        /// </summary>
        /// <remarks>応答メールに添付する対象データを作成する都合、MiviLiaのデータが登録されているドライブを認識できるPCで動作するようにしてください。</remarks>
        public void ReceiveMail()
        {
            //ログフォルダからN日前のログを削除する
            log.DeleteOldLog();
            
            //メールクライアントを作成する
            MailClient client = new MailClient(ReceiveConfig.Instance);

            //全てのメールを読み込む
            List<Message> messages = client.FetchAllMessages();

            // Reaching here means FetchAllMessages connected and logged in, so after an earlier
            // PopServerNotFoundException the recovery is logged once and the flag cleared.
            if (popServerConnectFailed)
            {
                log.Write(LogFile.Level.Informational, "POPサーバーへの接続に成功しました。", null);
                popServerConnectFailed = false;
            }

            //メールがあれば処理を行う
            if ((messages != null) && (0 < messages.Count))
            {
                // Messages come highest-numbered first. Each is tested against the subjects with
                // separate if statements. One whose subject matches none is neither answered nor
                // deleted, so it is fetched again on every poll.
                foreach (Message msg in messages)
                {
                    //メールデータを読み込む
                    string subject = msg.Headers.Subject;
                    // The sender address is used in the log lines and, as replyAddress, as the
                    // target of every reply.
                    string from = msg.Headers.From.Address;
                    DateTime dateSent = msg.Headers.DateSent;//送信日時は受信日時と同じではない
                    string body = "";
                    // Only the first text/plain part is read. Mail without one leaves body empty,
                    // so a date request in such mail finds no date.
                    var plainText = msg.FindFirstPlainTextVersion();
                    if (plainText != null)
                    {
                        body = plainText.GetBodyAsText();
                    }
               

                    //応答メール用
                    string title;
                    string replyAddress = msg.Headers.From.Address;

                    #region メール件名に応じた処理を行う

                    // 保守更新処理
                    if (String.Compare(subject, "保守更新", true) == 0)
                    {
                        // 保守契約の更新（差出人:XXXX@XXXX.XX, 送信日時:2004-04-30 21:43:19 ）
                        string logMessage = string.Format("保守契約の更新（差出人:{0}, 送信日時:{1} ）",
                            from, dateSent.ToString("yyyy-MM-dd HH:mm:ss"));
                        // The message is deleted before the license key from its body is saved, so
                        // a failed save is logged and not attempted again from the same mail.
                        log.Write(LogFile.Level.Informational, logMessage, null);

                        // メッセージの削除
                        client.DeleteMessage(msg.Headers.MessageId);

                        // ライセンスキーの登録
                        if (!Support.SaveLicenseKey(databaseFolder, body))
                        {
                            log.Write(LogFile.Level.Error, "ライセンスキーの登録に失敗しました。", null);
                        }
                        else
                        {
                            log.Write(LogFile.Level.Informational, "ライセンスキーを登録しました。", null);
                        }
                    }

                    //メニュー取得
                    if (string.IsNullOrEmpty(subject))
                    {
                        // An empty or missing subject is a menu request.
                        title = "メニュー";

                        // メニューの取得（差出人:XXXX@XXXX.XX, 送信日時:2004-04-30 21:43:19 ）
                        string logMessage = string.Format("メニューの取得（差出人:{0}, 送信日時:{1} ）",
                            from, dateSent.ToString("yyyy-MM-dd HH:mm:ss"));
                        log.Write(LogFile.Level.Informational, logMessage, null);

                        // メッセージの削除
                        client.DeleteMessage(msg.Headers.MessageId);

                        // The notice is the default reply; it is replaced by the menu only when
                        // Support.IsSupported is true for the database folder.
                        string replyMessage = "保守契約が切れているため本機能をご利用いただけません。";
                        if (Support.IsSupported(this.databaseFolder))
                        {
                            replyMessage = GetMenuHtml();
                        }

                        // メールの返信
                        client.SendMail(title, replyAddress, replyMessage, true);
                        log.Write(LogFile.Level.Informational, "メニューを送信しました。", null);
                    }

                    //予約簿
                    if (String.Compare(subject, SUBJECT_RESERVATION_TABLE, true) == 0)
                    {
                        title = "Re: 予約簿";

                        // 予約簿の取得（差出人:XXXX@XXXX.XX, 送信日時:2004-04-30 21:43:19 ）
                        string logMessage = string.Format("予約簿の取得（差出人:{0}, 送信日時:{1} ）",
                            from, dateSent.ToString("yyyy-MM-dd HH:mm:ss"));
                        // The request is logged and deleted before its reply is built. If building
                        // or sending the reply throws, the same request is not processed again on
                        // the next poll.
                        log.Write(LogFile.Level.Informational, logMessage, null);

                        // メッセージの削除
                        client.DeleteMessage(msg.Headers.MessageId);

                        string replyMessage = "保守契約が切れているため本機能をご利用いただけません。";
                        if (Support.IsSupported(this.databaseFolder))
                        {
                            //記載された日付2つを取得
                            DateTime? startDate = PickDate(body, 0);
                            // The first and second dates in the body become the start and end of
                            // the requested range.
                            DateTime? endDate = PickDate(body, 1);

                            //抽出できず
                            if (!startDate.HasValue)
                            {
                                // With no date at all, an error notice goes out as plain text and
                                // continue moves on to the next message; the later subject tests
                                // could not match this one anyway.
                                title += " (エラー)";
                                replyMessage = "取得する予約簿の日付が指定されていません。";
                                log.Write(LogFile.Level.Error, replyMessage, null);
                                client.SendMail(title, replyAddress, replyMessage, false);
                                continue;
                            }

                            //終了日が無い場合は開始日と同一
                            if (!endDate.HasValue)
                            {
                                // A single date asks for one day, so the title shows just that
                                // date in parentheses; two dates give "(start - end)".
                                endDate = startDate;

                                //件名
                                title += string.Format(" ({0})",
                                    startDate.Value.ToString("yyyy/MM/dd"));
                            }
                            else
                            {
                                //件名
                                title += string.Format(" ({0} - {1})",
                                    startDate.Value.ToString("yyyy/MM/dd"), endDate.Value.ToString("yyyy/MM/dd"));
                            }

                            // Reservation is disposed as soon as the HTML table is produced; that
                            // table becomes the reply body.
                            using (Rise.MiviLia.Reservation.Reservation reservation = new Rise.MiviLia.Reservation.Reservation(this.databaseFolder))
                            {
                                //予約簿を取得する
                                replyMessage = reservation.GetReservationTableHtml(startDate.Value, endDate.Value);                                    
                            }
                        }

                        //メールを返信する
                        client.SendMail(title, replyAddress, replyMessage, true);
                        log.Write(LogFile.Level.Informational, "予約簿を送信しました。", null);
                    }



                    //予約が入っていないところ
                    if (String.Compare(subject, SUBJECT_POSSIBLE_RESERVATION_TABLE, true) == 0)
                    {
                        title = "Re: 予約空き状況";

                        // 予約空き状況の取得（差出人:XXXX@XXXX.XX, 送信日時:2004-04-30 21:43:19 ）
                        string logMessage = string.Format("予約空き状況の取得（差出人:{0}, 送信日時:{1} ）",
                            from, dateSent.ToString("yyyy-MM-dd HH:mm:ss"));
                        log.Write(LogFile.Level.Informational, logMessage, null);

                        // メッセージの削除
                        client.DeleteMessage(msg.Headers.MessageId);

                        string replyMessage = "保守契約が切れているため本機能をご利用いただけません。";
                        if (Support.IsSupported(this.databaseFolder))
                        {
                            //記載された日付2つを取得
                            DateTime? startDate = PickDate(body, 0);
                            DateTime? endDate = PickDate(body, 1);

                            //抽出できず
                            if (!startDate.HasValue)
                            {
                                title += " (エラー)";
                                // The error text is the same as for a reservation-table request.
                                replyMessage = "取得する予約簿の日付が指定されていません。";
                                log.Write(LogFile.Level.Error, replyMessage, null);
                                client.SendMail(title, replyAddress, replyMessage, false);
                                continue;
                            }

                            //終了日が無い場合は+1週間
                            if (!endDate.HasValue)
                            {
                                // With no end date, the range is start plus six days, seven days
                                // inclusive; a Monday start ends on the following Sunday.
                                endDate = startDate.Value.AddDays(6);
                            }

                            //件名
                            title += string.Format("({0} - {1})",
                                startDate.Value.ToString("yyyy/MM/dd"), endDate.Value.ToString("yyyy/MM/dd"));

                            // The returned HTML replaces the expiry notice and is sent as an HTML
                            // reply.
                            using (Rise.MiviLia.Reservation.Reservation reservation = new Rise.MiviLia.Reservation.Reservation(this.databaseFolder))
                            {
                                //予約空き状況を取得する
                                replyMessage = reservation.GetPossibleReservationTableHtml(startDate.Value, endDate.Value);
                            }
                        }

                        //メールを返信する
                        client.SendMail(title, replyAddress, replyMessage, true);
                        log.Write(LogFile.Level.Informational, "予約空き状況を送信しました。", null);
                    }


                    // 連絡メール
                    if (String.Compare(subject, SUBJECT_COMMUNICATION_MAIL, true) == 0)
                    {
                       
                        // No reply is sent when the feature is supported; the mail is stored for
                        // staff instead. Here deletion comes after saving or replying, so if
                        // either throws, the mail stays on the server and is handled again on the
                        // next poll.
                        string logMessage = string.Format("連絡メール（差出人:{0}, 送信日時:{1} ）",
                            from, dateSent.ToString("yyyy-MM-dd HH:mm:ss"));
                        log.Write(LogFile.Level.Informational, logMessage, null);

                        string replyMessage = "保守契約が切れているため本機能をご利用いただけません。";

                        //連絡メールを保存する
                        if (Support.IsSupported(this.databaseFolder))
                        {
                            // Files go to Mail\Communication under the database folder, which is
                            // created on first use.
                            string dir = Path.Combine(databaseFolder, "Mail", "Communication");
                            if (!Directory.Exists(dir))
                            {
                                Directory.CreateDirectory(dir);
                            }

                            // ファイル名を作成する。
                            int serial = 1;
                            string fullPath = "";
                            // Names are the local receive time to the second followed by a
                            // three-digit serial, so several mails saved in the same second get
                            // 001, 002 and so on.
                            string receiveDateTimeStr = DateTime.Now.ToString("yyyyMMddHHmmss");
                            do
                            {
                                string fn = receiveDateTimeStr + serial.ToString("D3") + ".eml";
                                fullPath = Path.Combine(dir, fn);
                                // serial is raised after the name is built, so the loop stops at
                                // the first free name or after trying serial 999, when serial
                                // reaches 1000.
                                serial++;
                            } while (File.Exists(fullPath) && serial < 1000);

                            // 連絡メールの受信内容をファイルに保存する
                            using (FileStream fs = File.OpenWrite(fullPath))
                            {
                                // The message is written to the .eml file through OpenPop's
                                // Message.Save, and the log entry follows only after the write
                                // returns.
                                msg.Save(fs);
                                log.Write(LogFile.Level.Informational, "連絡メールを保存しました。", null);
                            }
                        }
                        else
                        {
                            // 保守契約切れを返信する
                            client.SendMail("Re: 連絡メール", replyAddress, replyMessage, true);
                        }

                        // メッセージの削除
                        client.DeleteMessage(msg.Headers.MessageId);
                    }

                    #endregion
                }
            }          
        }

        /// <summary>
        /// タイマーによるメール送受信を開始します。
        /// </summary>
        public void Start()
        {
            // Reloads the registry so settings saved since the shared instance was created take
            // effect. The database folder and interval then stay fixed until the next Start.
            ReceiveConfig.Instance.Load();
            this.databaseFolder = ReceiveConfig.Instance.DatabaseFolder;
            // ReceiveSpan is in seconds, so 60 gives one minute and the longest possible interval
            // is 65535 seconds.
            this.pollingInterval = new TimeSpan(0, 0, ReceiveConfig.Instance.ReceiveSpan);
            timer.Enabled = true;
            // The first poll runs on the first timer tick more than one second after Start.
            nextPoll = DateTime.Now.AddSeconds(1);
            IsStopped = false;
        }

        /// <summary>
        /// タイマーによるメール送受信を停止します。
        /// </summary>
        public void Stop()
        {
            // Disabling the timer stops new ticks; a poll already in progress runs to its end.
            timer.Enabled = false;
            IsStopped = true;
        }

        /// <summary>
        /// 指定された間隔でメール送受信処理を行います。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Elapsed handlers run on thread-pool threads and can overlap. UpdateNextPoll runs
            // inside this lock, so ticks that waited on it see the new nextPoll and skip.
            lock (lockObj)
            {
                if (nextPoll < DateTime.Now)
                {
                    try
                    {
                        // ネットワークに接続できるまで最大60秒待機する
                        var waitStart = DateTime.Now;
                        // Checks once a second for a usable network and gives up when more than 60
                        // whole seconds have passed, then calls ReceiveMail regardless. The wait
                        // holds the lock, so other ticks queue behind it.
                        while (!NetworkInterface.GetIsNetworkAvailable())
                        {
                            if (60 < (DateTime.Now - waitStart).Ticks / TimeSpan.TicksPerSecond)
                            {
                                break;
                            }

                            Thread.Sleep(1000);
                        }

                        // メール受信の実行
                        ReceiveMail();
                    }
                    catch (PopServerNotFoundException popNotFound)
                    {
                        // A missing POP server is logged and remembered so that the next
                        // successful fetch logs the recovery.
                        string message = string.Format("POPサーバーへの接続に失敗しました。({0})", popNotFound.Message);
                        log.Write(LogFile.Level.Error, message, null);
                        this.popServerConnectFailed = true;
                    }
                    catch (Exception ex)
                    {
                        // Pop3接続失敗、SMTPSSL接続失敗などをログに出力　
                        log.Write(LogFile.Level.Error, ex.Message, null);                       
                    }
                    finally
                    {
                        // Runs after success or failure alike, so a failing server is tried again
                        // after one full interval rather than on every tick.
                        UpdateNextPoll();
                    }
                }
            }
        }
    }
}

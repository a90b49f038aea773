/*
 * Starts MailReceive with the receive settings and logs under Mail\Log\Receive of the configured
 * database folder, keeping logs for 180 days. It stops after the number of seconds given as the
 * first argument or, when that is absent or not a number, after Enter is pressed.
 */
using System;
using System.IO;
using System.Threading;
using Rise.MiviLia.Log;
using Rise.MiviLia.Mail;

namespace MailReceiveExample
{
    /// <summary>
    /// メール自動応答（Rise.MiviLia.Mail）の使用例：レジストリの受信設定（ReceiveConfig）でメールの受信を開始し、
    /// Enterキーで（引数に秒数があればその秒数後に）停止する。
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            // ログ出力フォルダー（データベースフォルダー配下）
            LogFile.Instance.LogFolder = Path.Combine(ReceiveConfig.Instance.DatabaseFolder, "Mail", "Log", "Receive");
            LogFile.Instance.LogExpire = 180;

            // The log folder and expiry are set before Start, so they are already in place when
            // reception begins.
            MailReceive mailReceive = new MailReceive();
            mailReceive.Start();
            Console.WriteLine("メールの受信を開始しました。");

            int seconds;
            if (0 < args.Length && int.TryParse(args[0], out seconds))
            {
                Thread.Sleep(seconds * 1000);
            }
            else
            {
                Console.WriteLine("Enterキーで停止します。");
                Console.ReadLine();
            }

            mailReceive.Stop();
            Console.WriteLine("メールの受信を停止しました。");
        }
    }
}

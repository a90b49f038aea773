/*
 * Configures the LogFile singleton with a folder (the first argument, or Log under the current
 * directory) and a 30-day expiry, then purges expired logs. It writes three entries, rewriting and
 * then removing the last one, and prints today's yyyyMMdd.log.
 */
using System;
using System.IO;
using Rise.MiviLia.Log;

namespace LogExample
{
    /// <summary>
    /// ログ出力（Rise.MiviLia.Log）の使用例
    /// 引数：ログ出力フォルダー（省略時はカレントフォルダーのLog）
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            LogFile log = LogFile.Instance;
            log.LogFolder = 0 < args.Length ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "Log");
            // Set before DeleteOldLog so that the purge uses this expiry.
            log.LogExpire = 30;
            // 保存期限切れのログを削除する
            log.DeleteOldLog();

            log.Write(LogFile.Level.Informational, "処理を開始しました。", "LogExample");
            log.Write(LogFile.Level.Warning, "処理中です。(1/2)", "LogExample");
            // 最終行を更新する
            log.Update(LogFile.Level.Warning, "処理中です。(2/2)", "LogExample");
            log.Write(LogFile.Level.Error, "この行は削除されます。");
            // 最終行を削除する
            log.DeleteLastLine();

            string logFile = Path.Combine(log.LogFolder, DateTime.Today.ToString("yyyyMMdd") + ".log");
            Console.Write(File.ReadAllText(logFile));
        }
    }
}

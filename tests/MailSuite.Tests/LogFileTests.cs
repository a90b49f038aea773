/*
 * Checks the shared LogFile in two parts: it deletes old logs by the date in the file name, then
 * writes, repeats, updates and removes lines in today's log.
 */
using System;
using System.IO;
using Rise.MiviLia.Log;
using Xunit;

namespace MailSuite.Tests
{
    public class LogFileTests
    {
        [Fact]
        public void WriteUpdateDeleteLastLineAndDeleteOldLog()
        {
            string folder = Path.Combine(Path.GetTempPath(), "log-" + Guid.NewGuid().ToString("N"));
            // LogFile.Instance is shared, so the folder and expiry set here stay in force for
            // later users in the same test process.
            LogFile log = LogFile.Instance;
            log.LogFolder = folder;
            log.LogExpire = 30;
            Directory.CreateDirectory(folder);
            // File names are yyyyMMdd dates. With LogExpire 30, the file 31 days old is deleted
            // and the one exactly 30 days old is kept.
            string old = Path.Combine(folder, DateTime.Today.AddDays(-31).ToString("yyyyMMdd") + ".log");
            string kept = Path.Combine(folder, DateTime.Today.AddDays(-30).ToString("yyyyMMdd") + ".log");
            File.WriteAllText(old, "");
            File.WriteAllText(kept, "");
            log.DeleteOldLog();
            Assert.False(File.Exists(old));
            Assert.True(File.Exists(kept));

            log.Write(LogFile.Level.Informational, "開始", "Test");
            log.Write(LogFile.Level.Error, "失敗(1)");
            // 同じメッセージの繰り返しは最終行の更新になる
            log.Write(LogFile.Level.Error, "失敗(1)");
            log.Update(LogFile.Level.Warning, "失敗(2)", null);
            log.Write(LogFile.Level.Error, "消す行");
            log.DeleteLastLine();

            string[] lines = File.ReadAllLines(Path.Combine(folder, DateTime.Today.ToString("yyyyMMdd") + ".log"));
            // Five calls leave two lines. The repeated error updates the last line, Update turns
            // that line into the warning, and DeleteLastLine drops "消す行".
            Assert.Equal(2, lines.Length);
            Assert.EndsWith("[INFORMATIONAL] Test - 開始", lines[0]);
            // A null source leaves nothing between the level and the dash, hence the two spaces.
            Assert.EndsWith("[WARNING]  - 失敗(2)", lines[1]);
        }
    }
}

/*
 * Appends timestamped, level-tagged lines to one log file per day inside a configurable folder,
 * naming each file from a prefix plus the date as yyyyMMdd. A single lazily created instance holds
 * the settings and the text of the last message written. When Write receives the same text as
 * before, it hands off to Update, which overwrites the file's final line, so repeats collapse into
 * one refreshed entry. DeleteOldLog removes files dated before the retention window, and
 * DeleteLastLine drops the final line of today's file. Write, Update and DeleteLastLine swallow
 * I/O exceptions.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;

namespace Rise.MiviLia.Log
{
public sealed class LogFile
{
    private static volatile LogFile instance = null;
    private static object syncObject = new object();

    /// <summary>
    /// Double-checked locking: the outer test avoids the lock once the instance exists, and the
    /// inner test stops two threads that both saw null from each creating one.
    /// </summary>
    public static LogFile Instance
    {
        get
        {
            if (instance == null)
            {
                lock (syncObject)
                {
                    if (instance == null)
                    {
                        instance = new LogFile();
                    }
                }
            }
            return instance;
        }
    }

    public string FilePrefix { get; set; }
    public string LogFolder { get; set; }
    /// <summary>
    /// Retention period in days, read only by DeleteOldLog.
    /// </summary>
    public int LogExpire { get; set; }
    /// <summary>
    /// Write and Update drop messages whose level is below this value, because the enum values rise
    /// from Debug (0) to Fatal (4).
    /// </summary>
    public Level LogLevel { get; set; }

    public enum Level
    {
        Debug = 0,
        Informational = 1,
        Warning = 2,
        Error = 3,
        Fatal = 4
    }

    private LogFile()
    {
        FilePrefix = "";
        // Defaults to a Log folder at the root of the system drive, for example C:\Log.
        LogFolder = string.Format("{0}\\Log", Environment.GetEnvironmentVariable("SystemDrive"));
        LogExpire = 30;
        LogLevel = Level.Debug;
        LastMsg = "empty";
    }
    public void DeleteOldLog()
    {
        if (!Directory.Exists(LogFolder))
        {
            Directory.CreateDirectory(LogFolder);
        }

        // With LogExpire 30 on 31 March, the cutoff is 1 March, so a file dated 28 February is
        // deleted and one dated 1 March is kept.
        DateTime expireDate = DateTime.Today.AddDays(-1 * LogExpire);
        string logPattern = string.Format("{0}*.log", FilePrefix);

        foreach (string f in Directory.GetFiles(LogFolder, logPattern))
        {
            string filename = Path.GetFileNameWithoutExtension(f);
            // The name after the prefix must parse as exactly yyyyMMdd, so matching files with any
            // other suffix are left alone.
            string strDate = filename.Substring(FilePrefix.Length);
            DateTime dtDate;
            if (DateTime.TryParseExact(strDate, "yyyyMMdd", null, DateTimeStyles.None, out dtDate))
            {
                if (dtDate < expireDate)
                {
                    File.Delete(f);
                }
            }
        }
    }

    private string LastMsg;

    public void Write(Level level, string message, object caller = null)
    {
        // This test runs before the level filter, so a repeat goes to Update, which applies the
        // same filter itself.
        if (LastMsg == message)
        {
            Update(level, message, caller);
            return;
        }
        if (level < LogLevel)
        {
            return;
        }
        if (String.IsNullOrEmpty(LogFolder))
        {
            return;
        }
        try
        {
            if (!Directory.Exists(LogFolder))
            {
                Directory.CreateDirectory(LogFolder);
            }
        }
        catch (Exception)
        {
            return;
        }
        string fileName = string.Format("{0}{1}.log", FilePrefix, DateTime.Today.ToString("yyyyMMdd"));
        string path = Path.Combine(LogFolder, fileName);
        string strCaller = "";
        if (caller != null)
        {
            // A string caller is used as given, and any other object contributes only its type
            // name.
            strCaller = caller.GetType() == typeof(String) ? (String)caller : caller.GetType().Name;
        }
        try
        {
            // Assigned before the append, so a repeat is still detected even if this append then
            // fails.
            LastMsg = message;
            string log = string.Format("{0} [{1}] {2} - {3}\r\n", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), level.ToString().ToUpper(), strCaller, message);
            File.AppendAllText(path, log);
        }
        catch (Exception)
        {
        }
    }


    public void Update(Level level, string message, object caller)
    {
        if (level < LogLevel)
        {
            return;
        }
        if (String.IsNullOrEmpty(LogFolder))
        {
            return;
        }
        try
        {
            if (!Directory.Exists(LogFolder))
            {
                Directory.CreateDirectory(LogFolder);
            }
        }
        catch (Exception)
        {
            return;
        }
        string fileName = string.Format("{0}{1}.log", FilePrefix, DateTime.Today.ToString("yyyyMMdd"));
        string path = Path.Combine(LogFolder, fileName);
        string strCaller = "";
        if (caller != null)
        {
            strCaller = caller.GetType() == typeof(String) ? (String)caller : caller.GetType().Name;
        }
        try
        {
            var lines = File.Exists(path) ? File.ReadAllLines(path) : new string[0];
            // For an empty or missing file, this falls through to an ordinary append.
            if (lines.Length > 0)
            {
                string log = string.Format("{0} [{1}] {2} - {3}", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), level.ToString().ToUpper(), strCaller, message);
                // No trailing line break is needed here because WriteAllLines ends every line
                // itself.
                lines[lines.Length - 1] = log;
                File.WriteAllLines(path, lines);
            }
            else
            {
                string log = string.Format("{0} [{1}] {2} - {3}\r\n", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff"), level.ToString().ToUpper(), strCaller, message);
                File.AppendAllText(path, log);
            }
        }
        catch (Exception)
        {
        }
    }
    public void DeleteLastLine()
    {
        if (String.IsNullOrEmpty(LogFolder))
        {
            return;
        }
        try
        {
            if (!Directory.Exists(LogFolder))
            {
                Directory.CreateDirectory(LogFolder);
            }
        }
        catch (Exception)
        {
            return;
        }
        string fileName = string.Format("{0}{1}.log", FilePrefix, DateTime.Today.ToString("yyyyMMdd"));
        string path = Path.Combine(LogFolder, fileName);
        string[] lines;
        try
        {
            // If today's file does not exist, ReadAllLines throws and the catch leaves everything
            // unchanged.
            lines = File.ReadAllLines(path);
            if (lines.Length > 0)
            {
                lines = lines.Take(lines.Length - 1).ToArray();
                File.WriteAllLines(path, lines);
            }
        }
        catch (Exception)
        {
        }
    }
}
}

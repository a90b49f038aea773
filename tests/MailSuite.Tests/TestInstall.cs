/*
 * Provides the shared test setup. Each instance is a throwaway install with a copy of Bin, a
 * TrioV3.ini pointing at its own Database folder, and a database built from the sample files plus
 * empty tables from btrcreate. Run and Mono start child processes and collect their exit code,
 * output and error. The static mailbox helpers read and clear the Maildir used by the local mail
 * servers.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

// プログラムの起動と共有のメールサーバー・レジストリを使うため、テストは順に実行する
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MailSuite.Tests
{
    /// <summary>
    /// テスト用の一時インストール（Bin の複製、TrioV3.ini、Database）とローカルのメールボックス
    /// </summary>
    public class TestInstall : IDisposable
    {
        /// <summary>リポジトリのルート（tests/MailSuite.Tests/bin の 3 つ上、シャドウコピーされても元の場所から）</summary>
        public static readonly string RepoRoot = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(new Uri(typeof(TestInstall).Assembly.CodeBase).LocalPath), "..", "..", ".."));

        /// <summary>scripts/mailservers.sh のメールボックス</summary>
        public static readonly string MailDir = Path.Combine(Environment.GetEnvironmentVariable("MAIL_DIR") ?? "/tmp/mailsuite-mail", "Maildir");

        /// <summary>
        /// Unique for each instance and removed in Dispose.
        /// </summary>
        public string Root { get; private set; }
        public string Database { get; private set; }
        /// <summary>
        /// Lives under Database, so settings changes go into the copy, not into the repository's
        /// sample files.
        /// </summary>
        public string IniFile { get { return Path.Combine(Database, "GlobalSetting.ini"); } }

        public TestInstall()
        {
            Root = Path.Combine(Path.GetTempPath(), "mailsuite-" + Guid.NewGuid().ToString("N"));
            Database = CreateDatabase(Path.Combine(Root, "Database"));
            string bin = Path.Combine(Root, "Bin");
            Directory.CreateDirectory(bin);
            foreach (string file in Directory.GetFiles(Path.Combine(RepoRoot, "Bin")))
            {
                // No overwrite is needed because bin was just created empty.
                File.Copy(file, Path.Combine(bin, Path.GetFileName(file)));
            }
            // Root is also the working directory used by Mono, next to Bin and Database.
            File.WriteAllText(Path.Combine(Root, "TrioV3.ini"), "[Global]\r\nDATABASE=" + Database + "\r\n");
            ClearMailbox();
        }

        /// <summary>サンプルの設定と空のデータベースファイルを持つデータベースフォルダーを作る</summary>
        public static string CreateDatabase(string folder)
        {
            Directory.CreateDirectory(folder);
            foreach (string file in Directory.GetFiles(Path.Combine(RepoRoot, "sample", "Database")))
            {
                // Overwriting lets the copy run again on an existing folder.
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);
            }
            string[] defs = Directory.GetFiles(Path.Combine(RepoRoot, "stubs", "btrieve", "tables"), "*.def");
            // btrcreate gets the folder and then every .def path, each quoted so that a path with
            // spaces stays one argument.
            Run(Path.Combine(RepoRoot, "Bin", "btrcreate"), "\"" + folder + "\" " + string.Join(" ", defs.Select(d => "\"" + d + "\"")));
            return folder;
        }

        /// <summary>Bin のプログラムを Mono で実行する（引数は Windows と同じく引用符なし）</summary>
        public ProcessResult Mono(string exe, string arguments)
        {
            // The arguments are appended after the exe path exactly as given.
            return Run("mono", Path.Combine(Root, "Bin", exe) + " " + arguments, Root);
        }

        public static ProcessResult Run(string fileName, string arguments, string workingDirectory = null)
        {
            ProcessStartInfo info = new ProcessStartInfo(fileName, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                StandardOutputEncoding = Encoding.UTF8,
                WorkingDirectory = workingDirectory ?? RepoRoot,
            };
            using (Process process = Process.Start(info))
            {
                string output = process.StandardOutput.ReadToEnd();
                string error = process.StandardError.ReadToEnd();
                // Both streams are read to the end before waiting, so the result holds everything
                // the process wrote.
                process.WaitForExit();
                return new ProcessResult { ExitCode = process.ExitCode, Output = output, Error = error };
            }
        }

        /// <summary>メールボックスを空にする</summary>
        public static void ClearMailbox()
        {
            // Only new and cur are emptied.
            foreach (string sub in new[] { "new", "cur" })
            {
                foreach (string file in Directory.GetFiles(Path.Combine(MailDir, sub)))
                {
                    File.Delete(file);
                }
            }
        }

        /// <summary>メールボックスのメール（生のテキスト）</summary>
        public static string[] Mailbox()
        {
            return new[] { "new", "cur" }.SelectMany(sub => Directory.GetFiles(Path.Combine(MailDir, sub)))
                .Select(File.ReadAllText).ToArray();
        }

        /// <summary>メールボックスのメール（OpenPop の代替で読み込み）</summary>
        public static OpenPop.Mime.Message[] MailboxMessages()
        {
            return new[] { "new", "cur" }.SelectMany(sub => Directory.GetFiles(Path.Combine(MailDir, sub)))
                .Select(LoadMessage).ToArray();
        }

        /// <summary>emlファイルを OpenPop の代替で読み込む</summary>
        public static OpenPop.Mime.Message LoadMessage(string file)
        {
            using (FileStream stream = File.OpenRead(file))
            {
                return OpenPop.Mime.Message.Load(stream);
            }
        }

        public void Dispose()
        {
            // An IOException during cleanup is ignored so it can't fail a test that has already
            // passed.
            try { Directory.Delete(Root, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// Holds one process's exit code, standard output and standard error, filled once by Run.
    /// </summary>
    public class ProcessResult
    {
        public int ExitCode;
        public string Output;
        public string Error;
    }
}

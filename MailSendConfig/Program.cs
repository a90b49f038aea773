/*
 * Starts the Windows Forms message loop on an STA thread with ConfigForm as the main window; the
 * process ends when that form closes.
 */
using System;
using System.Windows.Forms;

namespace MailSendConfig
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。（メール送信設定画面）
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new ConfigForm());
        }
    }
}

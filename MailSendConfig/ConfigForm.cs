/*
 * Lets the user view and edit the shared SendConfig.Instance mail settings and write them back. On
 * Load the controls are filled from the shared instance, the OK button is disabled, and change
 * handlers are attached so that any later edit enables OK again. OK checks the two port fields and
 * the receive interval as unsigned 16-bit numbers, copies every control back into the shared
 * instance, and calls Save. The dialog closes only when all of that succeeds. The SMTP
 * authentication checkbox decides whether the SMTP user ID and password boxes are enabled and
 * whether their values are written back.
 */
using System;
using System.Windows.Forms;

namespace MailSendConfig
{
    /// <summary>
    /// メール送信設定画面
    /// </summary>
    public partial class ConfigForm : Form
    {
        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public ConfigForm()
        {
            // Creates the controls and wires the Load, OK, Cancel and SMTP authentication
            // handlers, so it must run before anything else touches a control.
            this.InitializeComponent();
        }

        /// <summary>
        /// 設定読み込み処理
        /// </summary>
        private void LoadConfig()
        {
            // 送信者
            this.txtSender.Text = SendConfig.Instance.Sender;
            // メールアドレス
            this.txtMailAddress.Text = SendConfig.Instance.MailAddress;
            // POP サーバー
            this.txtPopServer.Text = SendConfig.Instance.PopServer;
            // POP SSL
            this.cbxPopSSL.Checked = SendConfig.Instance.PopSSL;
            // POP ポート番号
            this.txtPopPort.Text = SendConfig.Instance.PopPort.ToString();
            // POP ユーザーID
            this.txtPopUserId.Text = SendConfig.Instance.PopUserId;
            // POP パスワード
            this.txtPopPassword.Text = SendConfig.Instance.PopPassword;
            // POP 受信間隔
            this.txtReceiveSpan.Text = SendConfig.Instance.ReceiveSpan.ToString();

            // SMTP サーバー
            this.txtSmtpServer.Text = SendConfig.Instance.SmtpServer;
            // SMTP SSL
            this.cbxSmtpSSL.Checked = SendConfig.Instance.SmtpSSL;
            // SMTP ポート番号
            this.txtSmtpPort.Text = SendConfig.Instance.SmtpPort.ToString();
            // POP before SMTP
            this.cbxPopBeforeSmtp.Checked = SendConfig.Instance.PopBeforeSmtp;
            // SMTP 認証
            this.cbxSmtpAuthentication.Checked = SendConfig.Instance.SmtpAuthentication;
            // SMTPユーザーID
            this.txtSmtpUserId.Text = SendConfig.Instance.SmtpUserId;
            // SMTPパスワード
            this.txtSmtpPassword.Text = SendConfig.Instance.SmtpPassword;
            // SMTP認証チェックが無い時は入力させない
            if (!this.cbxSmtpAuthentication.Checked)
            {
                // 入力内容を消さないようにする（Tab でジャンプを防止する）
                this.txtSmtpUserId.Enabled = false;
                // Setting Checked to false raises no CheckedChanged when the box is already
                // unchecked, so the designer-wired handler would not disable these boxes; this
                // does it explicitly. When Checked becomes true, that handler has already enabled
                // them.
                this.txtSmtpPassword.Enabled = false;
            }
        }

        /// <summary>
        /// 設定保存処理
        /// </summary>
        private bool SaveConfig()
        {
            // POP ポート番号
            ushort popPort;
            // 入力値が数値として正しくない場合
            if (!ushort.TryParse(this.txtPopPort.Text, out popPort))
            {
                // ushort.TryParse rejects empty text, negative numbers and values above 65535:
                // "70000" and "-1" land here, while "0" and "8080" pass. The checks stop at the
                // first bad field, so only one warning appears.
                MessageBox.Show(
                    "受信のポート番号が不正です。",
                    "",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning);

                // 該当コントロールにフォーカスを移動
                this.txtPopPort.Focus();

                // Returning before the try block means nothing is written to the shared instance
                // when any field fails.
                return false;
            }
            // SMTP ポート番号
            ushort smtpPort;
            // 入力値が数値として正しくない場合
            if (!ushort.TryParse(this.txtSmtpPort.Text, out smtpPort))
            {
                // The send port follows the same rule: its text must parse as a value from 0 to
                // 65535.
                MessageBox.Show(
                    "送信のポート番号が不正です。",
                    "",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning);

                // 該当コントロールにフォーカスを移動
                this.txtSmtpPort.Focus();

                return false;
            }
            // POP 受信間隔
            ushort receiveSpan;
            // 入力値が数値として正しくない場合
            if (!ushort.TryParse(this.txtReceiveSpan.Text, out receiveSpan))
            {
                // The interval has the same 0 to 65535 limit, counted in the seconds shown by the
                // unit label beside the box.
                MessageBox.Show(
                    "受信間隔が不正です。",
                    "",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning);

                // 該当コントロールにフォーカスを移動
                this.txtReceiveSpan.Focus();

                return false;
            }

            // 例外のトラップ
            try
            {
                // 送信者
                SendConfig.Instance.Sender = this.txtSender.Text;
                // メールアドレス
                SendConfig.Instance.MailAddress = this.txtMailAddress.Text;
                // POP サーバー
                SendConfig.Instance.PopServer = this.txtPopServer.Text;
                // POP SSL
                SendConfig.Instance.PopSSL = this.cbxPopSSL.Checked;
                // POP ポート番号
                SendConfig.Instance.PopPort = popPort;
                // POP ユーザーID
                SendConfig.Instance.PopUserId = this.txtPopUserId.Text;
                // POP パスワード
                SendConfig.Instance.PopPassword = this.txtPopPassword.Text;
                // POP 受信間隔
                SendConfig.Instance.ReceiveSpan = receiveSpan;
                // SMTP サーバー
                SendConfig.Instance.SmtpServer = this.txtSmtpServer.Text;
                // SMTP SSL
                SendConfig.Instance.SmtpSSL = this.cbxSmtpSSL.Checked;
                // SMTP ポート番号
                SendConfig.Instance.SmtpPort = smtpPort;
                // POP before SMTP
                SendConfig.Instance.PopBeforeSmtp = this.cbxPopBeforeSmtp.Checked;
                // SMTP 認証
                SendConfig.Instance.SmtpAuthentication = this.cbxSmtpAuthentication.Checked;
                // When authentication is unchecked, the stored SMTP user ID and password are left
                // as they were, so previously saved credentials survive.
                if (this.cbxSmtpAuthentication.Checked)
                {
                    // SMTPユーザーID
                    SendConfig.Instance.SmtpUserId = this.txtSmtpUserId.Text;
                    // SMTPパスワード
                    SendConfig.Instance.SmtpPassword = this.txtSmtpPassword.Text;
                }

                // Save runs only after every property has been assigned. If a setter or Save
                // throws, the assignments that already completed stay in the shared instance and
                // are not undone here.
                SendConfig.Instance.Save();
            }
            catch (Exception ex)
            {
                // The exception text is appended so the user can see why saving failed.
                MessageBox.Show(
                    "設定の保存に失敗しました。" + ex.Message,
                    "エラー",
                    System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning);

                // Returning false keeps the dialog open, so the user can correct the input or
                // cancel.
                return false;
            }
            // Returns true only after all three numeric checks pass and Save returns without
            // throwing.
            return true;
        }

        /// <summary>
        /// コントロール変更時の処理
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベント データ</param>
        private void ControlChanged(object sender, EventArgs e)
        {
            // OK ボタンを使用可能にする
            this.btnOk.Enabled = true;
        }

        #region イベント ハンドラ

        /// <summary>
        /// フォーム ロード処理
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベント データ</param>
        private void ConfigForm_Load(object sender, EventArgs e)
        {
            // 設定読み込み
            this.LoadConfig();
            // 最初は OK ボタンを使えない状態にしておく
            this.btnOk.Enabled = false;
            
            // イベント登録
            this.txtSender.TextChanged += this.ControlChanged;
            // These subscriptions are added after LoadConfig has run and OK has been disabled, so
            // filling the controls from stored settings does not count as an edit. The
            // authentication checkbox ends up with two handlers: the designer-wired enable toggle
            // and ControlChanged.
            this.txtMailAddress.TextChanged += this.ControlChanged;
            this.txtPopServer.TextChanged += this.ControlChanged;
            this.cbxPopSSL.CheckedChanged += this.ControlChanged;
            this.txtPopPort.TextChanged += this.ControlChanged;
            this.txtPopUserId.TextChanged += this.ControlChanged;
            this.txtPopPassword.TextChanged += this.ControlChanged;
            this.txtReceiveSpan.TextChanged += this.ControlChanged;
            this.txtSmtpServer.TextChanged += this.ControlChanged;
            this.cbxSmtpSSL.CheckedChanged += this.ControlChanged;
            this.txtSmtpPort.TextChanged += this.ControlChanged;
            this.cbxPopBeforeSmtp.CheckedChanged += this.ControlChanged;
            this.cbxSmtpAuthentication.CheckedChanged += this.ControlChanged;
            this.txtSmtpUserId.TextChanged += this.ControlChanged;
            this.txtSmtpPassword.TextChanged += this.ControlChanged;
        }

        /// <summary>
        /// SMTP認証 チェック変更
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベント データ</param>
        private void cbxSmtpAuthentication_CheckedChanged(object sender, EventArgs e)
        {
            // チェックの状態でSMTPユーザーID、SMTPパスワードの可否を切り替える
            bool check = this.cbxSmtpAuthentication.Checked;
            // 入力内容を消さないようにする（Tab でジャンプを防止する）
            this.txtSmtpUserId.Enabled = check;
            // Disabling the boxes instead of clearing them keeps the typed values, and Tab skips a
            // disabled box.
            this.txtSmtpPassword.Enabled = check;
        }

        /// <summary>
        /// OK ボタン クリック
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベント データ</param>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // SaveConfig shows its own messages and moves focus on failure, so this handler only
            // needs its result.
            if (this.SaveConfig())
            {
                // The dialog closes only after a successful save, so the shared instance already
                // holds the edited values.
                this.Close();
            }
        }

        /// <summary>
        /// キャンセル ボタン クリック
        /// </summary>
        /// <param name="sender">イベント送信者</param>
        /// <param name="e">イベント データ</param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Cancel closes without calling SaveConfig, so no field is checked and nothing from
            // the controls is written.
            this.Close();
        }
        #endregion
    }
}

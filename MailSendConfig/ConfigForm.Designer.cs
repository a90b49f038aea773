namespace MailSendConfig
{
    partial class ConfigForm
    {
        /// <summary>
        /// 必要なデザイナー変数です。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true、破棄しない場合は false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows フォーム デザイナーで生成されたコード

        /// <summary>
        /// デザイナー サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディターで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigForm));
            this.gbxSmtpConfig = new System.Windows.Forms.GroupBox();
            this.lblSmtpIdPasswordGuide = new System.Windows.Forms.Label();
            this.cbxSmtpAuthentication = new System.Windows.Forms.CheckBox();
            this.cbxPopBeforeSmtp = new System.Windows.Forms.CheckBox();
            this.cbxSmtpSSL = new System.Windows.Forms.CheckBox();
            this.txtSmtpPort = new System.Windows.Forms.TextBox();
            this.lblSmtpPort = new System.Windows.Forms.Label();
            this.txtSmtpPassword = new System.Windows.Forms.TextBox();
            this.lblSmtpServer = new System.Windows.Forms.Label();
            this.lblSmtpPassword = new System.Windows.Forms.Label();
            this.txtSmtpServer = new System.Windows.Forms.TextBox();
            this.lblSmtpUserId = new System.Windows.Forms.Label();
            this.txtSmtpUserId = new System.Windows.Forms.TextBox();
            this.gbxPopConfig = new System.Windows.Forms.GroupBox();
            this.lblReceiveSpanUnit = new System.Windows.Forms.Label();
            this.txtReceiveSpan = new System.Windows.Forms.TextBox();
            this.lblReceiveSpan = new System.Windows.Forms.Label();
            this.cbxPopSSL = new System.Windows.Forms.CheckBox();
            this.txtPopPort = new System.Windows.Forms.TextBox();
            this.lblPopPort = new System.Windows.Forms.Label();
            this.txtPopPassword = new System.Windows.Forms.TextBox();
            this.lblPopServer = new System.Windows.Forms.Label();
            this.lblPopPassword = new System.Windows.Forms.Label();
            this.txtPopServer = new System.Windows.Forms.TextBox();
            this.lblPopUserId = new System.Windows.Forms.Label();
            this.txtPopUserId = new System.Windows.Forms.TextBox();
            this.txtMailAddress = new System.Windows.Forms.TextBox();
            this.lblMailAddress = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblSender = new System.Windows.Forms.Label();
            this.txtSender = new System.Windows.Forms.TextBox();
            this.gbxSmtpConfig.SuspendLayout();
            this.gbxPopConfig.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbxSmtpConfig
            // 
            this.gbxSmtpConfig.Controls.Add(this.lblSmtpIdPasswordGuide);
            this.gbxSmtpConfig.Controls.Add(this.cbxSmtpAuthentication);
            this.gbxSmtpConfig.Controls.Add(this.cbxPopBeforeSmtp);
            this.gbxSmtpConfig.Controls.Add(this.cbxSmtpSSL);
            this.gbxSmtpConfig.Controls.Add(this.txtSmtpPort);
            this.gbxSmtpConfig.Controls.Add(this.lblSmtpPort);
            this.gbxSmtpConfig.Controls.Add(this.txtSmtpPassword);
            this.gbxSmtpConfig.Controls.Add(this.lblSmtpServer);
            this.gbxSmtpConfig.Controls.Add(this.lblSmtpPassword);
            this.gbxSmtpConfig.Controls.Add(this.txtSmtpServer);
            this.gbxSmtpConfig.Controls.Add(this.lblSmtpUserId);
            this.gbxSmtpConfig.Controls.Add(this.txtSmtpUserId);
            this.gbxSmtpConfig.Location = new System.Drawing.Point(12, 215);
            this.gbxSmtpConfig.Name = "gbxSmtpConfig";
            this.gbxSmtpConfig.Size = new System.Drawing.Size(390, 181);
            this.gbxSmtpConfig.TabIndex = 5;
            this.gbxSmtpConfig.TabStop = false;
            this.gbxSmtpConfig.Text = "送信";
            // 
            // lblSmtpIdPasswordGuide
            // 
            this.lblSmtpIdPasswordGuide.AutoSize = true;
            this.lblSmtpIdPasswordGuide.Location = new System.Drawing.Point(25, 161);
            this.lblSmtpIdPasswordGuide.Name = "lblSmtpIdPasswordGuide";
            this.lblSmtpIdPasswordGuide.Size = new System.Drawing.Size(208, 12);
            this.lblSmtpIdPasswordGuide.TabIndex = 11;
            this.lblSmtpIdPasswordGuide.Text = "（省略時は受信用のIDとパスワードを使用）";
            // 
            // cbxSmtpAuthentication
            // 
            this.cbxSmtpAuthentication.AutoSize = true;
            this.cbxSmtpAuthentication.Location = new System.Drawing.Point(6, 98);
            this.cbxSmtpAuthentication.Name = "cbxSmtpAuthentication";
            this.cbxSmtpAuthentication.Size = new System.Drawing.Size(111, 16);
            this.cbxSmtpAuthentication.TabIndex = 6;
            this.cbxSmtpAuthentication.Text = "SMTP認証を使用";
            this.cbxSmtpAuthentication.UseVisualStyleBackColor = true;
            this.cbxSmtpAuthentication.CheckedChanged += new System.EventHandler(this.cbxSmtpAuthentication_CheckedChanged);
            // 
            // cbxPopBeforeSmtp
            // 
            this.cbxPopBeforeSmtp.AutoSize = true;
            this.cbxPopBeforeSmtp.Location = new System.Drawing.Point(6, 76);
            this.cbxPopBeforeSmtp.Name = "cbxPopBeforeSmtp";
            this.cbxPopBeforeSmtp.Size = new System.Drawing.Size(149, 16);
            this.cbxPopBeforeSmtp.TabIndex = 5;
            this.cbxPopBeforeSmtp.Text = "POP before SMTPを使用";
            this.cbxPopBeforeSmtp.UseVisualStyleBackColor = true;
            // 
            // cbxSmtpSSL
            // 
            this.cbxSmtpSSL.AutoSize = true;
            this.cbxSmtpSSL.Location = new System.Drawing.Point(340, 19);
            this.cbxSmtpSSL.Name = "cbxSmtpSSL";
            this.cbxSmtpSSL.Size = new System.Drawing.Size(44, 16);
            this.cbxSmtpSSL.TabIndex = 2;
            this.cbxSmtpSSL.Text = "SSL";
            this.cbxSmtpSSL.UseVisualStyleBackColor = true;
            // 
            // txtSmtpPort
            // 
            this.txtSmtpPort.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtSmtpPort.Location = new System.Drawing.Point(89, 42);
            this.txtSmtpPort.Name = "txtSmtpPort";
            this.txtSmtpPort.Size = new System.Drawing.Size(60, 19);
            this.txtSmtpPort.TabIndex = 4;
            // 
            // lblSmtpPort
            // 
            this.lblSmtpPort.AutoSize = true;
            this.lblSmtpPort.Location = new System.Drawing.Point(6, 45);
            this.lblSmtpPort.Name = "lblSmtpPort";
            this.lblSmtpPort.Size = new System.Drawing.Size(59, 12);
            this.lblSmtpPort.TabIndex = 3;
            this.lblSmtpPort.Text = "ポート番号:";
            // 
            // txtSmtpPassword
            // 
            this.txtSmtpPassword.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtSmtpPassword.Location = new System.Drawing.Point(89, 139);
            this.txtSmtpPassword.Name = "txtSmtpPassword";
            this.txtSmtpPassword.Size = new System.Drawing.Size(200, 19);
            this.txtSmtpPassword.TabIndex = 10;
            this.txtSmtpPassword.UseSystemPasswordChar = true;
            // 
            // lblSmtpServer
            // 
            this.lblSmtpServer.AutoSize = true;
            this.lblSmtpServer.Location = new System.Drawing.Point(6, 20);
            this.lblSmtpServer.Name = "lblSmtpServer";
            this.lblSmtpServer.Size = new System.Drawing.Size(77, 12);
            this.lblSmtpServer.TabIndex = 0;
            this.lblSmtpServer.Text = "SMTPサーバー:";
            // 
            // lblSmtpPassword
            // 
            this.lblSmtpPassword.AutoSize = true;
            this.lblSmtpPassword.Location = new System.Drawing.Point(25, 142);
            this.lblSmtpPassword.Name = "lblSmtpPassword";
            this.lblSmtpPassword.Size = new System.Drawing.Size(54, 12);
            this.lblSmtpPassword.TabIndex = 9;
            this.lblSmtpPassword.Text = "パスワード:";
            // 
            // txtSmtpServer
            // 
            this.txtSmtpServer.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtSmtpServer.Location = new System.Drawing.Point(89, 17);
            this.txtSmtpServer.Name = "txtSmtpServer";
            this.txtSmtpServer.Size = new System.Drawing.Size(242, 19);
            this.txtSmtpServer.TabIndex = 1;
            // 
            // lblSmtpUserId
            // 
            this.lblSmtpUserId.AutoSize = true;
            this.lblSmtpUserId.Location = new System.Drawing.Point(25, 117);
            this.lblSmtpUserId.Name = "lblSmtpUserId";
            this.lblSmtpUserId.Size = new System.Drawing.Size(58, 12);
            this.lblSmtpUserId.TabIndex = 7;
            this.lblSmtpUserId.Text = "ユーザーID:";
            // 
            // txtSmtpUserId
            // 
            this.txtSmtpUserId.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtSmtpUserId.Location = new System.Drawing.Point(89, 114);
            this.txtSmtpUserId.Name = "txtSmtpUserId";
            this.txtSmtpUserId.Size = new System.Drawing.Size(200, 19);
            this.txtSmtpUserId.TabIndex = 8;
            // 
            // gbxPopConfig
            // 
            this.gbxPopConfig.Controls.Add(this.lblReceiveSpanUnit);
            this.gbxPopConfig.Controls.Add(this.txtReceiveSpan);
            this.gbxPopConfig.Controls.Add(this.lblReceiveSpan);
            this.gbxPopConfig.Controls.Add(this.cbxPopSSL);
            this.gbxPopConfig.Controls.Add(this.txtPopPort);
            this.gbxPopConfig.Controls.Add(this.lblPopPort);
            this.gbxPopConfig.Controls.Add(this.txtPopPassword);
            this.gbxPopConfig.Controls.Add(this.lblPopServer);
            this.gbxPopConfig.Controls.Add(this.lblPopPassword);
            this.gbxPopConfig.Controls.Add(this.txtPopServer);
            this.gbxPopConfig.Controls.Add(this.lblPopUserId);
            this.gbxPopConfig.Controls.Add(this.txtPopUserId);
            this.gbxPopConfig.Location = new System.Drawing.Point(12, 62);
            this.gbxPopConfig.Name = "gbxPopConfig";
            this.gbxPopConfig.Size = new System.Drawing.Size(390, 147);
            this.gbxPopConfig.TabIndex = 4;
            this.gbxPopConfig.TabStop = false;
            this.gbxPopConfig.Text = "受信";
            // 
            // lblReceiveSpanUnit
            // 
            this.lblReceiveSpanUnit.AutoSize = true;
            this.lblReceiveSpanUnit.Location = new System.Drawing.Point(155, 121);
            this.lblReceiveSpanUnit.Name = "lblReceiveSpanUnit";
            this.lblReceiveSpanUnit.Size = new System.Drawing.Size(17, 12);
            this.lblReceiveSpanUnit.TabIndex = 11;
            this.lblReceiveSpanUnit.Text = "秒";
            // 
            // txtReceiveSpan
            // 
            this.txtReceiveSpan.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtReceiveSpan.Location = new System.Drawing.Point(89, 118);
            this.txtReceiveSpan.Name = "txtReceiveSpan";
            this.txtReceiveSpan.Size = new System.Drawing.Size(60, 19);
            this.txtReceiveSpan.TabIndex = 10;
            // 
            // lblReceiveSpan
            // 
            this.lblReceiveSpan.AutoSize = true;
            this.lblReceiveSpan.Location = new System.Drawing.Point(6, 121);
            this.lblReceiveSpan.Name = "lblReceiveSpan";
            this.lblReceiveSpan.Size = new System.Drawing.Size(55, 12);
            this.lblReceiveSpan.TabIndex = 9;
            this.lblReceiveSpan.Text = "受信間隔:";
            // 
            // cbxPopSSL
            // 
            this.cbxPopSSL.AutoSize = true;
            this.cbxPopSSL.Location = new System.Drawing.Point(340, 20);
            this.cbxPopSSL.Name = "cbxPopSSL";
            this.cbxPopSSL.Size = new System.Drawing.Size(44, 16);
            this.cbxPopSSL.TabIndex = 2;
            this.cbxPopSSL.Text = "SSL";
            this.cbxPopSSL.UseVisualStyleBackColor = true;
            // 
            // txtPopPort
            // 
            this.txtPopPort.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtPopPort.Location = new System.Drawing.Point(89, 43);
            this.txtPopPort.Name = "txtPopPort";
            this.txtPopPort.Size = new System.Drawing.Size(60, 19);
            this.txtPopPort.TabIndex = 4;
            // 
            // lblPopPort
            // 
            this.lblPopPort.AutoSize = true;
            this.lblPopPort.Location = new System.Drawing.Point(6, 46);
            this.lblPopPort.Name = "lblPopPort";
            this.lblPopPort.Size = new System.Drawing.Size(59, 12);
            this.lblPopPort.TabIndex = 3;
            this.lblPopPort.Text = "ポート番号:";
            // 
            // txtPopPassword
            // 
            this.txtPopPassword.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtPopPassword.Location = new System.Drawing.Point(89, 93);
            this.txtPopPassword.Name = "txtPopPassword";
            this.txtPopPassword.Size = new System.Drawing.Size(200, 19);
            this.txtPopPassword.TabIndex = 8;
            this.txtPopPassword.UseSystemPasswordChar = true;
            // 
            // lblPopServer
            // 
            this.lblPopServer.AutoSize = true;
            this.lblPopServer.Location = new System.Drawing.Point(6, 21);
            this.lblPopServer.Name = "lblPopServer";
            this.lblPopServer.Size = new System.Drawing.Size(69, 12);
            this.lblPopServer.TabIndex = 0;
            this.lblPopServer.Text = "POPサーバー:";
            // 
            // lblPopPassword
            // 
            this.lblPopPassword.AutoSize = true;
            this.lblPopPassword.Location = new System.Drawing.Point(6, 96);
            this.lblPopPassword.Name = "lblPopPassword";
            this.lblPopPassword.Size = new System.Drawing.Size(54, 12);
            this.lblPopPassword.TabIndex = 7;
            this.lblPopPassword.Text = "パスワード:";
            // 
            // txtPopServer
            // 
            this.txtPopServer.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtPopServer.Location = new System.Drawing.Point(89, 18);
            this.txtPopServer.Name = "txtPopServer";
            this.txtPopServer.Size = new System.Drawing.Size(242, 19);
            this.txtPopServer.TabIndex = 1;
            // 
            // lblPopUserId
            // 
            this.lblPopUserId.AutoSize = true;
            this.lblPopUserId.Location = new System.Drawing.Point(6, 71);
            this.lblPopUserId.Name = "lblPopUserId";
            this.lblPopUserId.Size = new System.Drawing.Size(58, 12);
            this.lblPopUserId.TabIndex = 5;
            this.lblPopUserId.Text = "ユーザーID:";
            // 
            // txtPopUserId
            // 
            this.txtPopUserId.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.txtPopUserId.Location = new System.Drawing.Point(89, 68);
            this.txtPopUserId.Name = "txtPopUserId";
            this.txtPopUserId.Size = new System.Drawing.Size(200, 19);
            this.txtPopUserId.TabIndex = 6;
            // 
            // txtMailAddress
            // 
            this.txtMailAddress.Location = new System.Drawing.Point(99, 37);
            this.txtMailAddress.Name = "txtMailAddress";
            this.txtMailAddress.Size = new System.Drawing.Size(301, 19);
            this.txtMailAddress.TabIndex = 3;
            // 
            // lblMailAddress
            // 
            this.lblMailAddress.AutoSize = true;
            this.lblMailAddress.Location = new System.Drawing.Point(10, 40);
            this.lblMailAddress.Name = "lblMailAddress";
            this.lblMailAddress.Size = new System.Drawing.Size(71, 12);
            this.lblMailAddress.TabIndex = 2;
            this.lblMailAddress.Text = "メールアドレス:";
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(244, 417);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 6;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(325, 417);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "キャンセル";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblSender
            // 
            this.lblSender.AutoSize = true;
            this.lblSender.Location = new System.Drawing.Point(10, 15);
            this.lblSender.Name = "lblSender";
            this.lblSender.Size = new System.Drawing.Size(43, 12);
            this.lblSender.TabIndex = 0;
            this.lblSender.Text = "送信者:";
            // 
            // txtSender
            // 
            this.txtSender.Location = new System.Drawing.Point(99, 12);
            this.txtSender.Name = "txtSender";
            this.txtSender.Size = new System.Drawing.Size(301, 19);
            this.txtSender.TabIndex = 1;
            // 
            // ConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(414, 452);
            this.Controls.Add(this.txtSender);
            this.Controls.Add(this.lblSender);
            this.Controls.Add(this.lblMailAddress);
            this.Controls.Add(this.txtMailAddress);
            this.Controls.Add(this.gbxPopConfig);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.gbxSmtpConfig);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigForm";
            this.Text = "OD-Works メール設定";
            this.Load += new System.EventHandler(this.ConfigForm_Load);
            this.gbxSmtpConfig.ResumeLayout(false);
            this.gbxSmtpConfig.PerformLayout();
            this.gbxPopConfig.ResumeLayout(false);
            this.gbxPopConfig.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox gbxPopConfig;
        private System.Windows.Forms.TextBox txtPopPort;
        private System.Windows.Forms.Label lblPopPort;
        private System.Windows.Forms.TextBox txtPopPassword;
        private System.Windows.Forms.Label lblPopServer;
        private System.Windows.Forms.Label lblPopPassword;
        private System.Windows.Forms.TextBox txtPopServer;
        private System.Windows.Forms.Label lblPopUserId;
        private System.Windows.Forms.TextBox txtPopUserId;
        private System.Windows.Forms.TextBox txtMailAddress;
        private System.Windows.Forms.Label lblMailAddress;
        private System.Windows.Forms.GroupBox gbxSmtpConfig;
        private System.Windows.Forms.CheckBox cbxSmtpSSL;
        private System.Windows.Forms.TextBox txtSmtpPort;
        private System.Windows.Forms.Label lblSmtpPort;
        private System.Windows.Forms.TextBox txtSmtpPassword;
        private System.Windows.Forms.Label lblSmtpServer;
        private System.Windows.Forms.Label lblSmtpPassword;
        private System.Windows.Forms.TextBox txtSmtpServer;
        private System.Windows.Forms.Label lblSmtpUserId;
        private System.Windows.Forms.TextBox txtSmtpUserId;
        private System.Windows.Forms.CheckBox cbxPopSSL;
        private System.Windows.Forms.CheckBox cbxSmtpAuthentication;
        private System.Windows.Forms.CheckBox cbxPopBeforeSmtp;
        private System.Windows.Forms.Label lblSmtpIdPasswordGuide;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label lblReceiveSpanUnit;
        private System.Windows.Forms.TextBox txtReceiveSpan;
        private System.Windows.Forms.Label lblReceiveSpan;
        private System.Windows.Forms.Label lblSender;
        private System.Windows.Forms.TextBox txtSender;
    }
}

namespace PELLELIX
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.cbAutoExit = new System.Windows.Forms.CheckBox();
            this.cbSendIt = new System.Windows.Forms.CheckBox();
            this.cbLogIt = new System.Windows.Forms.CheckBox();
            this.label10 = new System.Windows.Forms.Label();
            this.lbEnsign = new System.Windows.Forms.ListBox();
            this.edtLog = new System.Windows.Forms.TextBox();
            this.edtQueue = new System.Windows.Forms.TextBox();
            this.edtPath = new System.Windows.Forms.TextBox();
            this.edtVersion = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.edtTime = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.edtReconnect = new System.Windows.Forms.TextBox();
            this.lblReconnect = new System.Windows.Forms.Label();
            this.edtAccount = new System.Windows.Forms.TextBox();
            this.lblAccount = new System.Windows.Forms.Label();
            this.edtPassword = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.edtUsername = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.cbShowData = new System.Windows.Forms.CheckBox();
            this.edtSymbol = new System.Windows.Forms.TextBox();
            this.edtPrice = new System.Windows.Forms.TextBox();
            this.cbTestIt = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.edtPulse = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.cbShowRefresh = new System.Windows.Forms.CheckBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.button1 = new System.Windows.Forms.Button();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbAutoExit
            // 
            this.cbAutoExit.AutoSize = true;
            this.cbAutoExit.Checked = true;
            this.cbAutoExit.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbAutoExit.Location = new System.Drawing.Point(494, 69);
            this.cbAutoExit.Name = "cbAutoExit";
            this.cbAutoExit.Size = new System.Drawing.Size(68, 17);
            this.cbAutoExit.TabIndex = 71;
            this.cbAutoExit.Text = "Auto Exit";
            this.cbAutoExit.UseVisualStyleBackColor = true;
            // 
            // cbSendIt
            // 
            this.cbSendIt.AutoSize = true;
            this.cbSendIt.Checked = true;
            this.cbSendIt.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbSendIt.Location = new System.Drawing.Point(494, 55);
            this.cbSendIt.Name = "cbSendIt";
            this.cbSendIt.Size = new System.Drawing.Size(60, 17);
            this.cbSendIt.TabIndex = 70;
            this.cbSendIt.Text = "Send It";
            this.cbSendIt.UseVisualStyleBackColor = true;
            // 
            // cbLogIt
            // 
            this.cbLogIt.AutoSize = true;
            this.cbLogIt.Checked = true;
            this.cbLogIt.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbLogIt.Location = new System.Drawing.Point(494, 39);
            this.cbLogIt.Name = "cbLogIt";
            this.cbLogIt.Size = new System.Drawing.Size(53, 17);
            this.cbLogIt.TabIndex = 69;
            this.cbLogIt.Text = "Log It";
            this.cbLogIt.UseVisualStyleBackColor = true;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(351, 67);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(81, 13);
            this.label10.TabIndex = 68;
            this.label10.Text = "Ensign Symbols";
            // 
            // lbEnsign
            // 
            this.lbEnsign.FormattingEnabled = true;
            this.lbEnsign.Location = new System.Drawing.Point(354, 82);
            this.lbEnsign.Name = "lbEnsign";
            this.lbEnsign.Size = new System.Drawing.Size(129, 108);
            this.lbEnsign.Sorted = true;
            this.lbEnsign.TabIndex = 67;
            this.lbEnsign.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lbEnsign_MouseDoubleClick);
            // 
            // edtLog
            // 
            this.edtLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.edtLog.Location = new System.Drawing.Point(-4, 300);
            this.edtLog.Multiline = true;
            this.edtLog.Name = "edtLog";
            this.edtLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.edtLog.Size = new System.Drawing.Size(615, 148);
            this.edtLog.TabIndex = 66;
            this.edtLog.DoubleClick += new System.EventHandler(this.edtLog_DoubleClick);
            // 
            // edtQueue
            // 
            this.edtQueue.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.edtQueue.ForeColor = System.Drawing.Color.Blue;
            this.edtQueue.Location = new System.Drawing.Point(92, 218);
            this.edtQueue.Name = "edtQueue";
            this.edtQueue.ReadOnly = true;
            this.edtQueue.Size = new System.Drawing.Size(498, 20);
            this.edtQueue.TabIndex = 65;
            this.edtQueue.WordWrap = false;
            // 
            // edtPath
            // 
            this.edtPath.Location = new System.Drawing.Point(92, 195);
            this.edtPath.Name = "edtPath";
            this.edtPath.ReadOnly = true;
            this.edtPath.Size = new System.Drawing.Size(498, 20);
            this.edtPath.TabIndex = 64;
            this.edtPath.WordWrap = false;
            // 
            // edtVersion
            // 
            this.edtVersion.Location = new System.Drawing.Point(92, 172);
            this.edtVersion.Name = "edtVersion";
            this.edtVersion.ReadOnly = true;
            this.edtVersion.Size = new System.Drawing.Size(256, 20);
            this.edtVersion.TabIndex = 63;
            this.edtVersion.WordWrap = false;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(12, 221);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(39, 13);
            this.label8.TabIndex = 62;
            this.label8.Text = "Queue";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(12, 198);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(29, 13);
            this.label7.TabIndex = 61;
            this.label7.Text = "Path";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(11, 175);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(42, 13);
            this.label6.TabIndex = 60;
            this.label6.Text = "Version";
            // 
            // edtTime
            // 
            this.edtTime.Location = new System.Drawing.Point(92, 126);
            this.edtTime.Name = "edtTime";
            this.edtTime.ReadOnly = true;
            this.edtTime.Size = new System.Drawing.Size(256, 20);
            this.edtTime.TabIndex = 59;
            this.edtTime.WordWrap = false;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(11, 129);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(30, 13);
            this.label5.TabIndex = 58;
            this.label5.Text = "Time";
            // 
            // edtReconnect
            // 
            this.edtReconnect.Location = new System.Drawing.Point(92, 103);
            this.edtReconnect.Name = "edtReconnect";
            this.edtReconnect.ReadOnly = true;
            this.edtReconnect.Size = new System.Drawing.Size(100, 20);
            this.edtReconnect.TabIndex = 57;
            this.edtReconnect.Visible = false;
            this.edtReconnect.WordWrap = false;
            // 
            // lblReconnect
            // 
            this.lblReconnect.AutoSize = true;
            this.lblReconnect.Location = new System.Drawing.Point(11, 106);
            this.lblReconnect.Name = "lblReconnect";
            this.lblReconnect.Size = new System.Drawing.Size(60, 13);
            this.lblReconnect.TabIndex = 56;
            this.lblReconnect.Text = "Reconnect";
            this.lblReconnect.Visible = false;
            // 
            // edtAccount
            // 
            this.edtAccount.Location = new System.Drawing.Point(92, 80);
            this.edtAccount.Name = "edtAccount";
            this.edtAccount.ReadOnly = true;
            this.edtAccount.Size = new System.Drawing.Size(100, 20);
            this.edtAccount.TabIndex = 55;
            this.edtAccount.Visible = false;
            this.edtAccount.WordWrap = false;
            // 
            // lblAccount
            // 
            this.lblAccount.AutoSize = true;
            this.lblAccount.Location = new System.Drawing.Point(11, 83);
            this.lblAccount.Name = "lblAccount";
            this.lblAccount.Size = new System.Drawing.Size(47, 13);
            this.lblAccount.TabIndex = 54;
            this.lblAccount.Text = "Account";
            this.lblAccount.Visible = false;
            // 
            // edtPassword
            // 
            this.edtPassword.Location = new System.Drawing.Point(92, 57);
            this.edtPassword.Name = "edtPassword";
            this.edtPassword.PasswordChar = '*';
            this.edtPassword.ReadOnly = true;
            this.edtPassword.Size = new System.Drawing.Size(100, 20);
            this.edtPassword.TabIndex = 53;
            this.edtPassword.UseSystemPasswordChar = true;
            this.edtPassword.WordWrap = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(11, 60);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 13);
            this.label2.TabIndex = 52;
            this.label2.Text = "Password";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(11, 37);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(55, 13);
            this.label1.TabIndex = 51;
            this.label1.Text = "Username";
            // 
            // edtUsername
            // 
            this.edtUsername.Location = new System.Drawing.Point(92, 34);
            this.edtUsername.Name = "edtUsername";
            this.edtUsername.ReadOnly = true;
            this.edtUsername.Size = new System.Drawing.Size(100, 20);
            this.edtUsername.TabIndex = 50;
            this.edtUsername.WordWrap = false;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(12, 244);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(28, 13);
            this.label11.TabIndex = 74;
            this.label11.Text = "Test";
            // 
            // cbShowData
            // 
            this.cbShowData.AutoSize = true;
            this.cbShowData.Location = new System.Drawing.Point(494, 83);
            this.cbShowData.Name = "cbShowData";
            this.cbShowData.Size = new System.Drawing.Size(79, 17);
            this.cbShowData.TabIndex = 77;
            this.cbShowData.Text = "Show Data";
            this.cbShowData.UseVisualStyleBackColor = true;
            // 
            // edtSymbol
            // 
            this.edtSymbol.Location = new System.Drawing.Point(92, 241);
            this.edtSymbol.Name = "edtSymbol";
            this.edtSymbol.Size = new System.Drawing.Size(68, 20);
            this.edtSymbol.TabIndex = 78;
            // 
            // edtPrice
            // 
            this.edtPrice.Location = new System.Drawing.Point(163, 241);
            this.edtPrice.Name = "edtPrice";
            this.edtPrice.Size = new System.Drawing.Size(100, 20);
            this.edtPrice.TabIndex = 79;
            // 
            // cbTestIt
            // 
            this.cbTestIt.AutoSize = true;
            this.cbTestIt.Location = new System.Drawing.Point(494, 115);
            this.cbTestIt.Name = "cbTestIt";
            this.cbTestIt.Size = new System.Drawing.Size(56, 17);
            this.cbTestIt.TabIndex = 80;
            this.cbTestIt.Text = "Test It";
            this.cbTestIt.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(12, 152);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(33, 13);
            this.label9.TabIndex = 81;
            this.label9.Text = "Pulse";
            // 
            // edtPulse
            // 
            this.edtPulse.Location = new System.Drawing.Point(92, 149);
            this.edtPulse.Name = "edtPulse";
            this.edtPulse.ReadOnly = true;
            this.edtPulse.Size = new System.Drawing.Size(256, 20);
            this.edtPulse.TabIndex = 82;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(270, 244);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(78, 13);
            this.label12.TabIndex = 83;
            this.label12.Text = "(Example: IBM)";
            // 
            // cbShowRefresh
            // 
            this.cbShowRefresh.AutoSize = true;
            this.cbShowRefresh.Location = new System.Drawing.Point(494, 99);
            this.cbShowRefresh.Name = "cbShowRefresh";
            this.cbShowRefresh.Size = new System.Drawing.Size(93, 17);
            this.cbShowRefresh.TabIndex = 84;
            this.cbShowRefresh.Text = "Show Refresh";
            this.cbShowRefresh.UseVisualStyleBackColor = true;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(610, 24);
            this.menuStrip1.TabIndex = 85;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(35, 20);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(103, 22);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(237, 65);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 86;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // Form1
            // 
            this.AccessibleName = "";
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(610, 445);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.cbShowRefresh);
            this.Controls.Add(this.label12);
            this.Controls.Add(this.edtPulse);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.cbTestIt);
            this.Controls.Add(this.edtPrice);
            this.Controls.Add(this.edtSymbol);
            this.Controls.Add(this.cbShowData);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.cbAutoExit);
            this.Controls.Add(this.cbSendIt);
            this.Controls.Add(this.cbLogIt);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.lbEnsign);
            this.Controls.Add(this.edtLog);
            this.Controls.Add(this.edtQueue);
            this.Controls.Add(this.edtPath);
            this.Controls.Add(this.edtVersion);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.edtTime);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.edtReconnect);
            this.Controls.Add(this.lblReconnect);
            this.Controls.Add(this.edtAccount);
            this.Controls.Add(this.lblAccount);
            this.Controls.Add(this.edtPassword);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.edtUsername);
            this.Controls.Add(this.menuStrip1);
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.Text = "PELLELIX";
            this.Load += new System.EventHandler(this.Form1_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox cbAutoExit;
        private System.Windows.Forms.CheckBox cbSendIt;
        private System.Windows.Forms.CheckBox cbLogIt;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ListBox lbEnsign;
        private System.Windows.Forms.TextBox edtLog;
        private System.Windows.Forms.TextBox edtQueue;
        private System.Windows.Forms.TextBox edtPath;
        private System.Windows.Forms.TextBox edtVersion;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox edtTime;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox edtReconnect;
        private System.Windows.Forms.Label lblReconnect;
        private System.Windows.Forms.TextBox edtAccount;
        private System.Windows.Forms.Label lblAccount;
        private System.Windows.Forms.TextBox edtPassword;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox edtUsername;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.CheckBox cbShowData;
        private System.Windows.Forms.TextBox edtSymbol;
        private System.Windows.Forms.TextBox edtPrice;
        private System.Windows.Forms.CheckBox cbTestIt;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox edtPulse;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.CheckBox cbShowRefresh;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.Button button1;
    }
}

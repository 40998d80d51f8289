namespace ZENRATEC.AgentManager.GUI.NasCredential
{
    partial class FormCredentials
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCredentials));
            this.cbSSL = new System.Windows.Forms.CheckBox();
            this.label_username = new System.Windows.Forms.Label();
            this.label_password = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOk = new System.Windows.Forms.Button();
            this.cmbIp = new System.Windows.Forms.ComboBox();
            this.cbVssHwProvider = new System.Windows.Forms.CheckBox();
            this.gbSupportComponents = new System.Windows.Forms.GroupBox();
            this.cbSnapAgentVMware = new System.Windows.Forms.CheckBox();
            this.cbSnapAgentWindows = new System.Windows.Forms.CheckBox();
            this.gbNasSettings = new System.Windows.Forms.GroupBox();
            this.txtIp = new wmgCMS.WaterMarkTextBox();
            this.txtPort = new wmgCMS.WaterMarkTextBox();
            this.txtPassword = new wmgCMS.WaterMarkTextBox();
            this.txtUsername = new wmgCMS.WaterMarkTextBox();
            this.toolTipIp = new System.Windows.Forms.ToolTip(this.components);
            this.toolTipPort = new System.Windows.Forms.ToolTip(this.components);
            this.gbSupportComponents.SuspendLayout();
            this.gbNasSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // cbSSL
            // 
            this.cbSSL.AutoSize = true;
            this.cbSSL.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbSSL.Location = new System.Drawing.Point(8, 42);
            this.cbSSL.Name = "cbSSL";
            this.cbSSL.Size = new System.Drawing.Size(130, 18);
            this.cbSSL.TabIndex = 4;
            this.cbSSL.Text = "Use SSL Connection";
            this.cbSSL.UseVisualStyleBackColor = true;
            this.cbSSL.CheckedChanged += new System.EventHandler(this.cbSSL_CheckedChanged);
            // 
            // label_username
            // 
            this.label_username.AutoSize = true;
            this.label_username.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_username.Location = new System.Drawing.Point(7, 63);
            this.label_username.Name = "label_username";
            this.label_username.Size = new System.Drawing.Size(70, 14);
            this.label_username.TabIndex = 6;
            this.label_username.Text = "User Name:";
            // 
            // label_password
            // 
            this.label_password.AutoSize = true;
            this.label_password.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_password.Location = new System.Drawing.Point(7, 89);
            this.label_password.Name = "label_password";
            this.label_password.Size = new System.Drawing.Size(62, 14);
            this.label_password.TabIndex = 8;
            this.label_password.Text = "Password:";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(307, 223);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(62, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Enabled = false;
            this.btnOk.Location = new System.Drawing.Point(239, 224);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(62, 22);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // cmbIp
            // 
            this.cmbIp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbIp.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbIp.FormattingEnabled = true;
            this.cmbIp.Location = new System.Drawing.Point(8, 17);
            this.cmbIp.Name = "cmbIp";
            this.cmbIp.Size = new System.Drawing.Size(202, 20);
            this.cmbIp.TabIndex = 1;
            this.cmbIp.TextChanged += new System.EventHandler(this.cmbIp_TextChanged);
            // 
            // cbVssHwProvider
            // 
            this.cbVssHwProvider.AutoSize = true;
            this.cbVssHwProvider.Location = new System.Drawing.Point(6, 18);
            this.cbVssHwProvider.Name = "cbVssHwProvider";
            this.cbVssHwProvider.Size = new System.Drawing.Size(112, 16);
            this.cbVssHwProvider.TabIndex = 1;
            this.cbVssHwProvider.Text = "VSS H/W Provider";
            this.cbVssHwProvider.UseVisualStyleBackColor = true;
            this.cbVssHwProvider.CheckedChanged += new System.EventHandler(this.cbVssHwProvider_CheckedChanged);
            // 
            // gbSupportComponents
            // 
            this.gbSupportComponents.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbSupportComponents.Controls.Add(this.cbSnapAgentVMware);
            this.gbSupportComponents.Controls.Add(this.cbSnapAgentWindows);
            this.gbSupportComponents.Controls.Add(this.cbVssHwProvider);
            this.gbSupportComponents.Location = new System.Drawing.Point(12, 132);
            this.gbSupportComponents.Name = "gbSupportComponents";
            this.gbSupportComponents.Size = new System.Drawing.Size(357, 87);
            this.gbSupportComponents.TabIndex = 2;
            this.gbSupportComponents.TabStop = false;
            this.gbSupportComponents.Text = "Supported Components";
            // 
            // cbSnapAgentVMware
            // 
            this.cbSnapAgentVMware.AutoSize = true;
            this.cbSnapAgentVMware.Location = new System.Drawing.Point(6, 62);
            this.cbSnapAgentVMware.Name = "cbSnapAgentVMware";
            this.cbSnapAgentVMware.Size = new System.Drawing.Size(157, 16);
            this.cbSnapAgentVMware.TabIndex = 3;
            this.cbSnapAgentVMware.Text = "Snapshot Agent for VMware";
            this.cbSnapAgentVMware.UseVisualStyleBackColor = true;
            this.cbSnapAgentVMware.CheckedChanged += new System.EventHandler(this.cbSnapAgentVMware_CheckedChanged);
            // 
            // cbSnapAgentWindows
            // 
            this.cbSnapAgentWindows.AutoSize = true;
            this.cbSnapAgentWindows.Location = new System.Drawing.Point(6, 40);
            this.cbSnapAgentWindows.Name = "cbSnapAgentWindows";
            this.cbSnapAgentWindows.Size = new System.Drawing.Size(161, 16);
            this.cbSnapAgentWindows.TabIndex = 2;
            this.cbSnapAgentWindows.Text = "Snapshot Agent for Windows";
            this.cbSnapAgentWindows.UseVisualStyleBackColor = true;
            this.cbSnapAgentWindows.CheckedChanged += new System.EventHandler(this.cbSnapAgentWindows_CheckedChanged);
            // 
            // gbNasSettings
            // 
            this.gbNasSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gbNasSettings.Controls.Add(this.cmbIp);
            this.gbNasSettings.Controls.Add(this.txtIp);
            this.gbNasSettings.Controls.Add(this.txtPort);
            this.gbNasSettings.Controls.Add(this.cbSSL);
            this.gbNasSettings.Controls.Add(this.txtPassword);
            this.gbNasSettings.Controls.Add(this.label_username);
            this.gbNasSettings.Controls.Add(this.txtUsername);
            this.gbNasSettings.Controls.Add(this.label_password);
            this.gbNasSettings.Location = new System.Drawing.Point(12, 11);
            this.gbNasSettings.Name = "gbNasSettings";
            this.gbNasSettings.Size = new System.Drawing.Size(357, 115);
            this.gbNasSettings.TabIndex = 1;
            this.gbNasSettings.TabStop = false;
            this.gbNasSettings.Text = "NAS Settings";
            // 
            // txtIp
            // 
            this.txtIp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtIp.BackColor = System.Drawing.SystemColors.Window;
            this.txtIp.Cursor = System.Windows.Forms.Cursors.Default;
            this.txtIp.Location = new System.Drawing.Point(8, 18);
            this.txtIp.MaxLength = 15;
            this.txtIp.Name = "txtIp";
            this.txtIp.Size = new System.Drawing.Size(202, 22);
            this.txtIp.TabIndex = 2;
            this.txtIp.WaterMarkColor = System.Drawing.Color.Gray;
            this.txtIp.WaterMarkText = "Please enter IP address";
            this.txtIp.TextChanged += new System.EventHandler(this.txtIP_TextChanged);
            // 
            // txtPort
            // 
            this.txtPort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPort.BackColor = System.Drawing.SystemColors.Window;
            this.txtPort.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.txtPort.Font = new System.Drawing.Font("新細明體", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.txtPort.ForeColor = System.Drawing.SystemColors.WindowFrame;
            this.txtPort.Location = new System.Drawing.Point(216, 17);
            this.txtPort.MaxLength = 8;
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new System.Drawing.Size(135, 22);
            this.txtPort.TabIndex = 3;
            this.txtPort.WaterMarkColor = System.Drawing.Color.Gray;
            this.txtPort.WaterMarkText = "Please enter port";
            this.txtPort.TextChanged += new System.EventHandler(this.txtPort_TextChanged);
            this.txtPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPort_KeyPress);
            // 
            // txtPassword
            // 
            this.txtPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPassword.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPassword.ForeColor = System.Drawing.SystemColors.WindowFrame;
            this.txtPassword.Location = new System.Drawing.Point(79, 86);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(273, 22);
            this.txtPassword.TabIndex = 9;
            this.txtPassword.WaterMarkColor = System.Drawing.Color.Gray;
            this.txtPassword.WaterMarkText = "Please enter password";
            this.txtPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
            // 
            // txtUsername
            // 
            this.txtUsername.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtUsername.Font = new System.Drawing.Font("Calibri", 9F);
            this.txtUsername.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtUsername.Location = new System.Drawing.Point(79, 60);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new System.Drawing.Size(273, 22);
            this.txtUsername.TabIndex = 7;
            this.txtUsername.Text = "admin";
            this.txtUsername.WaterMarkColor = System.Drawing.Color.Gray;
            this.txtUsername.WaterMarkText = "Please enter user name";
            this.txtUsername.TextChanged += new System.EventHandler(this.txtUsername_TextChanged);
            // 
            // FormCredentials
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(384, 255);
            this.Controls.Add(this.gbNasSettings);
            this.Controls.Add(this.gbSupportComponents);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnCancel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormCredentials";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Credentials";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormCredentials_FormClosed);
            this.Load += new System.EventHandler(this.FormCredentials_Load);
            this.gbSupportComponents.ResumeLayout(false);
            this.gbSupportComponents.PerformLayout();
            this.gbNasSettings.ResumeLayout(false);
            this.gbNasSettings.PerformLayout();
            this.ResumeLayout(false);

        }

        private wmgCMS.WaterMarkTextBox txtUsername;
        private wmgCMS.WaterMarkTextBox txtPassword;
        private wmgCMS.WaterMarkTextBox txtIp;
        private wmgCMS.WaterMarkTextBox txtPort;
        private System.Windows.Forms.CheckBox cbSSL;
        private System.Windows.Forms.Label label_username;
        private System.Windows.Forms.Label label_password;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.ComboBox cmbIp;
        private System.Windows.Forms.CheckBox cbVssHwProvider;
        private System.Windows.Forms.GroupBox gbSupportComponents;
        private System.Windows.Forms.CheckBox cbSnapAgentVMware;
        private System.Windows.Forms.CheckBox cbSnapAgentWindows;
        private System.Windows.Forms.GroupBox gbNasSettings;
        private System.Windows.Forms.ToolTip toolTipIp;
        private System.Windows.Forms.ToolTip toolTipPort;
    }
}

namespace ZENRATEC.AgentManager.GUI.VCenterCredential
{
    partial class FormVCenterCredential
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormVCenterCredential));
            this.gbVcenterSettings = new System.Windows.Forms.GroupBox();
            this.txtPassword = new wmgCMS.WaterMarkTextBox();
            this.txtUsername = new wmgCMS.WaterMarkTextBox();
            this.txtVcenterIp = new wmgCMS.WaterMarkTextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblUsername = new System.Windows.Forms.Label();
            this.lblVcenterIP = new System.Windows.Forms.Label();
            this.gbSnapshotSettings = new System.Windows.Forms.GroupBox();
            this.cbQuiesceSnapshot = new System.Windows.Forms.CheckBox();
            this.cbMemorySnapshot = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.gbVcenterSettings.SuspendLayout();
            this.gbSnapshotSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbVcenterSettings
            // 
            this.gbVcenterSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbVcenterSettings.Controls.Add(this.txtPassword);
            this.gbVcenterSettings.Controls.Add(this.txtUsername);
            this.gbVcenterSettings.Controls.Add(this.txtVcenterIp);
            this.gbVcenterSettings.Controls.Add(this.lblPassword);
            this.gbVcenterSettings.Controls.Add(this.lblUsername);
            this.gbVcenterSettings.Controls.Add(this.lblVcenterIP);
            this.gbVcenterSettings.Location = new System.Drawing.Point(12, 12);
            this.gbVcenterSettings.Name = "gbVcenterSettings";
            this.gbVcenterSettings.Size = new System.Drawing.Size(347, 100);
            this.gbVcenterSettings.TabIndex = 0;
            this.gbVcenterSettings.TabStop = false;
            this.gbVcenterSettings.Text = "vCenter Settings";
            // 
            // txtPassword
            // 
            this.txtPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPassword.Location = new System.Drawing.Point(120, 63);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(211, 20);
            this.txtPassword.TabIndex = 5;
            this.txtPassword.WaterMarkColor = System.Drawing.Color.Gray;
            this.txtPassword.WaterMarkText = "Please enter password";
            this.txtPassword.TextChanged += new System.EventHandler(this.checkSettingsComplete);
            // 
            // txtUsername
            // 
            this.txtUsername.Location = new System.Drawing.Point(120, 39);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new System.Drawing.Size(211, 20);
            this.txtUsername.TabIndex = 4;
            this.txtUsername.WaterMarkColor = System.Drawing.Color.Gray;
            this.txtUsername.WaterMarkText = "Please enter username";
            this.txtUsername.TextChanged += new System.EventHandler(this.checkSettingsComplete);
            // 
            // txtVcenterIp
            // 
            this.txtVcenterIp.Location = new System.Drawing.Point(120, 13);
            this.txtVcenterIp.Name = "txtVcenterIp";
            this.txtVcenterIp.Size = new System.Drawing.Size(211, 20);
            this.txtVcenterIp.TabIndex = 3;
            this.txtVcenterIp.WaterMarkColor = System.Drawing.Color.Gray;
            this.txtVcenterIp.WaterMarkText = "Please enter IP address / Name";
            this.txtVcenterIp.TextChanged += new System.EventHandler(this.txtBox_vCenterIp_text_change);
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(18, 66);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(53, 13);
            this.lblPassword.TabIndex = 2;
            this.lblPassword.Text = "Password";
            // 
            // lblUsername
            // 
            this.lblUsername.AutoSize = true;
            this.lblUsername.Location = new System.Drawing.Point(18, 41);
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Size = new System.Drawing.Size(55, 13);
            this.lblUsername.TabIndex = 1;
            this.lblUsername.Text = "Username";
            // 
            // lblVcenterIP
            // 
            this.lblVcenterIP.AutoSize = true;
            this.lblVcenterIP.Location = new System.Drawing.Point(18, 16);
            this.lblVcenterIP.Name = "lblVcenterIP";
            this.lblVcenterIP.Size = new System.Drawing.Size(96, 13);
            this.lblVcenterIP.TabIndex = 0;
            this.lblVcenterIP.Text = "IP address / Name";
            // 
            // gbSnapshotSettings
            // 
            this.gbSnapshotSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbSnapshotSettings.Controls.Add(this.cbQuiesceSnapshot);
            this.gbSnapshotSettings.Controls.Add(this.cbMemorySnapshot);
            this.gbSnapshotSettings.Controls.Add(this.label4);
            this.gbSnapshotSettings.Location = new System.Drawing.Point(11, 116);
            this.gbSnapshotSettings.Name = "gbSnapshotSettings";
            this.gbSnapshotSettings.Size = new System.Drawing.Size(347, 137);
            this.gbSnapshotSettings.TabIndex = 1;
            this.gbSnapshotSettings.TabStop = false;
            this.gbSnapshotSettings.Text = "Virtual Machine Snapshot Settings";
            // 
            // cbQuiesceSnapshot
            // 
            this.cbQuiesceSnapshot.Location = new System.Drawing.Point(24, 107);
            this.cbQuiesceSnapshot.Name = "cbQuiesceSnapshot";
            this.cbQuiesceSnapshot.Size = new System.Drawing.Size(317, 24);
            this.cbQuiesceSnapshot.TabIndex = 2;
            this.cbQuiesceSnapshot.Text = "Quiesce guest file system (Needs VMware Tools installed)\r\n";
            this.cbQuiesceSnapshot.UseVisualStyleBackColor = true;
            this.cbQuiesceSnapshot.CheckedChanged += new System.EventHandler(this.checkSettingsComplete);
            // 
            // cbMemorySnapshot
            // 
            this.cbMemorySnapshot.Location = new System.Drawing.Point(24, 81);
            this.cbMemorySnapshot.Name = "cbMemorySnapshot";
            this.cbMemorySnapshot.Size = new System.Drawing.Size(317, 24);
            this.cbMemorySnapshot.TabIndex = 1;
            this.cbMemorySnapshot.Text = "Snapshot virtual machine's memory (Needs more time)";
            this.cbMemorySnapshot.UseVisualStyleBackColor = true;
            this.cbMemorySnapshot.CheckStateChanged += new System.EventHandler(this.checkSettingsComplete);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(22, 26);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(309, 45);
            this.label4.TabIndex = 0;
            this.label4.Text = "ZENRATEC Snapshot Agent can create VMware® compatible virtual machine snapshots of the virtual machines located in the iSCSI Datastore. Please select VMware® snapshot options:";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Enabled = false;
            this.btnOK.Location = new System.Drawing.Point(202, 259);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(283, 259);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // FormVCenterCredential
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(371, 294);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.gbSnapshotSettings);
            this.Controls.Add(this.gbVcenterSettings);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(16, 333);
            this.Name = "FormVCenterCredential";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "VMware Settings";
            this.gbVcenterSettings.ResumeLayout(false);
            this.gbVcenterSettings.PerformLayout();
            this.gbSnapshotSettings.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox gbVcenterSettings;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Label lblUsername;
        private System.Windows.Forms.Label lblVcenterIP;
        private System.Windows.Forms.GroupBox gbSnapshotSettings;
        private System.Windows.Forms.CheckBox cbQuiesceSnapshot;
        private System.Windows.Forms.CheckBox cbMemorySnapshot;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private wmgCMS.WaterMarkTextBox txtPassword;
        private wmgCMS.WaterMarkTextBox txtUsername;
        private wmgCMS.WaterMarkTextBox txtVcenterIp;
    }
}

namespace ZENRATEC.AgentManager.GUI.VMwareSettings
{
    partial class FormSettings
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
            this.gbSnapshotSettings = new System.Windows.Forms.GroupBox();
            this.lblSnapVmQuiesceEnabled = new System.Windows.Forms.Label();
            this.lblSnapVmMemoryEnabled = new System.Windows.Forms.Label();
            this.lblSnapVmQuiesce = new System.Windows.Forms.Label();
            this.lblSnapVmMemory = new System.Windows.Forms.Label();
            this.gbVcenterSettings = new System.Windows.Forms.GroupBox();
            this.lblVcUsername = new System.Windows.Forms.Label();
            this.lblVcPassword = new System.Windows.Forms.Label();
            this.lblVcServer = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblUsername = new System.Windows.Forms.Label();
            this.lblVcenterIP = new System.Windows.Forms.Label();
            this.btnEdit = new System.Windows.Forms.Button();
            this.gbSnapshotSettings.SuspendLayout();
            this.gbVcenterSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbSnapshotSettings
            // 
            this.gbSnapshotSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbSnapshotSettings.Controls.Add(this.lblSnapVmQuiesceEnabled);
            this.gbSnapshotSettings.Controls.Add(this.lblSnapVmMemoryEnabled);
            this.gbSnapshotSettings.Controls.Add(this.lblSnapVmQuiesce);
            this.gbSnapshotSettings.Controls.Add(this.lblSnapVmMemory);
            this.gbSnapshotSettings.Location = new System.Drawing.Point(11, 110);
            this.gbSnapshotSettings.Name = "gbSnapshotSettings";
            this.gbSnapshotSettings.Size = new System.Drawing.Size(383, 79);
            this.gbSnapshotSettings.TabIndex = 3;
            this.gbSnapshotSettings.TabStop = false;
            this.gbSnapshotSettings.Text = "Virtual Machine Snapshot Settings";
            // 
            // lblSnapVmQuiesceEnabled
            // 
            this.lblSnapVmQuiesceEnabled.AutoSize = true;
            this.lblSnapVmQuiesceEnabled.Location = new System.Drawing.Point(312, 50);
            this.lblSnapVmQuiesceEnabled.Name = "lblSnapVmQuiesceEnabled";
            this.lblSnapVmQuiesceEnabled.Size = new System.Drawing.Size(16, 13);
            this.lblSnapVmQuiesceEnabled.TabIndex = 6;
            this.lblSnapVmQuiesceEnabled.Text = "---";
            // 
            // lblSnapVmMemoryEnabled
            // 
            this.lblSnapVmMemoryEnabled.AutoSize = true;
            this.lblSnapVmMemoryEnabled.Location = new System.Drawing.Point(312, 26);
            this.lblSnapVmMemoryEnabled.Name = "lblSnapVmMemoryEnabled";
            this.lblSnapVmMemoryEnabled.Size = new System.Drawing.Size(16, 13);
            this.lblSnapVmMemoryEnabled.TabIndex = 5;
            this.lblSnapVmMemoryEnabled.Text = "---";
            // 
            // lblSnapVmQuiesce
            // 
            this.lblSnapVmQuiesce.AutoSize = true;
            this.lblSnapVmQuiesce.Location = new System.Drawing.Point(18, 50);
            this.lblSnapVmQuiesce.Name = "lblSnapVmQuiesce";
            this.lblSnapVmQuiesce.Size = new System.Drawing.Size(278, 13);
            this.lblSnapVmQuiesce.TabIndex = 4;
            this.lblSnapVmQuiesce.Text = "Quiesce guest file system (Needs VMware Tools installed)";
            // 
            // lblSnapVmMemory
            // 
            this.lblSnapVmMemory.AutoSize = true;
            this.lblSnapVmMemory.Location = new System.Drawing.Point(18, 26);
            this.lblSnapVmMemory.Name = "lblSnapVmMemory";
            this.lblSnapVmMemory.Size = new System.Drawing.Size(260, 13);
            this.lblSnapVmMemory.TabIndex = 3;
            this.lblSnapVmMemory.Text = "Snapshot virtual machine's memory (Needs more time)";
            // 
            // gbVcenterSettings
            // 
            this.gbVcenterSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbVcenterSettings.Controls.Add(this.lblVcUsername);
            this.gbVcenterSettings.Controls.Add(this.lblVcPassword);
            this.gbVcenterSettings.Controls.Add(this.lblVcServer);
            this.gbVcenterSettings.Controls.Add(this.lblPassword);
            this.gbVcenterSettings.Controls.Add(this.lblUsername);
            this.gbVcenterSettings.Controls.Add(this.lblVcenterIP);
            this.gbVcenterSettings.Location = new System.Drawing.Point(11, 7);
            this.gbVcenterSettings.Name = "gbVcenterSettings";
            this.gbVcenterSettings.Size = new System.Drawing.Size(383, 100);
            this.gbVcenterSettings.TabIndex = 2;
            this.gbVcenterSettings.TabStop = false;
            this.gbVcenterSettings.Text = "vCenter Settings";
            // 
            // lblVcUsername
            // 
            this.lblVcUsername.AutoSize = true;
            this.lblVcUsername.Location = new System.Drawing.Point(159, 41);
            this.lblVcUsername.Name = "lblVcUsername";
            this.lblVcUsername.Size = new System.Drawing.Size(16, 13);
            this.lblVcUsername.TabIndex = 5;
            this.lblVcUsername.Text = "---";
            // 
            // lblVcPassword
            // 
            this.lblVcPassword.AutoSize = true;
            this.lblVcPassword.Location = new System.Drawing.Point(159, 66);
            this.lblVcPassword.Name = "lblVcPassword";
            this.lblVcPassword.Size = new System.Drawing.Size(16, 13);
            this.lblVcPassword.TabIndex = 4;
            this.lblVcPassword.Text = "---";
            // 
            // lblVcServer
            // 
            this.lblVcServer.AutoSize = true;
            this.lblVcServer.Location = new System.Drawing.Point(159, 15);
            this.lblVcServer.Name = "lblVcServer";
            this.lblVcServer.Size = new System.Drawing.Size(16, 13);
            this.lblVcServer.TabIndex = 3;
            this.lblVcServer.Text = "---";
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
            this.lblVcenterIP.Text = "vCenter IP / Name";
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new System.Drawing.Point(319, 195);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(75, 23);
            this.btnEdit.TabIndex = 4;
            this.btnEdit.Text = "Edit";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // FormVMwareSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(406, 224);
            this.Controls.Add(this.btnEdit);
            this.Controls.Add(this.gbSnapshotSettings);
            this.Controls.Add(this.gbVcenterSettings);
            this.MaximumSize = new System.Drawing.Size(422, 263);
            this.MinimumSize = new System.Drawing.Size(422, 263);
            this.Name = "FormVMwareSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FormVMwareSettings";
            this.gbSnapshotSettings.ResumeLayout(false);
            this.gbSnapshotSettings.PerformLayout();
            this.gbVcenterSettings.ResumeLayout(false);
            this.gbVcenterSettings.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox gbSnapshotSettings;
        private System.Windows.Forms.Label lblSnapVmQuiesceEnabled;
        private System.Windows.Forms.Label lblSnapVmMemoryEnabled;
        private System.Windows.Forms.Label lblSnapVmQuiesce;
        private System.Windows.Forms.Label lblSnapVmMemory;
        private System.Windows.Forms.GroupBox gbVcenterSettings;
        private System.Windows.Forms.Label lblVcUsername;
        private System.Windows.Forms.Label lblVcPassword;
        private System.Windows.Forms.Label lblVcServer;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Label lblUsername;
        private System.Windows.Forms.Label lblVcenterIP;
        private System.Windows.Forms.Button btnEdit;
    }
}

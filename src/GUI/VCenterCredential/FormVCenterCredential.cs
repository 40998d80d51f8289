/*
 * Dialog that collects a vCenter server address, credentials and two snapshot options, checks the
 * login on a background worker, and on success saves the settings to the agent database and asks
 * the remote API service to reload. In MODIFY mode the constructor pre-fills the fields from the
 * database. checkSettingsComplete enables OK only when the three text fields are filled.
 * btnOK_Click runs the login check while a modal waiting form blocks this dialog. The worker's
 * completion handler closes that waiting form and then either reports the failure or saves.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;

using ZENRATEC.Agent.Database;
using ZENRATEC.AgentManager.GUI.VMwareSettings;
using ZENRATEC.RemoteAPI.XmlRpcClient;
using ZENRATEC.Util.VSphere;

using log4net;

namespace ZENRATEC.AgentManager.GUI.VCenterCredential
{
    public partial class FormVCenterCredential : Form
    {
        /// <summary>
        /// Read-only views of the current control values; btnOK_Click copies them into the settings
        /// it saves, and the worker reads them to log in.
        /// </summary>
        public string VcServer { get { return txtVcenterIp.Text; } }
        public string VcUsername { get { return txtUsername.Text; } }
        public string VcPassword { get { return txtPassword.Text; } }
        public bool SnapVmMemoryEnabled { get { return cbMemorySnapshot.Checked; } }
        public bool SnapVmQuiesceEnabled { get { return cbQuiesceSnapshot.Checked; } }

        public enum Mode { ADD, MODIFY };

        private readonly static ILog _log = LogManager.GetLogger(typeof(FormVCenterCredential));

        /// <summary>
        /// Only its serviceRunning flag is read, in btnOK_Click.
        /// </summary>
        private AgentManager _agentManager;
        /// <summary>
        /// A new worker is created on each OK click.
        /// </summary>
        private BackgroundWorker _bgWorkerSetting;
        private Mode _mode;
        private FormSettings _formVMwareSettings;

        public FormVCenterCredential(AgentManager agentManager, Mode mode)
        {
            try
            {
                InitializeComponent();
                _agentManager = agentManager;
                _mode = mode;
                switch (_mode)
                {
                    // The stored password is not loaded, so in this mode OK stays disabled until a
                    // password is typed, because checkSettingsComplete requires all three text
                    // fields to be non-empty.
                    case Mode.MODIFY:
                        AgentDatabase databaseSettings = AgentDatabase.GetInstance();
                        txtVcenterIp.Text = databaseSettings.VMwareSettings.VcServer;
                        txtUsername.Text = databaseSettings.VMwareSettings.VcUsername;
                        cbMemorySnapshot.Checked = databaseSettings.VMwareSettings.SnapVmMemoryEnabled;
                        cbQuiesceSnapshot.Checked = databaseSettings.VMwareSettings.SnapVmQuiesceEnabled;
                        _formVMwareSettings = new FormSettings(agentManager, FormSettings.Mode.MODIFY);
                        break;
                    // ADD leaves every text field empty and both checkboxes unchecked.
                    case Mode.ADD:
                        break;
                }
            }
            catch (Exception error)
            {
                // Failures here are only logged, so the dialog still opens with whatever fields
                // were set before the error.
                _log.Error(error.ToString());
            }
        } 

        private void btnOK_Click(object sender, EventArgs e)
        {
            try
            {
                // When the service is not running, the user is sent to the Services console and
                // nothing is verified or saved.
                if(!_agentManager.serviceRunning)
                {
                    if (MessageBox.Show("QRemoteAPI is not running! Please start the QRemoteAPI service.", "Start QRemoteAPI", MessageBoxButtons.OK, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        Process.Start("services.msc");
                        return;
                    }         
                }
                // Holds the inputs as they are at the click; the completion handler saves this
                // object.
                VMwareSetting vmwareSettings = new VMwareSetting();
                vmwareSettings.VcServer = VcServer;
                vmwareSettings.VcUsername = VcUsername;
                vmwareSettings.VcPassword = VcPassword;
                vmwareSettings.SnapVmMemoryEnabled = SnapVmMemoryEnabled;
                vmwareSettings.SnapVmQuiesceEnabled = SnapVmQuiesceEnabled;
        
                FormWaiting checkingForm = new FormWaiting("Verifying settings...");
                checkingForm.StartPosition = FormStartPosition.CenterScreen;

                _bgWorkerSetting = new BackgroundWorker();
                _bgWorkerSetting.WorkerReportsProgress = true;
                _bgWorkerSetting.DoWork += new DoWorkEventHandler(
                    delegate(object source, DoWorkEventArgs args)
                    {
                        string vsUrl = string.Format("https://{0}/sdk", VcServer);
                        VsUtil vsUtil = VsUtil.CreateInstance(vsUrl, VcUsername, VcPassword);
                        // A null instance means the login failed, and marking the work cancelled
                        // sends it to the failure branch; an exception thrown here arrives as
                        // args.Error instead.
                        if (vsUtil == null)
                        {
                            args.Cancel = true;
                        }
                    });

                _bgWorkerSetting.ProgressChanged += new ProgressChangedEventHandler
                   (
                       delegate (object source, ProgressChangedEventArgs args)
                       {

                       }
                   );
                _bgWorkerSetting.RunWorkerCompleted += new
                   RunWorkerCompletedEventHandler
                   (
                       delegate (object source, RunWorkerCompletedEventArgs args)
                       {
                           // Runs on the UI thread, because the worker was started from it.
                           if (args.Cancelled || args.Error != null)
                           {
                               checkingForm.Close();
                               MessageBox.Show(this, "vCenter Server authentication failed, please check the IP/Name, Username, and Password.");
                               return;
                           }

                           // Marks the dialog as accepted, which closes it once the waiting form
                           // returns, since it is shown modally.
                           DialogResult = DialogResult.OK;
                           try
                           {
                               // The settings are written to the database before the reload
                               // request, so the service reads the new values; errors from any of
                               // these calls are only logged.
                               AgentDatabase.GetInstance().ModifyVMwareSettings(vmwareSettings);
                               AgentDatabase.GetInstance().WriteToDatabase();
                               QRemoteApiClient qRemoteApiClient = new QRemoteApiClient();
                               qRemoteApiClient.ReloadDataase();
                           }
                           catch (Exception error)
                           {
                               _log.Error(error.ToString());
                           }
                           checkingForm.Close();
                       }
                   );

                // Started before ShowDialog, so the completion handler is delivered through the
                // waiting form's message loop and is what closes it, letting ShowDialog return.
                _bgWorkerSetting.RunWorkerAsync();

                checkingForm.ShowDialog();
                checkingForm.Dispose();

                Application.DoEvents();
            }
            catch (Exception error)
            {
                _log.Error(error.ToString());
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Enables OK only when address, username and password are all non-empty; the snapshot
        /// checkboxes are wired to this handler too but do not affect the result.
        /// </summary>
        private void checkSettingsComplete(object sender, EventArgs e)
        {
            if (txtVcenterIp.Text != "" && txtUsername.Text != "" && txtPassword.Text != "")
                btnOK.Enabled = true;
            else
                btnOK.Enabled = false;
        }

        private void txtBox_vCenterIp_text_change(object sender, EventArgs e)
        {
            checkSettingsComplete(sender,e);
        }


    }
}

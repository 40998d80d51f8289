/*
 * Read-only summary of the stored vCenter settings, with an Edit button that opens the credential
 * dialog and then reloads the labels from the database.
 */
using System;
using System.Windows.Forms;

using ZENRATEC.Agent.Database;
using ZENRATEC.RemoteAPI.XmlRpcClient;
using ZENRATEC.AgentManager.GUI.VCenterCredential;

namespace ZENRATEC.AgentManager.GUI.VMwareSettings
{
    public partial class FormSettings : Form
    {
        public enum Mode { ADD, MODIFY };

        AgentManager _agentManager;
        Mode _mode;

        public FormSettings(AgentManager agentManager, Mode mode)
        {
            InitializeComponent();
            _agentManager = agentManager;
            _mode = mode;
            // Booleans appear as "True" or "False", and the password label keeps its placeholder
            // text.
            AgentDatabase databaseSettings = AgentDatabase.GetInstance();
            lblVcServer.Text = databaseSettings.VMwareSettings.VcServer;
            lblVcUsername.Text = databaseSettings.VMwareSettings.VcUsername;
            lblSnapVmMemoryEnabled.Text = databaseSettings.VMwareSettings.SnapVmMemoryEnabled.ToString();
            lblSnapVmQuiesceEnabled.Text = databaseSettings.VMwareSettings.SnapVmQuiesceEnabled.ToString();
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            
            // This form's mode maps one-to-one onto the credential dialog's mode.
            FormVCenterCredential formVCCred = new FormVCenterCredential(_agentManager, _mode == Mode.ADD ? FormVCenterCredential.Mode.ADD : FormVCenterCredential.Mode.MODIFY);
            formVCCred.ShowDialog();
            formVCCred.Dispose();
            // Runs after the dialog closes, whether the user saved or cancelled; after a cancel it
            // simply shows the unchanged stored values.
            UpdateVMwareSettings();
        }

        /// <summary>
        /// Does the same reads as the constructor, so both must change together if a field is
        /// added.
        /// </summary>
        public void UpdateVMwareSettings()
        {
            AgentDatabase databaseSettings = AgentDatabase.GetInstance();
            lblVcServer.Text = databaseSettings.VMwareSettings.VcServer;
            lblVcUsername.Text = databaseSettings.VMwareSettings.VcUsername;
            lblSnapVmMemoryEnabled.Text = databaseSettings.VMwareSettings.SnapVmMemoryEnabled.ToString();
            lblSnapVmQuiesceEnabled.Text = databaseSettings.VMwareSettings.SnapVmQuiesceEnabled.ToString();
        }

    }
}

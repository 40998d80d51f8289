using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;
using ZENRATEC.Agent.Database;
using ZENRATEC.AgentManager.GUI.NasCredential;
using ZENRATEC.RemoteAPI.XmlRpcClient;

namespace ZENRATEC.AgentManager.Tests
{
    [Collection("Manager")]
    public class NasCredentialTests
    {
        private readonly StandIns _standIns;

        public NasCredentialTests(StandIns standIns)
        {
            _standIns = standIns;
        }

        /// <summary>
        /// This host's snapshot agents that the NAS lists.
        /// </summary>
        private static string[] Agents(string ip)
        {
            // Logs in as admin/admin over plain HTTP on port 8080. RegisterNas sends
            // Environment.MachineName and the type's name, so a Windows agent these tests add
            // appears here as "Windows".
            var client = new QRemoteApiClient(ip, 8080, false);
            var login = (Dictionary<string, object>)client.Call("auth.login", client.getClientId(), "admin", "admin");
            return ((object[])client.Call("snapagent.list", login["sid"])).Cast<Dictionary<string, object>>()
                .Where(a => (string)a["host"] == Environment.MachineName).Select(a => (string)a["type"]).ToArray();
        }

        private static DataGridViewRow WaitForRow(AgentManager manager, string status)
        {
            // Waits for exactly one row with that status, then selects it so that menu commands
            // act on it.
            var grid = Ui.Get<DataGridView>(manager, "dgvNasList");
            StandIns.WaitFor(() => grid.Rows.Count == 1 && (string)grid.Rows[0].Cells["colStatus"].Value == status);
            grid.Rows[0].Selected = true;
            return grid.Rows[0];
        }

        /// <summary>
        /// Types the password and components into the credentials dialog when it opens, and
        /// presses OK; a dialog that stays open is closed.
        /// </summary>
        private static void AnswerCredentials(Action<FormCredentials> fill)
        {
            Ui.OnOpen<FormCredentials>(f =>
            {
                f.Password = "admin";
                fill(f);
                Ui.Click(f, "btnOk_Click");
                if (f.Visible)
                    f.Close();
            });
        }

        /// <summary>
        /// Shows an ADD dialog for the NAS at ip on port 8080 with VSS ticked.
        /// </summary>
        private static FormCredentials Credentials(AgentManager manager, string ip, string password = "admin")
        {
            // Show, unlike ShowDialog, returns at once, so the caller can go on to change fields
            // and press OK through Ui.Click.
            var form = new FormCredentials(manager, FormCredentials.Mode.ADD);
            form.Show(manager);
            form.IP = ip;
            form.Port = 8080;
            form.Password = password;
            form.CompVss = true;
            return form;
        }

        private static AgentManager AddAlpha()
        {
            Ui.Database();
            var manager = Ui.Manager();
            Ui.Get<TextBox>(manager, "txtIp").Text = "127.0.0.2";
            AnswerCredentials(f => f.CompSaWindows = true);
            Ui.Click(manager, "btnAdd_Click");
            WaitForRow(manager, StringTable.connectionOK);
            return manager;
        }

        [Fact]
        public void AddRegistersTheAgentAndSavesTheNas()
        {
            using (var manager = AddAlpha())
            {
                var row = WaitForRow(manager, StringTable.connectionOK);
                // VSS is expected as well, although AddAlpha ticks only the Windows agent; a
                // successful add also clears the IP box.
                Assert.Equal(StringTable.componentSnapAgentWindows + Environment.NewLine + StringTable.componentVSS, row.Cells["colComponents"].Value);
                Assert.Equal("", Ui.Get<TextBox>(manager, "txtIp").Text);
                Assert.Contains("Windows", Agents("127.0.0.2"));
                var saved = Ui.Reload().FindNasDataBySerialNumber("Q0A1B2C3");
                Assert.True(saved.ForSnapAgentWindows && saved.ForVss);
                Assert.Equal("127.0.0.2", saved.MasterNasPort.IPv4);
            }
        }

        [Theory]
        [InlineData("127.0.0.2", "admin", "wrong", "authError")]
        [InlineData("127.0.0.2", "backup", "backup1", "accountIsNotAdmin")]
        [InlineData("127.0.0.6", "admin", "admin", "ForceSecureConnect")]
        [InlineData("127.0.0.9", "admin", "admin", "invalidIpPort")]
        [InlineData("127.0.0.5", "admin", "admin", "firmwareNotSupport")]
        [InlineData("127.0.0.8", "admin", "admin", "modelNotSupport")]
        [InlineData("127.0.0.7", "admin", "admin", "nasNotSupportSnapshot")]
        public void AFailedCheckKeepsTheDialogOpenWithItsMessage(string ip, string user, string password, string message)
        {
            Ui.Database();
            using (var manager = Ui.Manager())
            using (var form = Credentials(manager, ip, password))
            using (var boxes = new Ui.MessageBoxes())
            {
                form.Username = user;
                form.CompSaWindows = true;
                Ui.Click(form, "btnOk_Click");
                Assert.StartsWith((string)typeof(StringTable).GetField(message).GetValue(null), boxes.Texts.Single());
                // After a failed check the dialog stays open for another try, and nothing is
                // saved.
                Assert.True(form.Visible);
                Assert.Empty(AgentDatabase.GetInstance().NasDataList);
            }
        }

        [Fact]
        public void OkNeedsAPassword()
        {
            Ui.Database();
            using (var manager = Ui.Manager())
            using (var form = new FormCredentials(manager, FormCredentials.Mode.ADD))
            {
                form.IP = "127.0.0.2";
                form.Port = 8080;
                form.CompVss = true;
                // The dialog is never shown. With IP, port and a component filled in, OK stays
                // disabled until a password is typed.
                Assert.False(Ui.Get<Button>(form, "btnOk").Enabled);
                form.Password = "admin";
                Assert.True(Ui.Get<Button>(form, "btnOk").Enabled);
            }
        }

        [Fact]
        public void VssOnANasWithISCSIOffAsksToEnableIt()
        {
            Ui.Database();
            using (var manager = Ui.Manager())
            using (var form = Credentials(manager, "127.0.0.4"))
            {
                using (var boxes = new Ui.MessageBoxes(DialogResult.No))
                {
                    Ui.Click(form, "btnOk_Click");
                    Assert.Equal(new[] { StringTable.bISCSIService }, boxes.Texts);
                    Assert.Empty(AgentDatabase.GetInstance().NasDataList);
                }
                using (var boxes = new Ui.MessageBoxes(DialogResult.Yes))
                {
                    // Answering Yes enables iSCSI, saves the NAS and closes the dialog.
                    Ui.Click(form, "btnOk_Click");
                    Assert.Single(AgentDatabase.GetInstance().NasDataList);
                    Assert.False(form.Visible);
                }
                using (var boxes = new Ui.MessageBoxes(DialogResult.No))
                using (var again = Credentials(manager, "127.0.0.4"))
                {
                    // Adding the same NAS again shows only NASExist, so the iSCSI question is not
                    // asked again.
                    Ui.Click(again, "btnOk_Click");
                    Assert.Equal(new[] { StringTable.NASExist }, boxes.Texts);
                }
            }
        }

        [Fact]
        public void AnISCSIServiceThatCannotBeEnabledKeepsTheDialogOpen()
        {
            var broken = _standIns.Start("stubs/nas/nas_standin.py --config tests/AgentManager.Tests/data/nas-iscsi-fails.json", "ready");
            Ui.Database();
            using (var manager = Ui.Manager())
            using (var form = Credentials(manager, "127.0.0.20"))
            using (var boxes = new Ui.MessageBoxes(DialogResult.Yes))
            {
                // Yes to the question is followed by iSCSIServiceFailed, the dialog stays open,
                // and nothing is saved.
                Ui.Click(form, "btnOk_Click");
                Assert.Equal(new[] { StringTable.bISCSIService, StringTable.iSCSIServiceFailed }, boxes.Texts);
                Assert.True(form.Visible);
                Assert.Empty(AgentDatabase.GetInstance().NasDataList);
            }
            broken.Kill();
        }

        [Fact]
        public void EditChangesSslAndPortAndTheRowFollows()
        {
            using (var manager = AddAlpha())
            using (var boxes = new Ui.MessageBoxes())
            {
                // The queued answer turns HTTPS on in the edit dialog. The edit must pass without
                // a message box, and the row and the saved port change to SSL on 443.
                AnswerCredentials(f => f.HTTPsEnable = true);
                Ui.Click(manager, "editToolStripMenuItem_Click");
                Assert.Empty(boxes.Texts);
                var row = WaitForRow(manager, StringTable.connectionOK);
                Assert.Equal("443", row.Cells["colPort"].Value);
                Assert.Equal(StringTable.sslUsing, row.Cells["colSSL"].Value);
                Assert.Equal(NasPortConnectionType.SSL, Ui.Reload().NasDataList.Single().MasterNasPort.ConnectionType);
            }
        }

        [Fact]
        public void RemoveUnregistersTheAgentsAndDropsTheNas()
        {
            using (var manager = AddAlpha())
            using (new Ui.MessageBoxes(DialogResult.Yes))
            {
                // The Yes answer confirms the removal. The row's disappearance is awaited, then
                // the NAS must list no agent for this machine and the saved list must be empty.
                Ui.Click(manager, "removeToolStripMenuItem_Click");
                StandIns.WaitFor(() => Ui.Get<DataGridView>(manager, "dgvNasList").Rows.Count == 0);
                Assert.Empty(Agents("127.0.0.2"));
                Assert.Empty(Ui.Reload().NasDataList);
            }
        }

        [Fact]
        public void UnregisterAndReregisterMenusChangeTheAgentOnTheNas()
        {
            using (var manager = AddAlpha())
            {
                // Unregistering takes the Windows agent off the NAS before the click returns and
                // leaves only VSS in the row; re-registering puts it back.
                Ui.Click(manager, "unRegisterWindowsSnapAgentToolStripMenuItem_Click");
                Assert.DoesNotContain("Windows", Agents("127.0.0.2"));
                Assert.Equal(StringTable.componentVSS, WaitForRow(manager, StringTable.connectionOK).Cells["colComponents"].Value);
                Ui.Click(manager, "reRegisterWindowsSnapAgentToolStripMenuItem_Click");
                Assert.Contains("Windows", Agents("127.0.0.2"));
            }
        }

        [Fact]
        public void ACopyDataMessageOpensTheDialogInReceiveMode()
        {
            Ui.Database();
            using (var manager = Ui.Manager())
            {
                IntPtr ip = Marshal.StringToHGlobalAnsi("127.0.0.2");
                var data = new AgentManager.COPYDATASTRUCT { cbData = 10, lpData = ip };
                IntPtr lParam = Marshal.AllocHGlobal(Marshal.SizeOf(data));
                Marshal.StructureToPtr(data, lParam, false);
                bool readOnly = false;
                // The dialog must open with a read-only IP and HTTPS on port 443; the answer
                // records this and ticks VSS, and the saved NAS must use SSL.
                AnswerCredentials(f =>
                {
                    readOnly = Ui.Get<TextBox>(f, "txtIp").ReadOnly && f.HTTPsEnable && f.Port == 443 && f.IP == "127.0.0.2";
                    f.CompVss = true;
                });
                Ui.Call(manager, "WndProc", Message.Create(manager.Handle, AgentManager.WM_COPYDATA, (IntPtr)1, lParam));
                Assert.True(readOnly);
                Assert.Equal(NasPortConnectionType.SSL, Ui.Reload().NasDataList.Single().MasterNasPort.ConnectionType);
                Marshal.FreeHGlobal(lParam);
                Marshal.FreeHGlobal(ip);
            }
        }
    }
}

/*
 * Tests the LAN scan form and the vCenter credential flow against the processes the StandIns
 * fixture keeps running. The scan tests seed the database and open FormScan over the main window's
 * grid. They wait for discovery to fill dataGridView_SCAN_NAS, then drive clicks or Enter,
 * answering the credential dialog from a Ui.OnOpen timer because that dialog opens modally and
 * blocks the calling line. One test holds the discovery port from a separate process to see how
 * the scan reports it. The vCenter tests go through the settings and credential forms, check what
 * is saved and shown, and check that a failing save does not leave FormWaiting open.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Xunit;
using ZENRATEC.Agent.Database;
using ZENRATEC.AgentManager.GUI.NasCredential;
using ZENRATEC.AgentManager.GUI.VCenterCredential;
using ZENRATEC.AgentManager.GUI.VMwareSettings;

namespace ZENRATEC.AgentManager.Tests
{
    [Collection("Manager")]
    public class ScanAndVCenterTests
    {
        /// <summary>
        /// Kept so tests can kill or restart fixture processes, start their own, and read what the
        /// processes printed.
        /// </summary>
        private readonly StandIns _standIns;

        public ScanAndVCenterTests(StandIns standIns)
        {
            _standIns = standIns;
        }

        [Fact]
        public void ScanListsTheNasOfTheLanAndAddsTheOneClicked()
        {
            var registered = Ui.Nas("127.0.0.4", "Q0D4E5F6");
            // The registered NAS carries a controller port with an IPv4 address and a MAC, so the
            // scan has a known unit to compare discovered ones against.
            registered.CtrlList.Add(new NasController { PortList = { new NasPort { IPv4 = "127.0.0.4", MAC = "00:08:9b:d4:00:04" } } });
            Ui.Database(registered);
            using (var manager = Ui.Manager())
            using (var scan = new FormScan(manager, Ui.Get<DataGridView>(manager, "dgvNasList")))
            {
                scan.Show(manager);
                var grid = Ui.Get<DataGridView>(scan, "dataGridView_SCAN_NAS");
                Func<string, DataGridViewRow> row = name => grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(r => (string)r.Cells["colNasName"].Value == name);
                // The wait also requires the newline so the asserts never read NAS-Alpha's row
                // before its second address is filled in.
                StandIns.WaitFor(() => grid.Rows.Count == 5 && ((string)row("NAS-Alpha").Cells["colIp"].Value).Contains(Environment.NewLine));
                Assert.Null(row("NAS-Dhcp"));
                Assert.Equal("127.0.0.2" + Environment.NewLine + "127.0.0.3", row("NAS-Alpha").Cells["colIp"].Value);
                Assert.Equal("4.0.2 " + StringTable.firmwareNotSupportNotice, row("NAS-Old").Cells["colFirmware"].Value);
                Assert.Equal("VS-2108 " + StringTable.modelNotSupportNotice, row("NAS-Cam").Cells["colModel"].Value);
                // Sorting makes the comparison independent of the order in which discovery adds
                // rows.
                Assert.Equal(new[] { "NAS-Cam", "NAS-Home", "NAS-Old" }, grid.Rows.Cast<DataGridViewRow>()
                    .Where(r => r.DefaultCellStyle.ForeColor == Color.Gray).Select(r => (string)r.Cells["colNasName"].Value).OrderBy(n => n));

                // The row is both selected and passed by index, as a real left click would leave
                // the grid before the handler runs.
                Action<DataGridViewRow> click = r =>
                {
                    grid.ClearSelection();
                    r.Selected = true;
                    Ui.Call(scan, "dataGridView_SCAN_NAS_CellMouseClick", grid, new DataGridViewCellMouseEventArgs(0, r.Index, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)));
                };
                click(row("NAS-Old"));
                // Clicking a gray row opens no credential dialog, so the handler returns without
                // entering a modal loop.
                Assert.Empty(Application.OpenForms.OfType<FormCredentials>());

                string[] ips = null;
                // The callback must be registered before the click, because the dialog's modal
                // loop blocks the click until it closes; the timer runs inside that loop and
                // presses OK.
                Ui.OnOpen<FormCredentials>(f =>
                {
                    ips = f.IPs;
                    f.Password = "admin";
                    f.CompVss = true;
                    Ui.Click(f, "btnOk_Click");
                });
                click(row("NAS-Alpha"));
                // The dialog receives every address of the clicked NAS, not just the first.
                Assert.Equal(new[] { "127.0.0.2", "127.0.0.3" }, ips);
                Assert.Null(row("NAS-Alpha"));
                // After OK the row leaves the scan list and the database grows from one NAS to
                // two.
                Assert.Equal(2, AgentDatabase.GetInstance().NasDataList.Count);

                // Waits up to 20 s for the loading label to hide, so scanning has ended before the
                // forms are disposed.
                StandIns.WaitFor(() => !Ui.Get<Label>(scan, "labelLoading").Visible, 20000);
            }
        }

        [Fact]
        public void EnterOnTheOnlyRowOpensIt()
        {
            var registered = Ui.Nas("127.0.0.99", "Q0ELSEWHERE");
            // Five ports with MACs but no IPv4 are registered; afterwards the scan shows one row,
            // which becomes the CurrentRow that Enter acts on.
            registered.CtrlList.Add(new NasController { PortList = { new NasPort { MAC = "00:08:9B:A1:00:02" }, new NasPort { MAC = "00:08:9B:D4:00:04" },
                new NasPort { MAC = "00:08:9B:F0:00:05" }, new NasPort { MAC = "00:08:9B:71:00:07" }, new NasPort { MAC = "00:08:9B:C2:00:08" } } });
            Ui.Database(registered);
            using (var manager = Ui.Manager())
            using (var scan = new FormScan(manager, Ui.Get<DataGridView>(manager, "dgvNasList")))
            {
                scan.Show(manager);
                var grid = Ui.Get<DataGridView>(scan, "dataGridView_SCAN_NAS");
                // Enter acts on the current row, so the wait also requires CurrentRow to be set.
                StandIns.WaitFor(() => grid.Rows.Count == 1 && grid.CurrentRow != null);
                string ip = null;
                Ui.OnOpen<FormCredentials>(f => { ip = f.IP; f.Close(); });
                // PressEnter sends key down and then the character through PreProcessMessage or
                // WndProc, the way the message loop would.
                Ui.PressEnter(grid);
                Assert.Equal("127.0.0.6", ip);
                scan.Close();
                // The scanners let go of the discovery port within a second of the close.
                StandIns.WaitFor(() =>
                {
                    // ExclusiveAddressUse makes the bind fail while any other socket still holds
                    // UDP 9500 on loopback.
                    using (var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp) { ExclusiveAddressUse = true })
                    {
                        try { socket.Bind(new IPEndPoint(IPAddress.Loopback, 9500)); return true; }
                        catch (SocketException) { return false; }
                    }
                });
            }
        }

        [Fact]
        public void AnInterfaceWhoseDiscoveryPortIsHeldIsNotScanned()
        {
            var holder = _standIns.Start("-c \"import socket, time; s = socket.socket(socket.AF_INET, socket.SOCK_DGRAM); s.bind(('127.0.0.1', 9500)); print('held'); time.sleep(60)\"", "held");
            using (var boxes = new Ui.MessageBoxes())
            using (var manager = Ui.Manager())
            using (var scan = new FormScan(manager, Ui.Get<DataGridView>(manager, "dgvNasList")))
            {
                scan.Show(manager);
                // Exactly one message box is expected from opening the scan.
                StandIns.WaitFor(() => boxes.Texts.Count == 1);
                string message = boxes.Texts[0];
                if (message != StringTable.noNetwork)
                    Assert.Contains(StringTable.partialNetworkInterfaceDeny + "127.0.0.1 ", message);
            }
            // Killed only after the forms are disposed, so the port stays held for the scan's
            // whole life.
            holder.Kill();
        }

        [Fact]
        public void VCenterSettingsAreVerifiedSavedAndShown()
        {
            Ui.Database();
            using (var manager = Ui.Manager())
            using (var boxes = new Ui.MessageBoxes())
            {
                string shownServer = null;
                bool okWithoutPassword = true;
                // The settings form opens modally from the button, and inside it the credential
                // form opens modally from Edit, so each callback is registered before the click
                // that blocks.
                Ui.OnOpen<FormSettings>(settings =>
                {
                    Ui.OnOpen<FormVCenterCredential>(f =>
                    {
                        Ui.Get<TextBox>(f, "txtVcenterIp").Text = "127.0.0.1:8443";
                        Ui.Get<TextBox>(f, "txtUsername").Text = "administrator@vsphere.local";
                        // Read before any password is typed, to show that OK stays disabled
                        // without one.
                        okWithoutPassword = Ui.Get<Button>(f, "btnOK").Enabled;
                        // The wrong password produces the single failure box that MessageBoxes
                        // answers; the second OK uses the accepted password.
                        Ui.Get<TextBox>(f, "txtPassword").Text = "wrong";
                        Ui.Click(f, "btnOK_Click");
                        Ui.Get<TextBox>(f, "txtPassword").Text = "VMware1!";
                        Ui.Click(f, "btnOK_Click");
                    });
                    Ui.Click(settings, "btnEdit_Click");
                    shownServer = Ui.Get<Label>(settings, "lblVcServer").Text;
                    settings.Close();
                });
                Ui.Click(manager, "btnVMwareSettings_Click");

                Assert.False(okWithoutPassword);
                Assert.StartsWith("vCenter Server authentication failed", boxes.Texts.Single());
                Assert.Equal("127.0.0.1:8443", shownServer);
                // Reload drops the cached database, so this proves the username was written to the
                // file and not only kept in memory.
                Assert.Equal("administrator@vsphere.local", Ui.Reload().VMwareSettings.VcUsername);
                // Waits until a fixture process has printed the saved server address.
                StandIns.WaitFor(() => _standIns.Printed().Contains("vCenter 127.0.0.1:8443"));
                // Once vCenter settings are saved, an ADD credentials form enables the VMware
                // agent checkbox.
                using (var credentials = new FormCredentials(manager, FormCredentials.Mode.ADD))
                    Assert.True(Ui.Get<CheckBox>(credentials, "cbSnapAgentVMware").Enabled);

                string[] prefilled = null;
                Ui.OnOpen<FormSettings>(settings =>
                {
                    Ui.OnOpen<FormVCenterCredential>(f =>
                    {
                        prefilled = new[] { "txtVcenterIp", "txtUsername", "txtPassword" }.Select(n => Ui.Get<TextBox>(f, n).Text).ToArray();
                        f.Close();
                    });
                    Ui.Click(settings, "btnEdit_Click");
                    settings.Close();
                });
                Ui.Click(manager, "btnVMwareSettings_Click");
                // Server and username are prefilled on reopening, but the password field is left
                // empty.
                Assert.Equal(new[] { "127.0.0.1:8443", "administrator@vsphere.local", "" }, prefilled);
            }
        }

        [Fact]
        public void ASettingsSaveThatFailsClosesTheWaitingForm()
        {
            Ui.Database();
            using (var manager = Ui.Manager())
            using (var form = new FormVCenterCredential(manager, FormVCenterCredential.Mode.ADD))
            {
                // Stopping QRemoteAPI first makes the save fail.
                _standIns.QRemoteApi.Kill();
                form.Show(manager);
                Ui.Get<TextBox>(form, "txtVcenterIp").Text = "127.0.0.1:8443";
                Ui.Get<TextBox>(form, "txtUsername").Text = "administrator@vsphere.local";
                Ui.Get<TextBox>(form, "txtPassword").Text = "VMware1!";
                bool leftOpen = false;
                // This WinForms timer ticks inside any modal loop the OK click runs; after 20 s it
                // closes each open FormWaiting and records that, so a failure ends the test
                // instead of hanging it.
                var guard = new Timer { Interval = 20000 };
                guard.Tick += (s, e) =>
                {
                    guard.Stop();
                    foreach (var waiting in Application.OpenForms.OfType<FormWaiting>().ToList())
                    {
                        leftOpen = true;
                        waiting.Close();
                    }
                };
                guard.Start();
                Ui.Click(form, "btnOK_Click");
                guard.Dispose();
                // Restarted so later tests in the collection find QRemoteAPI running.
                _standIns.StartQRemoteApi();
                Assert.False(leftOpen);
            }
        }
    }
}

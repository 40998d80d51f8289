using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZENRATEC.AgentManager.GUI;
using ZENRATEC.AgentManager.GUI.VMwareSettings;

namespace ZENRATEC.AgentManager.Tests
{
    [Collection("Manager")]
    public class MainWindowTests
    {
        private readonly StandIns _standIns;

        public MainWindowTests(StandIns standIns)
        {
            _standIns = standIns;
        }

        [Fact]
        public void ServiceLightFollowsTheQRemoteApiService()
        {
            Ui.Database();
            using (var manager = Ui.Manager(true))
            {
                var label = Ui.Get<Label>(manager, "label_checkservice");
                Assert.Equal("ZENRATEC Snapshot Agent Manager", manager.Text);
                Assert.Equal(StringTable.serviceRunning, label.Text);

                _standIns.QRemoteApi.Kill();
                StandIns.WaitFor(() => label.Text == StringTable.serviceNotRunning, 10000);
                Assert.False(manager.serviceRunning);
                _standIns.StartQRemoteApi();
                StandIns.WaitFor(() => label.Text == StringTable.serviceRunning, 10000);
            }
        }

        [Fact]
        public void IpAndPortBoxesDecideAdd()
        {
            Ui.Database();
            using (var manager = Ui.Manager())
            {
                var ip = Ui.Get<TextBox>(manager, "txtIp");
                var port = Ui.Get<TextBox>(manager, "txtPort");
                var add = Ui.Get<Button>(manager, "btnAdd");
                var ssl = Ui.Get<CheckBox>(manager, "checkBox_SSL");

                // The octet 256 is out of range, so the box turns LightPink, its tooltip turns on
                // and Add stays disabled; the port box holds 8080 while SSL is off.
                ip.Text = "127.0.0.256";
                Assert.Equal(Color.LightPink, ip.BackColor);
                Assert.True(Ui.Get<ToolTip>(manager, "toolTipIp").Active);
                Assert.Equal("8080", port.Text);
                Assert.False(add.Enabled);

                ip.Text = "127.0.0.2";
                Assert.Equal(Color.White, ip.BackColor);
                Assert.True(add.Enabled);
                // Ticking SSL switches the port to 443; 70000 is above 65535, the largest TCP
                // port, so Add is disabled again.
                ssl.Checked = true;
                Assert.Equal("443", port.Text);
                port.Text = "70000";
                Assert.True(Ui.Get<ToolTip>(manager, "toolTipPort").Active);
                Assert.False(add.Enabled);
            }
        }

        [Fact]
        public void NasSavedInTheDatabaseAppearAsRows()
        {
            Ui.Database(Ui.Nas("127.0.0.2", "Q0A1B2C3"), Ui.Nas("127.0.0.4", "Q0D4E5F6"));
            using (var manager = Ui.Manager())
            {
                var rows = Ui.Get<DataGridView>(manager, "dgvNasList").Rows.Cast<DataGridViewRow>();
                // Only the text before the first '\r' of each IP cell is compared, in the order
                // the NAS were saved.
                Assert.Equal(new[] { "127.0.0.2", "127.0.0.4" }, rows.Select(r => r.Cells["colIp"].Value.ToString().Split('\r')[0]));
            }
        }

        [Fact]
        public void SettingsAndPrePostActionOpenTheirDialogs()
        {
            Ui.Database(Ui.Nas("127.0.0.2", "Q0A1B2C3"));
            using (var manager = Ui.Manager())
            {
                string title = null;
                // The next FormSettings to open records its Name and is closed, which shows which
                // dialog the button opened.
                Ui.OnOpen<FormSettings>(f => { title = f.Name; f.Close(); });
                Ui.Click(manager, "btnVMwareSettings_Click");
                Assert.Equal("FormVMwareSettings", title);

                // Pre/Post Action acts on a NAS, so a row is selected first; this dialog is
                // recognised by its title.
                Ui.Get<DataGridView>(manager, "dgvNasList").Rows[0].Selected = true;
                Ui.OnOpen<FormAction>(f => { title = f.Text; f.Close(); });
                Ui.Click(manager, "prePostActionToolStripMenuItem_Click");
                Assert.Equal("Pre/Post Action", title);
            }
        }
    }
}

/*
 * Tests the main window's NAS status grid and the static checks that NasDiscover applies to
 * firmware, models, IP addresses and ports. The first test seeds the database through Ui.Database
 * with six NAS entries and opens the window with Ui.Manager. It polls with StandIns.WaitFor until
 * every row reports updated, then reads cells keyed by serial number. It runs the same checks
 * twice, the second time after clicking Refresh, and also records whether any cell change arrived
 * off the UI thread. The other two tests call NasDiscover directly and need no window.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace ZENRATEC.AgentManager.Tests
{
    /// <summary>
    /// Tests in the "Manager" collection share one StandIns fixture and, with parallelization
    /// disabled for the assembly, run one at a time.
    /// </summary>
    [Collection("Manager")]
    public class NasStatusTests
    {
        /// <summary>
        /// Taking the fixture makes xUnit build StandIns, and so start its processes, before any
        /// test here runs.
        /// </summary>
        public NasStatusTests(StandIns standIns)
        {
        }

        [Fact]
        public void EachRowShowsTheStatusReadFromItsNasAndRefreshDoesItAgain()
        {
            // Every entry uses HTTP on port 8080 because ssl defaults to false, and only the fifth
            // has a password other than "admin".
            Ui.Database(Ui.Nas("127.0.0.2", "Q0A1B2C3"), Ui.Nas("127.0.0.4", "Q0D4E5F6"), Ui.Nas("127.0.0.5", "Q0F0F0F0"),
                Ui.Nas("127.0.0.6", "Q0E5E5E5"), Ui.Nas("127.0.0.8", "Q0C2C2C2", "wrong"), Ui.Nas("127.0.0.9", "Q0NOWHERE"));
            using (var manager = Ui.Manager())
            {
                var grid = Ui.Get<DataGridView>(manager, "dgvNasList");
                var refresh = Ui.Get<Button>(manager, "btnRefresh");
                var ui = Thread.CurrentThread;
                bool offThread = false;
                // The handler only ORs into the flag, so a single off-thread change in either pass
                // fails the final assertion.
                grid.CellValueChanged += (s, e) => offThread |= Thread.CurrentThread != ui;
                // Pass 0 checks the first load and pass 1 the state after the Refresh click that
                // ends pass 0; the click ending pass 1 only checks that the button disables again.
                for (int pass = 0; pass < 2; pass++)
                {
                    // Waiting until all six rows read NASUpdated and Refresh is enabled again
                    // keeps the asserts from reading cells mid-update; WaitFor pumps messages, so
                    // updates posted to the UI thread still land.
                    StandIns.WaitFor(() => grid.Rows.Count == 6 && grid.Rows.Cast<DataGridViewRow>().All(r => (string)r.Cells["colUpdating"].Value == StringTable.NASUpdated) && refresh.Enabled);
                    // ToDictionary throws on a repeated serial, so this also checks that each NAS
                    // has exactly one row.
                    var rows = grid.Rows.Cast<DataGridViewRow>().ToDictionary(r => (string)r.Cells["colSn"].Value);
                    Assert.Equal(StringTable.connectionOK, rows["Q0A1B2C3"].Cells["colStatus"].Value);
                    Assert.Equal("NAS-Alpha", rows["Q0A1B2C3"].Cells["colNasName"].Value);
                    // The IP cell lists every address the NAS reports, one per line, not only the
                    // address stored in the database.
                    Assert.Equal("127.0.0.2" + Environment.NewLine + "127.0.0.3", rows["Q0A1B2C3"].Cells["colIp"].Value);
                    Assert.Contains(StringTable.componentVSS, (string)rows["Q0A1B2C3"].Cells["colComponents"].Value);
                    Assert.Equal(StringTable.notFixedIP, rows["Q0D4E5F6"].Cells["colStatus"].Value);
                    Assert.Equal(StringTable.firmwareNotSupport, rows["Q0F0F0F0"].Cells["colStatus"].Value);
                    Assert.Equal(StringTable.modelNotSupport, rows["Q0F0F0F0"].Cells["colModel"].Value);
                    Assert.Equal("4.0.2", rows["Q0F0F0F0"].Cells["colFirmware"].Value);
                    Assert.Equal(StringTable.connectionTypeError, rows["Q0E5E5E5"].Cells["colStatus"].Value);
                    Assert.Equal(StringTable.authError, rows["Q0C2C2C2"].Cells["colStatus"].Value);
                    Assert.Equal(StringTable.connectionERROR, rows["Q0NOWHERE"].Cells["colStatus"].Value);
                    // The handler is invoked directly by reflection, so Refresh must already be
                    // disabled when the call returns.
                    Ui.Click(manager, "btnRefresh_Click");
                    Assert.False(refresh.Enabled);
                }
                Assert.False(offThread);
            }
        }

        [Fact]
        public void FirmwareRangesFollowTheProductLine()
        {
            var discover = NasDiscover.GetInstance();
            // For this model, 4.1.0000 and 4.5.9999 pass while 4.6.0 and 2.0.0 fail, which
            // brackets the accepted range.
            Assert.True(discover.CheckFirmware("TS-879U", "4.1.0000", "TS-879U"));
            Assert.True(discover.CheckFirmware("TS-879U", "4.5.9999", "TS-879U"));
            Assert.False(discover.CheckFirmware("TS-879U", "4.6.0", "TS-879U"));
            Assert.False(discover.CheckFirmware("TS-879U", "2.0.0", "TS-879U"));
            Assert.True(discover.CheckFirmware("ES1640dc", "2.0.0", "ES1640dc"));
            // The third argument sets the product line, so an unknown model "X" with ES1686dc
            // still passes 1.0.0000.
            Assert.True(discover.CheckFirmware("X", "1.0.0000", "ES1686dc"));
            Assert.False(discover.CheckFirmware("ES1640dc", "4.2.1", "ES1640dc"));
            // With the not-supported notice appended, 4.2.1, which lies inside the range above, is
            // rejected.
            Assert.False(discover.CheckFirmware("TS-879U", "4.2.1 " + StringTable.firmwareNotSupportNotice, "TS-879U"));
            Assert.True(discover.CheckSupportNAS("TS-470"));
            Assert.True(discover.CheckSupportNAS("ES1640dc"));
            Assert.False(discover.CheckSupportNAS("VS-2108"));
        }

        [Fact]
        public void IpAndPortRules()
        {
            // IPv6 is accepted; an octet over 255, three parts, a leading zero and a host name are
            // each rejected.
            Assert.True(NasDiscover.IsValidIP("192.168.0.255"));
            Assert.True(NasDiscover.IsValidIP("fd00::6"));
            Assert.False(NasDiscover.IsValidIP("192.168.0.256"));
            Assert.False(NasDiscover.IsValidIP("192.168.0"));
            Assert.False(NasDiscover.IsValidIP("01.2.3.4"));
            Assert.False(NasDiscover.IsValidIP("nas.local"));
            // Ports must be digits only, within 1 to 65535; an empty string is rejected.
            Assert.True(NasDiscover.IsValidPortNumber("1"));
            Assert.True(NasDiscover.IsValidPortNumber("65535"));
            Assert.False(NasDiscover.IsValidPortNumber("0"));
            Assert.False(NasDiscover.IsValidPortNumber("65536"));
            Assert.False(NasDiscover.IsValidPortNumber(""));
            Assert.False(NasDiscover.IsValidPortNumber("80a"));
        }
    }
}

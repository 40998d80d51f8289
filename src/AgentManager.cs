/*
 * Manages a grid of registered NAS units: it fills rows from AgentDatabase, then checks each NAS
 * live on worker threads and writes status, addresses and agent components back into the grid and
 * the database. Grid changes made from those threads go through changeGrid, colSn is the key that
 * ties a row to its NasData, and the IsUpdating flags on NasData decide whether columns may be
 * sorted. A two-second timer polls the QRemoteAPI service into isQRemoteAPIRunning, which each
 * status check reads before contacting the NAS. Add, edit, remove and agent registration actions
 * open dialogs or call the NAS, then save the database and ask the agents to reload.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Management;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using ZENRATEC.AgentManager.GUI.NasCredential;
using ZENRATEC.Agent.Database;
using log4net;
using ZENRATEC.AgentManager.GUI.VMwareSettings;
using ZENRATEC.RemoteAPI.XmlRpcClient;
using System.Threading;
using ZENRATEC.SnapAgent;
using System.ServiceProcess;
using ZENRATEC.AgentManager.Properties;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Text.RegularExpressions;
using ZENRATEC.AgentManager.GUI;

namespace ZENRATEC.AgentManager
{
    /// <summary>
    /// The form is also a window-message target: WndProc answers a show-me message and WM_COPYDATA
    /// requests carrying an IP address, so another window can bring it forward or open the
    /// credentials dialog.
    /// </summary>
    public class AgentManager : Form
    {
        /// <summary>
        /// Caught exceptions in the handlers are written here with their full ToString text, and
        /// isDgvSortable logs each result at Info level.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(typeof(AgentManager));
        /// <summary>
        /// Shared by all status threads of this form: it serialises fetching the RAPI client and
        /// each database save together with its agent reload trigger, so no two status threads
        /// write the database at once.
        /// </summary>
        private readonly object _locker = new object();
        /// <summary>
        /// Win32 message number of WM_COPYDATA, which carries a COPYDATASTRUCT pointer in LParam
        /// and the sender's window handle in WParam.
        /// </summary>
        public const int WM_COPYDATA = 0x4A;
        /// <summary>
        /// Last mouse position over the grid, in grid client coordinates, kept by
        /// dgvNasList_MouseMove; the context menu opens at this point rather than at the clicked
        /// cell.
        /// </summary>
        private int _cursorX = 0;
        private int _cursorY = 0;
        /// <summary>
        /// While true, choosing SSL or typing an IP fills the port box with a default of 443 or
        /// 8080. Any key press in the port box sets it to false, and ClearTextinfo sets it back to
        /// true.
        /// </summary>
        private bool _portAutoChange = true;
        /// <summary>
        /// True only when no NasData in the database is marked IsUpdating; an empty list gives
        /// true. It is evaluated on each left header click. Example: three NAS with one still being
        /// checked gives false, so that click turns sorting off.
        /// </summary>
        private bool isDgvSortable
        {
            get {
                bool result = true;
                foreach(var nasData in AgentDatabase.GetInstance().NasDataList)
                {
                   result = result && !nasData.IsUpdating;
                }
                _log.Info("Result = " + result.ToString());
                return result;
            }
        }
        /// <summary>
        /// Evaluated once, when the form is constructed: the agent counts as installed when the App
        /// Paths key has an InstallPath value. With null as the default, Registry.GetValue returns
        /// null both for a missing key and for a missing value, so either gives false. Later
        /// installs are seen only by a new form.
        /// </summary>
        public bool isSnapAgentInstalled = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\Snapshot Agent.exe", "InstallPath", null) != null;
        /// <summary>
        /// Same registry test for the VSS hardware provider; UpdateNasStatus lists the VSS
        /// component only when this is true.
        /// </summary>
        public bool isVssHwProviderInstalled = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\VSSHwProvider.exe", "InstallPath", null) != null;
        /// <summary>
        /// Written by timer_checkService_Tick on the UI thread and read by the status threads. It
        /// is false until the first tick runs, so a check that reads it before then reports a
        /// connection error.
        /// </summary>
        public bool isQRemoteAPIRunning;
        /// <summary>
        /// The fields must stay in the order of the Win32 COPYDATASTRUCT, because
        /// Marshal.PtrToStructure copies them by position: dwData, then the byte count, then the
        /// data pointer.
        /// </summary>
        public struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }
        /// <summary>
        /// Runs for every message of the form. WM_SHOWME comes from NativeMethods, and WM_COPYDATA
        /// opens or reuses the credentials dialog. base.WndProc is called after either case is
        /// handled, so default processing still happens.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == NativeMethods.WM_SHOWME)
            {
                ShowMe();
            }
            // lpData is read as a null-terminated ANSI string and cbData is not consulted, so the
            // sender has to include the terminating zero.
            if (m.Msg == WM_COPYDATA)
            {
                COPYDATASTRUCT cds = (COPYDATASTRUCT)Marshal.PtrToStructure(m.LParam, typeof(COPYDATASTRUCT));
                string ip = Marshal.PtrToStringAnsi(cds.lpData);
                FormCredentials frm;
                // Only one credentials dialog is kept. An open one, in whatever mode it was
                // opened, just gets the new IP and reply handle. Otherwise a new one in RECEIVE
                // mode is shown modally; ShowDialog returns only when it closes, so base.WndProc
                // for this message runs after that.
                if (Application.OpenForms.OfType<FormCredentials>().Any())
                {
                    frm = Application.OpenForms.OfType<FormCredentials>().First();
                    frm.IP = ip;
                    // The WParam of WM_COPYDATA is the sending window's handle; the dialog keeps
                    // it as the window to answer.
                    frm.Handle4SendMsg = m.WParam;
                }
                else
                {
                    frm = new FormCredentials(this, FormCredentials.Mode.RECEIVE);
                    frm.IP = ip;
                    frm.Handle4SendMsg = m.WParam;
                    frm.ShowDialog(this);
                }
             }
             base.WndProc(ref m);
        }

        /// <summary>
        /// Restores a minimised window, then switches TopMost on and back to its old value, which
        /// raises the window above the others without leaving it topmost.
        /// </summary>
        private void ShowMe()
        {
            if (WindowState == FormWindowState.Minimized)
            {
                WindowState = FormWindowState.Normal;
            }
            // get our current "TopMost" value
            bool top = TopMost;
            // make our form jump to the top of everything
            TopMost = true;
            // set it back to whatever it was
            TopMost = top;
        }

        /// <summary>
        /// Makes the link, service light and labels visible and loads the tooltip texts for the IP
        /// and port boxes. The tooltips stay inactive until validateIP or validatePort finds bad
        /// input.
        /// </summary>
        public AgentManager()
        {   
            InitializeComponent();
            linkLabel1.Visible = true;
            pictureBox_checkservice.Visible = true;
            label_checkservice.Visible = true;
            linkLabel_service.Visible = true;
            toolTipIp.SetToolTip(txtIp, StringTable.errorIPFormat);
            toolTipIp.Active = false;
            toolTipPort.SetToolTip(txtPort, StringTable.portRange);
            toolTipPort.Active = false;
        }
        #region Load
        /// <summary>
        /// Order matters here. Header parsing is relaxed before any NAS call. Every NasData is
        /// marked updating before its row exists, so sorting stays off until the checks end. The
        /// Add button starts disabled until both boxes validate. Any exception is logged and the
        /// form still opens.
        /// </summary>
        public void SaManager_Load( object sender, EventArgs e )
        {
            try
            {
                enableUnsafeHeaderParsing();
                foreach(var nasData in AgentDatabase.GetInstance().NasDataList)
                {
                    nasData.IsUpdating = true;
                }
                setListViewNASAddedValue();
                btnAdd.Enabled = false;
            }
            catch (Exception ex)
            {
                _log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Uses reflection on the internal System.Net configuration class of the .NET Framework: it
        /// reads the static Section property and sets its private useUnsafeHeaderParsing field to
        /// true, which relaxes HTTP header parsing for System.Net requests in the whole process.
        /// Returns true on success and false when the type, the instance or the field is not found.
        /// </summary>
        private bool enableUnsafeHeaderParsing()
        {
            Assembly aNetAssembly = Assembly.GetAssembly(typeof(System.Net.Configuration.SettingsSection));
            if (aNetAssembly != null)
            {
                Type aSettingsType = aNetAssembly.GetType("System.Net.Configuration.SettingsSectionInternal");
                if (aSettingsType != null)
                {
                    object anInstance = aSettingsType.InvokeMember("Section", BindingFlags.Static | BindingFlags.GetProperty | BindingFlags.NonPublic, null, null, new Object[] { });
                    if (anInstance != null)
                    {
                        FieldInfo aUseUnsafeHeaderParsing = aSettingsType.GetField("useUnsafeHeaderParsing", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (aUseUnsafeHeaderParsing != null)
                        {
                            aUseUnsafeHeaderParsing.SetValue(anInstance, true);
                            return true;
                        }

                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Read-only view of isQRemoteAPIRunning; removeToolStripMenuItem_Click checks it before
        /// removing a NAS.
        /// </summary>
        public bool serviceRunning
        {
            get
            {
                return isQRemoteAPIRunning;
            }
        }

        /// <summary>
        /// Rebuilds the grid from scratch: rows are removed from the last one down, then one row is
        /// added for each NasData. Each string array must follow the designer's column order: name
        /// (NasId), model, IP, port, SSL, firmware, status, components, username, password, serial
        /// number and updating. The method then blocks its thread for two seconds and starts the
        /// background status pass.
        /// </summary>
        private void setListViewNASAddedValue()
        {
            for (int i = dgvNasList.Rows.Count - 1; i >= 0; i-- )
            {
                dgvNasList.Rows.RemoveAt(i);
            }
            AgentDatabase databaseAgent = AgentDatabase.GetInstance();
            foreach (NasData registeredNas in databaseAgent.NasDataList)
            {
                string nasID = registeredNas.NasId;
                string modelName = registeredNas.ModelName;
                string ip = registeredNas.MasterNasPort.IPv4;
                string port = Convert.ToString(registeredNas.MasterNasPort.Port);
                string ssl = registeredNas.MasterNasPort.ConnectionType == NasPortConnectionType.SSL ? StringTable.sslUsing : StringTable.sslNotUsing;
                string firmware = registeredNas.Firmware;
                string components = "";
                string snString = registeredNas.SerialNumber;
                string nasUpdating = StringTable.NASUpdating;
                // Components start empty and the status starts as tryConnect; UpdateNasStatus
                // fills in both. The password goes into the hidden colPassword column.
                string[] strInformation = new string[] { nasID, modelName, ip, port, ssl, firmware, StringTable.tryConnect, components, registeredNas.Username, registeredNas.Password, snString, nasUpdating };
                dgvNasList.Rows.Add(strInformation);
                // Clears the selection highlight that adding a row leaves on the current cell.
                dgvNasList.CurrentCell.Selected = false;
            }
            // This runs on the UI thread when called from Load and Refresh, so during these two
            // seconds the form neither repaints nor handles input.
            Thread.Sleep(2000);
            checkNasStatus();
        }
        #endregion
        #region Clear textBox
        /// <summary>
        /// Resets the add-by-IP inputs. The text changes fire their handlers while _portAutoChange
        /// still has its old value. If it was true, unchecking SSL or clearing the IP puts 8080
        /// back into the port box; if it was false, the port stays empty. Either way Add ends
        /// disabled, because the IP box is empty.
        /// </summary>
        public void ClearTextinfo()
        {
            txtPort.Text = "";
            checkBox_SSL.Checked = false;
            txtIp.Text = "";
            _portAutoChange = true;
        }
        #endregion
        #region Update NAS
        /// <summary>
        /// Adds one row for a newly registered NAS, using the same column layout as
        /// setListViewNASAddedValue, then checks just that NAS on its own thread. The grid is not
        /// searched first, so a NAS that is already listed gets a second row with the same serial
        /// number.
        /// </summary>
        public void UpdateAddListViewAddedNAS(NasData registeredNas)
        {
            string port = Convert.ToString(registeredNas.MasterNasPort.Port);
            string ssl = registeredNas.MasterNasPort.ConnectionType == NasPortConnectionType.SSL ? StringTable.sslUsing : StringTable.sslNotUsing;
            string firmware = registeredNas.Firmware;
            string modelName = registeredNas.ModelName;
            string nasID = registeredNas.NasId;
            string ip = registeredNas.MasterNasPort.IPv4;
            string components = "";
            string snString = registeredNas.SerialNumber;
            string nasUpdating = StringTable.NASUpdating;
            string[] strInformation = new string[] { nasID, modelName, ip, port, ssl, firmware, StringTable.tryConnect, components, registeredNas.Username, registeredNas.Password, snString, nasUpdating };
            dgvNasList.Rows.Add(strInformation);
            dgvNasList.CurrentCell.Selected = false;

            // The status thread hands its grid changes to the UI thread. The setting is static and
            // applies to every control in the process.
            Control.CheckForIllegalCrossThreadCalls = false;
            // New threads are foreground threads by default in .NET, so the process keeps running
            // until this check finishes.
            ParameterizedThreadStart threadStartUpdateStatus = new ParameterizedThreadStart(UpdateNasStatus);
            Thread th_UpdateStatus = new Thread(threadStartUpdateStatus);
            th_UpdateStatus.Start(registeredNas);
        }
        /// <summary>
        /// Finds the row whose colSn equals the NAS serial number, overwrites its visible cells
        /// with the edited values and marks it as updating. colPassword, colSn and colComponents
        /// keep their old values. colIp.Tag becomes a one-element list, so Edit and Open Management
        /// use this single address until the check replaces it. The status thread starts even when
        /// no row matches; it then only clears IsUpdating.
        /// </summary>
        public void UpdateModifyListViewAddedNAS(NasData registeredNas)
        {
            for (int i = 0; i < dgvNasList.Rows.Count; i++)
            {
                if (dgvNasList.Rows[i].Cells["colSn"].Value.ToString() == registeredNas.SerialNumber)
                {
                    string port = Convert.ToString(registeredNas.MasterNasPort.Port);
                    string ssl = registeredNas.MasterNasPort.ConnectionType == NasPortConnectionType.SSL ? StringTable.sslUsing : StringTable.sslNotUsing;
                    string firmware = registeredNas.Firmware;
                    string modelName = registeredNas.ModelName;
                    string nasID = registeredNas.NasId;
                    List<string> ips = new List<string>();
                    string ip = registeredNas.MasterNasPort.IPv4;
                    ips.Add(ip);
                    dgvNasList.Rows[i].Cells["colModel"].Value = modelName;
                    dgvNasList.Rows[i].Cells["colNasName"].Value = nasID;
                    dgvNasList.Rows[i].Cells["colIp"].Tag = ips;
                    dgvNasList.Rows[i].Cells["colIp"].Value = ip;
                    dgvNasList.Rows[i].Cells["colPort"].Value = port;
                    dgvNasList.Rows[i].Cells["colSSL"].Value = ssl;
                    dgvNasList.Rows[i].Cells["colFirmware"].Value = firmware;
                    dgvNasList.Rows[i].Cells["colStatus"].Value = StringTable.tryConnect;
                    dgvNasList.Rows[i].Cells["colUpdating"].Value = StringTable.NASUpdating;
                    dgvNasList.Rows[i].Cells["colUsername"].Value = Convert.ToString(registeredNas.Username);
                    break;
                }
            }
            Control.CheckForIllegalCrossThreadCalls = false;
            ParameterizedThreadStart threadStartUpdateStatus = new ParameterizedThreadStart(UpdateNasStatus);
            Thread th_UpdateStatus = new Thread(threadStartUpdateStatus);
            th_UpdateStatus.Start(registeredNas);
        }
        /// <summary>
        /// Runs a change of the NAS grid on the UI thread: at once there, else queued in order from
        /// a status thread, so that no other thread touches the grid.
        /// </summary>
        private void changeGrid(MethodInvoker change)
        {
            // BeginInvoke does not wait, so a delegate must not rely on values that change after
            // it is queued. The callers copy such values into locals, for example status and
            // isFirmwareSupported, before queuing.
            if (InvokeRequired)
                BeginInvoke(change);
            else
                change();
        }
        /// <summary>
        /// Shows a failed check on the row: the status, greyed, and no longer updating.
        /// </summary>
        private void showRowError(DataGridViewRow row, string status)
        {
            changeGrid(delegate
            {
                row.Cells["colStatus"].Value = status;
                row.DefaultCellStyle.ForeColor = Color.Gray;
                row.Cells["colUpdating"].Value = StringTable.NASUpdated;
            });
        }
        /// <summary>
        /// Refreshes one row, found by serial number, from a live query of the NAS. It runs on a
        /// worker thread when started from UpdateAddListViewAddedNAS, UpdateModifyListViewAddedNAS
        /// or UpdateNasStatusByThread, and on the UI thread when called from the register menu
        /// handlers. Every early return sets colUpdating to NASUpdated. IsUpdating is cleared on
        /// every way out, so a NAS that fails its check no longer counts as updating for isDgvSortable.
        /// </summary>
        private void UpdateNasStatus(object o)
        {
            NasData registeredNas = o as NasData;
            try
            {
                // The loop reads Rows.Count on every pass and matches rows by serial number, so a
                // match stays correct while other threads add or remove rows.
                for (int i = 0; i < dgvNasList.Rows.Count; i++)
                {
                    if (dgvNasList.Rows[i].Cells["colSn"].Value.ToString() != registeredNas.SerialNumber)
                        continue;
                    // The row is kept, not its index: rows that other threads remove shift the
                    // indexes. Every change of the grid goes through changeGrid.
                    DataGridViewRow row = dgvNasList.Rows[i];
                    changeGrid(delegate
                    {
                        row.Cells["colStatus"].Value = StringTable.NASUpdating;
                        row.DefaultCellStyle.ForeColor = Color.Black;
                    });
                    NasDiscover discover = NasDiscover.GetInstance();
                    if(!isQRemoteAPIRunning)
                    {
                        showRowError(row, StringTable.connectionERROR);
                        return;
                    }
                    // Fetching the client is serialised across the status threads. A null client
                    // and a client whose id equals CONNECTION_TYPE_ERROR lead to different
                    // messages, and the edit dialog opens in MODIFY_ERROR mode for either one.
                    lock(_locker)
                    {
                        QRemoteApiClient client = NasDiscover.GetInstance().GetRapiClient(registeredNas);
                        if(client == null)
                        {
                            showRowError(row, StringTable.connectionERROR);
                            return;
                        }
                        if(client.getClientId() == NasDiscover.CONNECTION_TYPE_ERROR)
                        {
                            showRowError(row, StringTable.connectionTypeError);
                            return;
                        }
                    }
                    // Authenticate
                    registeredNas.SessionId = discover.NasAuthentication(registeredNas, 30);
                    // An empty session id and the value isNotAdmin both count as a failed login
                    // and show authError.
                    if (registeredNas.SessionId == "" || registeredNas.SessionId == "isNotAdmin")
                    {
                        showRowError(row, StringTable.authError);
                        return;
                    }
                    // GetNasSysInfo returns "OK" on success. The result is tested only after the
                    // serial number and network type steps, so those steps run even when the query
                    // failed.
                    var strInformation = discover.GetNasSysInfo(registeredNas, 30);
                    // The row was matched by its old serial number. If one of the calls above
                    // changed the NasData serial, the database entry is renamed from the row's
                    // value to the new one and the row follows, so later lookups by serial still
                    // find both.
                    if (row.Cells["colSn"].Value.ToString() != registeredNas.SerialNumber)
                    {
                        AgentDatabase.GetInstance().UpdateAgentNasSerialNumber(row.Cells["colSn"].Value.ToString(), registeredNas.SerialNumber);
                        changeGrid(delegate
                        {
                            row.Cells["colSn"].Value = registeredNas.SerialNumber;
                        });
                    }
                    //GetNetworkType may decide nasPort protocol type
                    discover.GetNetworkType(registeredNas, 30);
                    changeGrid(delegate
                    {
                        // Update DataGridView default port
                        row.Cells["colPort"].Value = Convert.ToString(registeredNas.MasterNasPort.Port);
                        // Here any connection type other than HTTP shows as SSL in use.
                        row.Cells["colSSL"].Value = registeredNas.MasterNasPort.ConnectionType == NasPortConnectionType.HTTP ? StringTable.sslNotUsing : StringTable.sslUsing;
                        row.Cells["colUsername"].Value = Convert.ToString(registeredNas.Username);
                    });
                    // Port, SSL and username cells are already refreshed before this failure exit.
                    // When discover.ERROR_auth is non-empty, it is shown instead of the generic
                    // error; it is read here, before another thread can change it.
                    if (strInformation != "OK")
                    {
                        string status = discover.ERROR_auth != "" ? discover.ERROR_auth : StringTable.connectionERROR;
                        changeGrid(delegate
                        {
                            row.Cells["colStatus"].Value = status;
                            row.Cells["colUpdating"].Value = StringTable.NASUpdated;
                        });
                        return;
                    }
                    // The support result is copied into a local before the queued delegate uses
                    // it. An unsupported firmware replaces the model text and sets the status, and
                    // the final status step keeps that status.
                    bool isFirmwareSupported = discover.CheckFirmware(registeredNas.ModelName, registeredNas.Firmware, registeredNas.InternalModelName);
                    changeGrid(delegate
                    {
                        if(!isFirmwareSupported)
                        {
                            row.Cells["colModel"].Value = StringTable.modelNotSupport;
                            row.Cells["colStatus"].Value = StringTable.firmwareNotSupport;
                        }
                        row.Cells["colFirmware"].Value = registeredNas.Firmware;
                        row.Cells["colNasName"].Value = registeredNas.NasId;
                    });
                    // The feature flags read here, IsSnapAgentSupportted,
                    // IsVssHwProviderSupportted and the For... flags, decide the components below.
                    // Snapshot-agent details are fetched only for a NAS that supports the agent.
                    discover.CheckNasSupportFeature(registeredNas);
                    if (registeredNas.IsSnapAgentSupportted)
                    {
                        NasDiscover.GetInstance().UpdateSnapAgentInfo(registeredNas);
                    }
                    // A component is listed only when the NAS supports it, the matching local tool
                    // is installed and the NAS is set for that agent. Example: a NAS that supports
                    // both, is set for the Windows agent and for VSS, on a host with only the
                    // snapshot agent installed, gets just the Windows entry.
                    List<string> components = new List<string>();
                    if(registeredNas.IsSnapAgentSupportted && isSnapAgentInstalled)
                    {
                        if (registeredNas.ForSnapAgentWindows)
                            components.Add(StringTable.componentSnapAgentWindows);
                        if (registeredNas.ForSnapAgentVMware)
                            components.Add(StringTable.componentSnapAgentVMware);
                    }
                    if(registeredNas.IsVssHwProviderSupportted && isVssHwProviderInstalled)
                    {
                        if(registeredNas.ForVss)
                            components.Add(StringTable.componentVSS);
                    }
                    // Update DataGridView
                    string strComponents = "";
                    if (components.Count > 0)
                    {
                        strComponents = components[0];
                        for (int j = 1; j < components.Count; j++)
                        {
                            strComponents = strComponents + Environment.NewLine + components[j];
                        }
                    }
                    // A NAS with no usable component is dropped from the database and the grid.
                    // The change is saved and the agents are told to reload, under the lock that
                    // the other status threads take to save.
                    if(strComponents == "")
                    {
                        lock (_locker)
                        {
                            // Unlike the other branch, this one has no break, so the loop goes on
                            // over the remaining rows and handles any further row with the same
                            // serial number in the same way.
                            AgentDatabase.GetInstance().RemoveNasDataBySerialNumber(registeredNas.SerialNumber);
                            changeGrid(delegate
                            {
                                // A refresh or a removal may have taken the row out already.
                                if (row.DataGridView != null)
                                    dgvNasList.Rows.Remove(row);
                            });
                            AgentDatabase.GetInstance().WriteToDatabase();
                            NasDiscover.GetInstance().triggerSnapAgentReloadDatabase(registeredNas);
                        }
                    }
                    else
                    {
                        changeGrid(delegate
                        {
                            row.Cells["colComponents"].Tag = components;
                            row.Cells["colComponents"].Value = strComponents;
                        });
                        List<string> ipList = new List<string>();
                        if (registeredNas.MasterNasPort.RegisterNasIP != null)
                            ipList.Add(registeredNas.MasterNasPort.RegisterNasIP);
                        else
                            ipList.Add(registeredNas.MasterNasPort.IPv4 != null ? registeredNas.MasterNasPort.IPv4 : registeredNas.MasterNasPort.IPv6);
                        foreach (NasPort port in registeredNas.MasterNasController.PortList)
                        {
                            if (!ipList.Contains(port.IPv4) && port.Status == NasPortStatus.Enabled && port.IPv4 != "0.0.0.0")
                                ipList.Add(port.IPv4);
                            if (!ipList.Contains(port.IPv6) && port.Status == NasPortStatus.Enabled && port.IPv6 != "::" && port.IPv6 != "" && port.IPv6 != null)
                                ipList.Add(port.IPv6);
                        }
                        // Another controller is added only when none of its ports carries the
                        // master IPv4. This leaves out the master controller if it also appears in
                        // CtrlList. Its enabled ports pass the same filter.
                        foreach (var controller in registeredNas.CtrlList)
                        {
                            if(controller.PortList.Find((port) => port.IPv4 == registeredNas.MasterNasPort.IPv4) == null )
                            {
                                foreach (NasPort port in controller.PortList)
                                {
                                    if (!ipList.Contains(port.IPv4) && port.Status == NasPortStatus.Enabled && port.IPv4 != "0.0.0.0")
                                        ipList.Add(port.IPv4);
                                    if (!ipList.Contains(port.IPv6) && port.Status == NasPortStatus.Enabled && port.IPv6 != "::" && port.IPv6 != "" && port.IPv6 != null)
                                        ipList.Add(port.IPv6);
                                }
                            }
                        }
                        // ipList always holds at least the first entry, so ipList[0] exists. The
                        // joined text puts one address per line, and openManagement splits it back
                        // on CRLF when the Tag is missing.
                        string strIP = "";
                        strIP = ipList[0];
                        for (int j = 1; j < ipList.Count; j++)
                        {
                            strIP = strIP + Environment.NewLine + ipList[j];
                        }
                        changeGrid(delegate
                        {
                            row.Cells["colIp"].Tag = ipList;
                            row.Cells["colIp"].Value = strIP;
                        });
                        // The save, the IsUpdating flag and the reload trigger run under the same
                        // lock as the other threads' saves. Because the write comes before the
                        // trigger, the agents reload a database that already holds this NAS's new
                        // data.
                        lock (_locker)
                        {
                            //Update registeredNas to agentDatabase
                            AgentDatabase.GetInstance().WriteToDatabase();
                            registeredNas.IsUpdating = false;
                            NasDiscover.GetInstance().triggerSnapAgentReloadDatabase(registeredNas);
                        }

                        // An unsupported firmware keeps its status. Otherwise the status reads OK
                        // only if at least one available port has a fixed IPv4, else it shows the
                        // not-fixed-IP warning.
                        bool isFixedIpV4 = false;
                        foreach (NasPort port in registeredNas.AvailablePortList)
                        {
                            if (port.IsFixedIpV4)
                            {
                                isFixedIpV4 = true;
                                break;
                            }
                        }
                        changeGrid(delegate
                        {
                            if (!isFirmwareSupported)
                                row.Cells["colStatus"].Value = StringTable.firmwareNotSupport;
                            else if (!isFixedIpV4)
                                row.Cells["colStatus"].Value = StringTable.notFixedIP;
                            else
                                row.Cells["colStatus"].Value = StringTable.connectionOK;
                            row.Cells["colUpdating"].Value = StringTable.NASUpdated;
                        });
                        // NasDiscover releases its client for this NAS after a successful check;
                        // the failure exits above do not release it.
                        NasDiscover.GetInstance().RemoveRapiClient(registeredNas);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception ends the check with only a log entry. The row keeps whatever was
                // last applied, and colUpdating can still read NASUpdating, so right-click shows
                // no menu for that row until a refresh. IsUpdating is still cleared in finally.
                _log.Error(ex.ToString());
            }
            finally
            {
                registeredNas.IsUpdating = false;
            }
        }

        /// <summary>
        /// Runs on its own thread. It waits one second, starts one check thread per NasData and
        /// waits for all of them with Join, so the Refresh button comes back only after the slowest
        /// NAS has answered or failed. With an empty database it only waits the second and
        /// re-enables the button.
        /// </summary>
        private void UpdateNasStatusByThread()
        {
            Thread.Sleep(1000);
            List<Thread> ths = new List<Thread>();
            for (int i = 0; i < AgentDatabase.GetInstance().NasDataList.Count; i++)
            {
                Control.CheckForIllegalCrossThreadCalls = false;
                Thread th_UpdateStatus = new Thread(new ParameterizedThreadStart(UpdateNasStatus));
                th_UpdateStatus.Start(AgentDatabase.GetInstance().NasDataList[i]);
                ths.Add(th_UpdateStatus);
            }
            foreach(Thread th in ths)
            {
                th.Join();
            }
            btnRefresh.Enabled = true;
        }

        /// <summary>
        /// The thread is a foreground thread, so the process does not exit while the checks are
        /// still running.
        /// </summary>
        private void checkNasStatus()
        {
            Thread th = new Thread(UpdateNasStatusByThread);
            th.Start();
        }
        #endregion
        #region Mouse Event
        /// <summary>
        /// Right-click only. The header row (index -1) is ignored. Clicking selects the row under
        /// the cursor, and no menu appears while that row is updating. Re-register is enabled while
        /// at least one of the two agent types is missing. The VMware entry also needs VMware
        /// settings; without them its text is replaced and it stays disabled, with them its own text
        /// is back.
        /// </summary>
        private void dgvNasList_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Right:
                    {
                        // Selecting the row first makes SelectedRows[0] the clicked row, because
                        // the grid has MultiSelect off and selects full rows. The menu handlers
                        // later read that same row.
                        int rowIndex = e.RowIndex;
                        if (e.RowIndex == -1)
                            return;
                        dgvNasList.Rows[rowIndex].Selected = true;
                        DataGridViewRow selectedRow = dgvNasList.SelectedRows[0];
                        // On a row that is still updating, a right-click only selects the row.
                        if (selectedRow.Cells["colUpdating"].Value.ToString() == StringTable.NASUpdating)
                            return;
                        // These three entries are hidden on every right-click, so the menu shows
                        // Remove, Edit and Open Management. The Enabled states set below apply to
                        // the hidden entries.
                        unRegisterSnapAgentToolStripMenuItem.Visible = false;
                        reRegisterSnapAgentToolStripMenuItem.Visible= false;
                        prePostActionToolStripMenuItem.Visible = false;
                        // Only the exact connectionERROR status disables Open Management; other
                        // failure statuses, such as authError, leave it enabled.
                        if (selectedRow.Cells["colStatus"].Value.ToString() == StringTable.connectionERROR)
                            openManagementToolStripMenuItem.Enabled = false;
                        else
                        {
                            openManagementToolStripMenuItem.Enabled = true;
                            // The Tag list is set only after a successful check. Before that,
                            // comps is null and every agent counts as not registered.
                            List<string> comps = selectedRow.Cells["colComponents"].Tag as List<string>;
                            bool snapVMwareRegistered = false;
                            bool snapWindowsRegistered = false;
                            if (comps != null)
                            {
                                bool vssRegistered = comps.Contains(StringTable.componentVSS);
                                snapVMwareRegistered = comps.Contains(StringTable.componentSnapAgentVMware);
                                snapWindowsRegistered = comps.Contains(StringTable.componentSnapAgentWindows);
                            }
                            unRegisterSnapAgentToolStripMenuItem.Enabled = isSnapAgentInstalled && (snapVMwareRegistered || snapWindowsRegistered);
                            // Each sub-entry is enabled only for an agent type that the row lists
                            // as registered.
                            unRegisterVMwareSnapAgentToolStripMenuItem.Enabled = snapVMwareRegistered;
                            unRegisterWindowsSnapAgentToolStripMenuItem.Enabled = snapWindowsRegistered;
                            reRegisterSnapAgentToolStripMenuItem.Enabled = isSnapAgentInstalled && (!snapWindowsRegistered || !snapVMwareRegistered);
                            if(reRegisterSnapAgentToolStripMenuItem.Enabled)
                            {
                                reRegisterWindowsSnapAgentToolStripMenuItem.Enabled = !snapWindowsRegistered;
                                if(AgentDatabase.GetInstance().isVMwareSettingsAvailable)
                                {
                                    reRegisterVMwareSnapAgentToolStripMenuItem.Text = "Re-register VMware SnapAgent";
                                    reRegisterVMwareSnapAgentToolStripMenuItem.Enabled = !snapVMwareRegistered;
                                }
                                else
                                {
                                    reRegisterVMwareSnapAgentToolStripMenuItem.Text = "Please complete VMware Settings for Snapsht Agent for VMware";
                                    reRegisterVMwareSnapAgentToolStripMenuItem.Enabled = false;
                                }
                            }
                        }
                        // The menu appears at the last MouseMove point, in grid coordinates.
                        NASAddedMenu.Show(dgvNasList, _cursorX, _cursorY);
                    }
                    break;
            }
        }

        private void dgvNasList_MouseMove(object sender, MouseEventArgs e)
        {
            _cursorY = e.Y;
            _cursorX = e.X;
        }

        /// <summary>
        /// Both checks run so that the warning can list both problems at once, one per line. Only
        /// when both pass does the credentials dialog open in ADD mode with the typed IP, the port
        /// and the SSL choice. Exceptions are logged.
        /// </summary>
        private void btnAdd_Click( object sender, EventArgs e )
        {
            try
            {
                List<string> stringIpPort = new List<string>();
                string strInformation = "";
                if (!NasDiscover.IsValidIP(txtIp.Text))
                {
                    stringIpPort.Add(StringTable.errorIPFormat);
                }
                if (!NasDiscover.IsValidPortNumber(txtPort.Text))
                {
                    stringIpPort.Add(StringTable.portRange);
                }
                if (stringIpPort.Count > 0)
                {
                    strInformation = stringIpPort[0];
                    for (int i = 1; i < stringIpPort.Count; i++)
                    {
                        strInformation = strInformation + Environment.NewLine + stringIpPort[i];
                    }
                }
                if (strInformation != "")
                {
                    MessageBox.Show(strInformation, StringTable.qSMISMessage, MessageBoxButtons.OK, MessageBoxIcon.Warning,
                         MessageBoxDefaultButton.Button1);
                    return;
                }
                FormCredentials frm = new FormCredentials(this, FormCredentials.Mode.ADD );
                frm.IP = txtIp.Text;
                frm.Port = Int32.Parse(txtPort.Text);
                frm.HTTPsEnable = checkBox_SSL.Checked;
                frm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                _log.Error(ex.ToString());
            }
        }

        private void btnScan_Click( object sender, EventArgs e )
        {
            // The scan dialog gets this form and the grid itself, and it is shown modally.
            FormScan form = new FormScan( this, dgvNasList );
            form.ShowDialog(this);
        }
        #endregion

        private void openManagementToolStripMenuItem_Click( object sender, EventArgs e )
        {
            try
            {
                string openNasManagementProcessInfo = "";
                string nasIp = "";
                DataGridViewRow selectedRow = dgvNasList.SelectedRows[0];
                List<string> ips = selectedRow.Cells["colIp"].Tag as List<string>;
                if (ips == null)
                {
                    string strIp = selectedRow.Cells["colIp"].Value.ToString();
                    string[] strArry = Regex.Split(strIp, "\r\n", RegexOptions.IgnoreCase);
                    if (strArry == null || strArry.Length == 0)
                        return;
                    nasIp = strArry[0];
                }
                else if (ips.Count == 0)
                    return;
                else
                    nasIp = ips[0];
                NasData registeredNas = AgentDatabase.GetInstance().FindNasDataByIp(nasIp);
                NasController ctrl = registeredNas.FindControllerByIP(nasIp);
                NasPort port = ctrl.PortList.Find(nasPort => nasPort.PortType == NasPortType.Administration);
                string httpType = port.ConnectionType == NasPortConnectionType.HTTP ? @"Http:\\" : @"Https:\\";
                openNasManagementProcessInfo = httpType + port.IPv4 + ":" + port.Port;
                Process.Start(openNasManagementProcessInfo);
            }
            catch (Exception ex)
            {
                _log.Error(ex.ToString());
            }

        }

        /// <summary>
        /// A row whose status is one of the three connection or login errors opens the dialog in
        /// MODIFY_ERROR mode with only the cell IP text and no components; this path does not read
        /// the Tags. Other rows read both Tags, and the components Tag is set only by a completed
        /// check; without it the handler throws, logs the exception and opens nothing. The password
        /// cell is not passed in either case.
        /// </summary>
        private void editToolStripMenuItem_Click( object sender, EventArgs e )
        {
            try 
            {
                DataGridViewRow selectedRow = dgvNasList.SelectedRows[0];
                FormCredentials frm;
                if (selectedRow.Cells["colStatus"].Value.ToString() == StringTable.connectionERROR
                    || selectedRow.Cells["colStatus"].Value.ToString() == StringTable.connectionTypeError
                    || selectedRow.Cells["colStatus"].Value.ToString() == StringTable.authError)
                {
                    frm = new FormCredentials(this, FormCredentials.Mode.MODIFY_ERROR);
                    frm.IP = selectedRow.Cells["colIp"].Value.ToString();
                    frm.CompVss = false;
                    frm.CompSaVMware = false;
                    frm.CompSaWindows = false;
                }
                else
                {
                    frm = new FormCredentials(this, FormCredentials.Mode.MODIFY);
                    List<string> ips = selectedRow.Cells["colIp"].Tag as List<string>;
                    frm.IPs = ips.ToArray();
                    frm.IP = ips[0];
                    List<string> setValues = selectedRow.Cells["colComponents"].Tag as List<string>;
                    frm.CompVss = setValues.Contains(StringTable.componentVSS);
                    frm.CompSaVMware = setValues.Contains(StringTable.componentSnapAgentVMware);
                    frm.CompSaWindows = setValues.Contains(StringTable.componentSnapAgentWindows);
                }
                // Port and SSL come from the cells, which the status check rewrites from the NAS
                // after GetNetworkType.
                frm.Port = Int32.Parse(selectedRow.Cells["colPort"].Value.ToString());
                frm.HTTPsEnable = selectedRow.Cells["colSSL"].Value.ToString() == StringTable.sslUsing;
                frm.Username = selectedRow.Cells["colUsername"].Value.ToString();
                frm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                _log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Unregisters the agents on a background worker. RunWorkerCompleted then removes the NAS
        /// from the database and the grid. The completed handler runs even when DoWork throws; then
        /// the NAS stays.
        /// </summary>
        private void removeToolStripMenuItem_Click( object sender, EventArgs e )
        {
            try
            {
                // The box has only an OK button, so its result is OK. A stopped service therefore
                // always sends the user to the Services console and ends the handler without
                // removing anything.
                if (!serviceRunning)
                {
                    if (MessageBox.Show("QRemoteAPI is not running! Please start the QRemoteAPI service.", "Start QRemoteAPI", MessageBoxButtons.OK, MessageBoxIcon.Question) == DialogResult.OK)
                    {
                        Process.Start("services.msc");
                        return;
                    }
                }
                if (MessageBox.Show("Do you want to remove the NAS?", "NAS Removing", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }
                DataGridViewRow selectedRow = dgvNasList.SelectedRows[0];
                // The old status is kept so the completed handler can put it back if unregistering
                // fails; meanwhile the cell shows Removing.
                object status = selectedRow.Cells["colStatus"].Value;
                selectedRow.Cells["colStatus"].Value = "Removing";
                var nasSn = selectedRow.Cells["colSn"].Value.ToString();
                // The serial number and the NasData are read on the UI thread before the worker
                // starts. The worker and the completed handler use these captured values, not the
                // selection at that later time.
                NasData nasData = AgentDatabase.GetInstance().FindNasDataBySerialNumber(nasSn);
                var bgRemove = new BackgroundWorker();
                bgRemove.WorkerReportsProgress = true;
                bgRemove.DoWork += delegate(object sender1, DoWorkEventArgs args)
                {
                    // Runs on a thread-pool thread. When agents are known for this serial, the NAS
                    // is unregistered with one call, and each agent's local entry for it is
                    // removed. An exception here reaches RunWorkerCompleted as args.Error.
                    var snapAgentList = AgentDatabase.GetInstance().FindSnapAgentsBySerialNumber(nasSn);
                    if (snapAgentList != null)
                    {
                        NasDiscover.GetInstance().UnRegisterSnapAgent(nasData);
                        foreach (var snapAgent in snapAgentList)
                            AgentDatabase.GetInstance().RemoveSimpleNasForSnapAgent(snapAgent.AgentType, nasSn);
                    }
                };
                //Bindings progressChange
                bgRemove.ProgressChanged += delegate(object s, ProgressChangedEventArgs args)
                {
                };
                // BackgroundWorker raises this event on the thread that started it, here the UI
                // thread, so the grid can be changed directly.
                bgRemove.RunWorkerCompleted += delegate(object s, RunWorkerCompletedEventArgs args)
                {
                        // Agents that could not be unregistered keep the NAS and its status.
                        if (args.Error != null)
                        {
                            _log.Error(args.Error.ToString());
                            selectedRow.Cells["colStatus"].Value = status;
                            return;
                        }
                        // On success the NAS leaves the database before its rows leave the grid.
                        // Then the database is saved, the agents are told to reload and the client
                        // is released, in that order.
                        AgentDatabase.GetInstance().RemoveNasDataBySerialNumber(nasSn);
                        for (int i = 0; i < dgvNasList.Rows.Count; i++)
                        {
                            if (dgvNasList.Rows[i].Cells["colSn"].Value.ToString() == nasSn)
                            {
                                dgvNasList.Rows.RemoveAt(i);
                            }
                        }
                        AgentDatabase.GetInstance().WriteToDatabase();
                        NasDiscover.GetInstance().triggerSnapAgentReloadDatabase(nasData);
                        NasDiscover.GetInstance().RemoveRapiClient(nasData);
                };
                bgRemove.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                _log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Runs every 2000 ms on the UI thread; InitializeComponent sets up the timer. Any service
        /// state other than Running counts as not running. Reading the status of a service that
        /// does not exist throws, and the catch turns that into a not-running state.
        /// </summary>
        private void timer_checkService_Tick( object sender, EventArgs e )
        {
            string status = null;
            ServiceController sc = new ServiceController( "QRemoteAPI" );
            try
            {
                sc.Refresh();
                switch (sc.Status)
                {
                    case ServiceControllerStatus.Running:
                        status = "Running";
                        break;
                    case ServiceControllerStatus.Stopped:
                        status = "Stopped";
                        break;
                    case ServiceControllerStatus.Paused:
                        status = "Paused";
                        break;
                    case ServiceControllerStatus.StopPending:
                        status = "Stopping";
                        break;
                    case ServiceControllerStatus.StartPending:
                        status = "Starting";
                        break;
                    default:
                        status = "Status Changing";
                        break;
                }
            }
            catch
            {
                status = "Service not exist";
            }
            sc.Dispose();
            // A process whose main window title contains this text counts as the service running,
            // whatever the service controller said, so the flag can be true even when the service
            // is not installed.
            Process[] allprocess = Process.GetProcesses();
            foreach (Process p in allprocess)
            {
                if (p.MainWindowTitle.Contains("ServiceCShapCLI.EXE"))
                {
                    status = "Running";
                }
            }
            // The result drives both the status light and isQRemoteAPIRunning, which the status
            // checks and Remove read.
            if (status == "Running")
            {
                pictureBox_checkservice.Image = Resources.green_light;
                label_checkservice.Text = StringTable.serviceRunning;
                isQRemoteAPIRunning = true;
            }
            else
            {
                pictureBox_checkservice.Image = Resources.red_light;
                label_checkservice.Text = StringTable.serviceNotRunning;
                isQRemoteAPIRunning = false;
            }
        }

        /// <summary>
        /// Shows tryConnect and updating in every row and marks every NasData as updating, so
        /// sorting is blocked. DoEvents then lets the form repaint before the rebuild blocks the UI
        /// thread for two seconds. The button stays disabled until UpdateNasStatusByThread has
        /// joined all the checks.
        /// </summary>
        private void btnRefresh_Click( object sender, EventArgs e )
        {
            try
            
            {
                for(int i = 0; i < dgvNasList.Rows.Count; i++)
                {

                    dgvNasList.Rows[i].Cells["colStatus"].Value = StringTable.tryConnect;
                    dgvNasList.Rows[i].Cells["colUpdating"].Value = StringTable.NASUpdating;
                }
                foreach(var nasData in AgentDatabase.GetInstance().NasDataList)
                {
                    nasData.IsUpdating = true;
                }
                Application.DoEvents();
                btnRefresh.Enabled = false;
                setListViewNASAddedValue();
            }
            catch (Exception ex)
            {
                _log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// While the port is still automatic, SSL gives 443 and plain gives 8080. Setting the text
        /// fires txtPort_TextChanged, so the Add button state follows.
        /// </summary>
        private void checkBox_SSL_CheckedChanged( object sender, EventArgs e )
        {
            if (_portAutoChange)
            {
                if (checkBox_SSL.Checked)
                {
                    txtPort.Text = "443";
                }
                else
                {
                    txtPort.Text = "8080";
                }
            }
        }

        /// <summary>
        /// Any IP edit also resets an automatic port to match the SSL box, then validates the IP
        /// and updates the Add button.
        /// </summary>
        private void txtIp_TextChanged( object sender, EventArgs e )
        {
            if (_portAutoChange)
            {
                if (checkBox_SSL.Checked)
                {
                    txtPort.Text = "443";
                }
                else
                {
                    txtPort.Text = "8080";
                }
            }
            validateIP(txtIp.Text);
        }

        private void txtPort_TextChanged( object sender, EventArgs e )
        {
            validatePort(txtPort.Text);
        }

        /// <summary>
        /// Only digits and control keys such as Backspace reach the box. Every key press, even a
        /// rejected one, switches the automatic port off, so once the user types in the port box,
        /// only ClearTextinfo brings the defaults back. Pasted text does not pass through KeyPress
        /// character by character and is checked only by validatePort.
        /// </summary>
        private void txtPort_KeyPress( object sender, KeyPressEventArgs e )
        {
            if (!char.IsControl(e.KeyChar)
                    && !char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
            }

            // only allow one decimal point
            if (e.KeyChar == '.'
                && (sender as TextBox).Text.IndexOf('.') > -1)
            {
                e.Handled = true;
            }
            _portAutoChange = false;
        }

        private void linkLabel_service_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e )
        {
            Process.Start("services.msc");
        }

        /// <summary>
        /// The manual path is built from the folder of the executable. Process.Start opens it with
        /// the associated program, and a failure is logged and shown with the full exception text.
        /// </summary>
        private void linkLabel1_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e )
        {
            string path = Application.StartupPath;
            path = path + @"\manual\ZENRATEC Snapshot Agent-EN.pdf";
            try
            {
                Process.Start(path);
            }
            catch (Exception ex)
            {
                _log.Error(ex.ToString());
                MessageBox.Show(ex.ToString(), StringTable.qSMISMessage, MessageBoxButtons.OK, MessageBoxIcon.Warning,
                      MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary>
        /// The settings dialog opens in MODIFY mode when isVMwareSettingsAvailable is true and in
        /// ADD mode otherwise; both are modal.
        /// </summary>
        private void btnVMwareSettings_Click( object sender, EventArgs e )
        {
            FormSettings frm;
            if (AgentDatabase.GetInstance().isVMwareSettingsAvailable)
            {
                frm = new FormSettings(this, FormSettings.Mode.MODIFY);
                frm.ShowDialog(this);
            }
            else
            {
                frm = new FormSettings(this, FormSettings.Mode.ADD);
                frm.ShowDialog(this);
            }
        }

        /// <summary>
        /// Runs entirely on the UI thread. A negative response from UnregisterNas is a failure: it
        /// shows a message and changes nothing else. On success the database is saved, the agents
        /// reload and the NAS client is released. UpdateNasStatus then runs inline, so changeGrid
        /// applies each change at once and the window waits for the NAS calls.
        /// </summary>
        private void unRegisterWindowsSnapAgentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataGridViewRow selectedRow = dgvNasList.SelectedRows[0];
            string nasSn = selectedRow.Cells["colSn"].Value.ToString();
            NasData registeredNas = AgentDatabase.GetInstance().FindNasDataBySerialNumber(nasSn);
            int responseValue = ZENRATEC.SnapAgent.SnapAgent.GetInstance().UnregisterNas(registeredNas, ZENRATEC.SnapAgent.SnapAgent.SnapAgentType.Windows);
            if (responseValue < 0)
            {
                MessageBox.Show("Un-register Snapshot Agent for Windows for NAS " + registeredNas.HostName + "fails!");
                return;
            }
            AgentDatabase.GetInstance().WriteToDatabase();
            NasDiscover.GetInstance().triggerSnapAgentReloadDatabase(registeredNas);
            NasDiscover.GetInstance().RemoveRapiClient(registeredNas);
            UpdateNasStatus(registeredNas);
        }

        /// <summary>
        /// Same steps as the Windows entry, with SnapAgentType.VMware.
        /// </summary>
        private void unRegisterVMwareSnapAgentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataGridViewRow selectedRow = dgvNasList.SelectedRows[0];
            string nasSn = selectedRow.Cells["colSn"].Value.ToString();
            NasData registeredNas = AgentDatabase.GetInstance().FindNasDataBySerialNumber(nasSn);
            int responseValue = ZENRATEC.SnapAgent.SnapAgent.GetInstance().UnregisterNas(registeredNas, ZENRATEC.SnapAgent.SnapAgent.SnapAgentType.VMware);
            if (responseValue < 0)
            {
                MessageBox.Show("Un-register Snapshot Agent for VMware for NAS " + registeredNas.HostName + "fails!");
                return;
            }
            AgentDatabase.GetInstance().WriteToDatabase();
            NasDiscover.GetInstance().triggerSnapAgentReloadDatabase(registeredNas);
            NasDiscover.GetInstance().RemoveRapiClient(registeredNas);
            UpdateNasStatus(registeredNas);
        }

        /// <summary>
        /// Wired to the parent Re-register entry itself. It registers SnapAgentType.Windows, the
        /// same call as the Windows sub-entry, and then follows the same save, reload and refresh
        /// steps.
        /// </summary>
        private void reRegisterSnapAgentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataGridViewRow selectedRow = dgvNasList.SelectedRows[0];
            string nasSn = selectedRow.Cells["colSn"].Value.ToString();
            NasData registeredNas = AgentDatabase.GetInstance().FindNasDataBySerialNumber(nasSn);
            int responseValue = ZENRATEC.SnapAgent.SnapAgent.GetInstance().RegisterNas(registeredNas, ZENRATEC.SnapAgent.SnapAgent.SnapAgentType.Windows);
            if (responseValue < 0)
            {
                MessageBox.Show("Re-register Snapshot Agent for Windows for NAS " + registeredNas.HostName + "fails!");
                return;
            }
            AgentDatabase.GetInstance().WriteToDatabase();
            NasDiscover.GetInstance().triggerSnapAgentReloadDatabase(registeredNas);
            NasDiscover.GetInstance().RemoveRapiClient(registeredNas);
            UpdateNasStatus(registeredNas);
        }

        /// <summary>
        /// Registers the Windows agent type; any negative response is a failure, and the follow-up
        /// steps match the unregister handlers.
        /// </summary>
        private void reRegisterWindowsSnapAgentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataGridViewRow selectedRow = dgvNasList.SelectedRows[0];
            string nasSn = selectedRow.Cells["colSn"].Value.ToString();
            NasData registeredNas = AgentDatabase.GetInstance().FindNasDataBySerialNumber(nasSn);
            int responseValue = ZENRATEC.SnapAgent.SnapAgent.GetInstance().RegisterNas(registeredNas, ZENRATEC.SnapAgent.SnapAgent.SnapAgentType.Windows);
            if (responseValue < 0)
            {
                MessageBox.Show("Re-register Snapshot Agent for Windows for NAS " + registeredNas.HostName + "fails!");
                return;
            }
            AgentDatabase.GetInstance().WriteToDatabase();
            NasDiscover.GetInstance().triggerSnapAgentReloadDatabase(registeredNas);
            NasDiscover.GetInstance().RemoveRapiClient(registeredNas);
            UpdateNasStatus(registeredNas);
        }

        /// <summary>
        /// Same as the Windows variant, with SnapAgentType.VMware.
        /// </summary>
        private void reRegisterVMwareSnapAgentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataGridViewRow selectedRow = dgvNasList.SelectedRows[0];
            string nasSn = selectedRow.Cells["colSn"].Value.ToString();
            NasData registeredNas = AgentDatabase.GetInstance().FindNasDataBySerialNumber(nasSn);
            int responseValue = ZENRATEC.SnapAgent.SnapAgent.GetInstance().RegisterNas(registeredNas, ZENRATEC.SnapAgent.SnapAgent.SnapAgentType.VMware);
            if (responseValue < 0)
            {
                MessageBox.Show("Re-register Snapshot Agent for VMware for NAS " + registeredNas.HostName + "fails!");
                return;
            }
            AgentDatabase.GetInstance().WriteToDatabase();
            NasDiscover.GetInstance().triggerSnapAgentReloadDatabase(registeredNas);
            NasDiscover.GetInstance().RemoveRapiClient(registeredNas);
            UpdateNasStatus(registeredNas);
        }

        /// <summary>
        /// Last results of validateIP and validatePort. Both start false, so Add stays disabled
        /// until both boxes hold valid text.
        /// </summary>
        private bool isValidIpAddress;
        private bool isValidPortNumber;
        #region ip/port format check
        /// <summary>
        /// An empty box counts as not valid but not as an error, so it stays white with no tooltip.
        /// Only non-empty invalid text turns pink and shows the tooltip. The emptiness test reads
        /// txtIp.Text and the validity test reads the argument; the only caller passes that same
        /// text.
        /// </summary>
        private void validateIP(string ip)
        {
            if (txtIp.Text == "")
            {
                isValidIpAddress = false;
                txtIp.BackColor = Color.White;
                toolTipIp.Active = false;
            }
            else if (NasDiscover.IsValidIP(ip))
            {
                isValidIpAddress = true;
                txtIp.BackColor = Color.White;
                toolTipIp.Active = false;
            }
            else
            {
                txtIp.BackColor = Color.LightPink;
                isValidIpAddress = false;
                toolTipIp.Active = true;
            }
            updateBtnAddEnabled();
        }

        /// <summary>
        /// The same three cases for the port box: empty, valid, and invalid with pink and a
        /// tooltip.
        /// </summary>
        private void validatePort(string portNumber)
        {
            if (txtPort.Text == "")
            {
                isValidPortNumber = false;
                txtPort.BackColor = Color.White;
                toolTipPort.Active = false;
            }
            else if (NasDiscover.IsValidPortNumber(portNumber))
            {
                isValidPortNumber = true;
                txtPort.BackColor = Color.White;
                toolTipPort.Active = false;
            }
            else
            {
                txtPort.BackColor = Color.LightPink;
                isValidPortNumber = false;
                toolTipPort.Active = true;
            }
            updateBtnAddEnabled();
        }

        /// <summary>
        /// Only a valid IP together with a valid port enables Add; both validation methods end by
        /// calling this.
        /// </summary>
        private void updateBtnAddEnabled()
        {
            if (isValidIpAddress && isValidPortNumber)
            {
                btnAdd.Enabled = true;
            }
            else
            {
                btnAdd.Enabled = false;
            }
        } 
        #endregion

        /// <summary>
        /// Opens the pre/post action dialog modally. Reading SelectedRows[0] first means the
        /// handler throws and logs the exception when no row is selected.
        /// </summary>
        private void prePostActionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                DataGridViewRow selectedRow = dgvNasList.SelectedRows[0];
                FormAction action = new FormAction();
                action.ShowDialog(this);
            }
            catch (Exception ex)
            {
                _log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Acts on left clicks only. The first eight columns, the visible ones from NAS name to
        /// components, get automatic sorting when isDgvSortable is true and none otherwise. The
        /// four hidden columns keep NotSortable from the designer.
        /// </summary>
        private void dgvNasList_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            switch (e.Button)
            {
                case MouseButtons.Left:
                    {
                        if (isDgvSortable)
                        {
                            dgvNasList.Columns[0].SortMode = DataGridViewColumnSortMode.Automatic;
                            dgvNasList.Columns[1].SortMode = DataGridViewColumnSortMode.Automatic;
                            dgvNasList.Columns[2].SortMode = DataGridViewColumnSortMode.Automatic;
                            dgvNasList.Columns[3].SortMode = DataGridViewColumnSortMode.Automatic;
                            dgvNasList.Columns[4].SortMode = DataGridViewColumnSortMode.Automatic;
                            dgvNasList.Columns[5].SortMode = DataGridViewColumnSortMode.Automatic;
                            dgvNasList.Columns[6].SortMode = DataGridViewColumnSortMode.Automatic;
                            dgvNasList.Columns[7].SortMode = DataGridViewColumnSortMode.Automatic;
                        }
                        else
                        {
                            dgvNasList.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
                            dgvNasList.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;
                            dgvNasList.Columns[2].SortMode = DataGridViewColumnSortMode.NotSortable;
                            dgvNasList.Columns[3].SortMode = DataGridViewColumnSortMode.NotSortable;
                            dgvNasList.Columns[4].SortMode = DataGridViewColumnSortMode.NotSortable;
                            dgvNasList.Columns[5].SortMode = DataGridViewColumnSortMode.NotSortable;
                            dgvNasList.Columns[6].SortMode = DataGridViewColumnSortMode.NotSortable;
                            dgvNasList.Columns[7].SortMode = DataGridViewColumnSortMode.NotSortable;
                        }
                    }
                    break;
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Holds the non-control components created with it in InitializeComponent, namely the
        /// menu, the timer and the tooltips; Dispose releases them.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Context menu for a grid row, shown by dgvNasList_CellMouseClick.
        /// </summary>
        private ContextMenuStrip NASAddedMenu;
        private ToolStripMenuItem removeToolStripMenuItem;
        private ToolStripMenuItem editToolStripMenuItem;
        private ToolStripMenuItem openManagementToolStripMenuItem;
        private ToolStripMenuItem reRegisterSnapAgentToolStripMenuItem;
        private Label label1;
        private Button btnScan;
        private Button btnAdd;
        private PictureBox pictureBox_checkservice;
        /// <summary>
        /// Ticks every 2000 ms from construction, because InitializeComponent enables it.
        /// </summary>
        private System.Windows.Forms.Timer timer_checkService;
        private Label label_checkservice;
        private Button btnRefresh;
        private wmgCMS.WaterMarkTextBox txtIp;
        private CheckBox checkBox_SSL;
        private LinkLabel linkLabel_service;
        private LinkLabel linkLabel1;
        private DataGridView dgvNasList;
        private Button btnVMwareSettings;
        private ToolStripMenuItem unRegisterSnapAgentToolStripMenuItem;
        private ToolStripMenuItem unRegisterWindowsSnapAgentToolStripMenuItem;
        private ToolStripMenuItem unRegisterVMwareSnapAgentToolStripMenuItem;
        private ToolStripMenuItem reRegisterWindowsSnapAgentToolStripMenuItem;
        private ToolStripMenuItem reRegisterVMwareSnapAgentToolStripMenuItem;
        private Panel panel1;
        private ToolTip toolTipIp;
        private wmgCMS.WaterMarkTextBox txtPort;
        private ToolTip toolTipPort;
        private ToolStripMenuItem prePostActionToolStripMenuItem;
        private DataGridViewTextBoxColumn colNasName;
        private DataGridViewTextBoxColumn colModel;
        /// <summary>
        /// The Tag of colIp holds the address list as a List&lt;string&gt;, and its Value holds the
        /// same addresses joined one per line.
        /// </summary>
        private DataGridViewTextBoxColumn colIp;
        private DataGridViewTextBoxColumn colPort;
        private DataGridViewTextBoxColumn colSSL;
        private DataGridViewTextBoxColumn colFirmware;
        private DataGridViewTextBoxColumn colStatus;
        /// <summary>
        /// The Tag of colComponents holds the component names as a List&lt;string&gt;; the menu and
        /// edit handlers test it with Contains.
        /// </summary>
        private DataGridViewTextBoxColumn colComponents;
        private DataGridViewTextBoxColumn colUsername;
        /// <summary>
        /// Hidden column holding the NAS password from the database.
        /// </summary>
        private DataGridViewTextBoxColumn colPassword;
        /// <summary>
        /// Hidden serial number column. It is the key the handlers use to find a row's NasData and
        /// a NasData's row.
        /// </summary>
        private DataGridViewTextBoxColumn colSn;
        /// <summary>
        /// Hidden column holding NASUpdating or NASUpdated; right-click shows no menu while it
        /// reads NASUpdating.
        /// </summary>
        private DataGridViewTextBoxColumn colUpdating;

        /// <summary>
        /// Releases the container's components first, then lets the base form dispose its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires their events. The grid columns are added in the fixed
        /// order the row arrays rely on; the last four (username, password, serial number and
        /// updating) are hidden, and all columns start NotSortable. The form has a fixed size
        /// because its minimum and maximum sizes are equal, and the IP box takes at most 15
        /// characters, the length of 255.255.255.255. The status timer is enabled here, and Load is
        /// wired to SaManager_Load.
        /// </summary>
        public void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AgentManager));
            DataGridViewCellStyle alternatingRowsStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle columnHeadersStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle rowsStyle = new DataGridViewCellStyle();
            this.NASAddedMenu = new ContextMenuStrip(this.components);
            this.removeToolStripMenuItem = new ToolStripMenuItem();
            this.editToolStripMenuItem = new ToolStripMenuItem();
            this.openManagementToolStripMenuItem = new ToolStripMenuItem();
            this.unRegisterSnapAgentToolStripMenuItem = new ToolStripMenuItem();
            this.unRegisterWindowsSnapAgentToolStripMenuItem = new ToolStripMenuItem();
            this.unRegisterVMwareSnapAgentToolStripMenuItem = new ToolStripMenuItem();
            this.reRegisterSnapAgentToolStripMenuItem = new ToolStripMenuItem();
            this.reRegisterWindowsSnapAgentToolStripMenuItem = new ToolStripMenuItem();
            this.reRegisterVMwareSnapAgentToolStripMenuItem = new ToolStripMenuItem();
            this.prePostActionToolStripMenuItem = new ToolStripMenuItem();
            this.label1 = new Label();
            this.btnScan = new Button();
            this.btnAdd = new Button();
            this.timer_checkService = new System.Windows.Forms.Timer(this.components);
            this.label_checkservice = new Label();
            this.btnRefresh = new Button();
            this.checkBox_SSL = new CheckBox();
            this.linkLabel_service = new LinkLabel();
            this.linkLabel1 = new LinkLabel();
            this.dgvNasList = new DataGridView();
            this.colNasName = new DataGridViewTextBoxColumn();
            this.colModel = new DataGridViewTextBoxColumn();
            this.colIp = new DataGridViewTextBoxColumn();
            this.colPort = new DataGridViewTextBoxColumn();
            this.colSSL = new DataGridViewTextBoxColumn();
            this.colFirmware = new DataGridViewTextBoxColumn();
            this.colStatus = new DataGridViewTextBoxColumn();
            this.colComponents = new DataGridViewTextBoxColumn();
            this.colUsername = new DataGridViewTextBoxColumn();
            this.colPassword = new DataGridViewTextBoxColumn();
            this.colSn = new DataGridViewTextBoxColumn();
            this.colUpdating = new DataGridViewTextBoxColumn();
            this.pictureBox_checkservice = new PictureBox();
            this.btnVMwareSettings = new Button();
            this.panel1 = new Panel();
            this.txtPort = new wmgCMS.WaterMarkTextBox();
            this.txtIp = new wmgCMS.WaterMarkTextBox();
            this.toolTipIp = new ToolTip(this.components);
            this.toolTipPort = new ToolTip(this.components);
            this.NASAddedMenu.SuspendLayout();
            ((ISupportInitialize)(this.dgvNasList)).BeginInit();
            ((ISupportInitialize)(this.pictureBox_checkservice)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // NASAddedMenu
            // 
            this.NASAddedMenu.Items.AddRange(new ToolStripItem[] {
            this.removeToolStripMenuItem,
            this.editToolStripMenuItem,
            this.openManagementToolStripMenuItem,
            this.unRegisterSnapAgentToolStripMenuItem,
            this.reRegisterSnapAgentToolStripMenuItem,
            this.prePostActionToolStripMenuItem});
            this.NASAddedMenu.Name = "NASAddedMenu";
            this.NASAddedMenu.Size = new Size(204, 136);
            // 
            // removeToolStripMenuItem
            // 
            this.removeToolStripMenuItem.Name = "removeToolStripMenuItem";
            this.removeToolStripMenuItem.Size = new Size(203, 22);
            this.removeToolStripMenuItem.Text = "Remove";
            this.removeToolStripMenuItem.Click += new EventHandler(this.removeToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new Size(203, 22);
            this.editToolStripMenuItem.Text = "Edit";
            this.editToolStripMenuItem.Click += new EventHandler(this.editToolStripMenuItem_Click);
            // 
            // openManagementToolStripMenuItem
            // 
            this.openManagementToolStripMenuItem.Name = "openManagementToolStripMenuItem";
            this.openManagementToolStripMenuItem.Size = new Size(203, 22);
            this.openManagementToolStripMenuItem.Text = "Open Management";
            this.openManagementToolStripMenuItem.Click += new EventHandler(this.openManagementToolStripMenuItem_Click);
            // 
            // unRegisterSnapAgentToolStripMenuItem
            // 
            this.unRegisterSnapAgentToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.unRegisterWindowsSnapAgentToolStripMenuItem,
            this.unRegisterVMwareSnapAgentToolStripMenuItem});
            this.unRegisterSnapAgentToolStripMenuItem.Name = "unRegisterSnapAgentToolStripMenuItem";
            this.unRegisterSnapAgentToolStripMenuItem.Size = new Size(203, 22);
            this.unRegisterSnapAgentToolStripMenuItem.Text = "Un-register SnapAgent";
            // 
            // unRegisterWindowsSnapAgentToolStripMenuItem
            // 
            this.unRegisterWindowsSnapAgentToolStripMenuItem.Name = "unRegisterWindowsSnapAgentToolStripMenuItem";
            this.unRegisterWindowsSnapAgentToolStripMenuItem.Size = new Size(258, 22);
            this.unRegisterWindowsSnapAgentToolStripMenuItem.Text = "Un-register Windows SnapAgent";
            this.unRegisterWindowsSnapAgentToolStripMenuItem.Click += new EventHandler(this.unRegisterWindowsSnapAgentToolStripMenuItem_Click);
            // 
            // unRegisterVMwareSnapAgentToolStripMenuItem
            // 
            this.unRegisterVMwareSnapAgentToolStripMenuItem.Name = "unRegisterVMwareSnapAgentToolStripMenuItem";
            this.unRegisterVMwareSnapAgentToolStripMenuItem.Size = new Size(258, 22);
            this.unRegisterVMwareSnapAgentToolStripMenuItem.Text = "Un-register VMware SnapAgent";
            this.unRegisterVMwareSnapAgentToolStripMenuItem.Click += new EventHandler(this.unRegisterVMwareSnapAgentToolStripMenuItem_Click);
            // 
            // reRegisterSnapAgentToolStripMenuItem
            // 
            this.reRegisterSnapAgentToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.reRegisterWindowsSnapAgentToolStripMenuItem,
            this.reRegisterVMwareSnapAgentToolStripMenuItem});
            this.reRegisterSnapAgentToolStripMenuItem.Name = "reRegisterSnapAgentToolStripMenuItem";
            this.reRegisterSnapAgentToolStripMenuItem.Size = new Size(203, 22);
            this.reRegisterSnapAgentToolStripMenuItem.Text = "Re-register SnapAgent";
            this.reRegisterSnapAgentToolStripMenuItem.Click += new EventHandler(this.reRegisterSnapAgentToolStripMenuItem_Click);
            // 
            // reRegisterWindowsSnapAgentToolStripMenuItem
            // 
            this.reRegisterWindowsSnapAgentToolStripMenuItem.Name = "reRegisterWindowsSnapAgentToolStripMenuItem";
            this.reRegisterWindowsSnapAgentToolStripMenuItem.Size = new Size(257, 22);
            this.reRegisterWindowsSnapAgentToolStripMenuItem.Text = "Re-register Windows SnapAgent";
            this.reRegisterWindowsSnapAgentToolStripMenuItem.Click += new EventHandler(this.reRegisterWindowsSnapAgentToolStripMenuItem_Click);
            // 
            // reRegisterVMwareSnapAgentToolStripMenuItem
            // 
            this.reRegisterVMwareSnapAgentToolStripMenuItem.Name = "reRegisterVMwareSnapAgentToolStripMenuItem";
            this.reRegisterVMwareSnapAgentToolStripMenuItem.Size = new Size(257, 22);
            this.reRegisterVMwareSnapAgentToolStripMenuItem.Text = "Re-register VMware SnapAgent";
            this.reRegisterVMwareSnapAgentToolStripMenuItem.Click += new EventHandler(this.reRegisterVMwareSnapAgentToolStripMenuItem_Click);
            // 
            // prePostActionToolStripMenuItem
            // 
            this.prePostActionToolStripMenuItem.Name = "prePostActionToolStripMenuItem";
            this.prePostActionToolStripMenuItem.Size = new Size(203, 22);
            this.prePostActionToolStripMenuItem.Text = "Pre/Post Action";
            this.prePostActionToolStripMenuItem.Click += new EventHandler(this.prePostActionToolStripMenuItem_Click);
            // 
            // label1
            // 
            this.label1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left));
            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(9, 131);
            this.label1.Name = "label1";
            this.label1.Size = new Size(90, 15);
            this.label1.TabIndex = 8;
            this.label1.Text = "Managed NAS:";
            // 
            // btnScan
            // 
            this.btnScan.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
            this.btnScan.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnScan.Location = new Point(556, 118);
            this.btnScan.Name = "btnScan";
            this.btnScan.Size = new Size(110, 22);
            this.btnScan.TabIndex = 5;
            this.btnScan.Text = "Scan NAS";
            this.btnScan.UseVisualStyleBackColor = true;
            this.btnScan.Click += new EventHandler(this.btnScan_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.AutoSize = true;
            this.btnAdd.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
            this.btnAdd.Location = new Point(331, 8);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(54, 22);
            this.btnAdd.TabIndex = 4;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // timer_checkService
            // 
            this.timer_checkService.Enabled = true;
            this.timer_checkService.Interval = 2000;
            this.timer_checkService.Tick += new EventHandler(this.timer_checkService_Tick);
            // 
            // label_checkservice
            // 
            this.label_checkservice.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left));
            this.label_checkservice.AutoSize = true;
            this.label_checkservice.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label_checkservice.Location = new Point(30, 64);
            this.label_checkservice.Name = "label_checkservice";
            this.label_checkservice.Size = new Size(174, 15);
            this.label_checkservice.TabIndex = 2;
            this.label_checkservice.Text = "ZENRATEC QRemoteAPI is running!";
            // 
            // btnRefresh
            // 
            this.btnRefresh.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
            this.btnRefresh.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnRefresh.Location = new Point(672, 118);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new Size(110, 22);
            this.btnRefresh.TabIndex = 6;
            this.btnRefresh.Text = "Refresh";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);
            // 
            // checkBox_SSL
            // 
            this.checkBox_SSL.AutoSize = true;
            this.checkBox_SSL.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
            this.checkBox_SSL.Location = new Point(252, 10);
            this.checkBox_SSL.Name = "checkBox_SSL";
            this.checkBox_SSL.Padding = new Padding(0, 3, 0, 0);
            this.checkBox_SSL.Size = new Size(73, 19);
            this.checkBox_SSL.TabIndex = 3;
            this.checkBox_SSL.Text = "Using SSL";
            this.checkBox_SSL.TextImageRelation = TextImageRelation.ImageAboveText;
            this.checkBox_SSL.UseVisualStyleBackColor = true;
            this.checkBox_SSL.CheckedChanged += new EventHandler(this.checkBox_SSL_CheckedChanged);
            // 
            // linkLabel_service
            // 
            this.linkLabel_service.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left));
            this.linkLabel_service.AutoSize = true;
            this.linkLabel_service.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.linkLabel_service.LinkArea = new LinkArea(19, 27);
            this.linkLabel_service.Location = new Point(224, 65);
            this.linkLabel_service.Name = "linkLabel_service";
            this.linkLabel_service.Size = new Size(292, 19);
            this.linkLabel_service.TabIndex = 3;
            this.linkLabel_service.TabStop = true;
            this.linkLabel_service.Text = "(Can be managed in Services management console)";
            this.linkLabel_service.UseCompatibleTextRendering = true;
            this.linkLabel_service.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel_service_LinkClicked);
            // 
            // linkLabel1
            // 
            this.linkLabel1.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.linkLabel1.LinkArea = new LinkArea(379, 13);
            this.linkLabel1.Location = new Point(12, 8);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new Size(767, 53);
            this.linkLabel1.TabIndex = 1;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = resources.GetString("linkLabel1.Text");
            this.linkLabel1.UseCompatibleTextRendering = true;
            this.linkLabel1.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            // 
            // dgvNasList
            // 
            this.dgvNasList.AllowUserToAddRows = false;
            this.dgvNasList.AllowUserToDeleteRows = false;
            alternatingRowsStyle.SelectionBackColor = SystemColors.MenuHighlight;
            alternatingRowsStyle.WrapMode = DataGridViewTriState.True;
            this.dgvNasList.AlternatingRowsDefaultCellStyle = alternatingRowsStyle;
            this.dgvNasList.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvNasList.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this.dgvNasList.BackgroundColor = Color.White;
            columnHeadersStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            columnHeadersStyle.BackColor = SystemColors.Control;
            columnHeadersStyle.Font = new Font("新細明體", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
            columnHeadersStyle.ForeColor = SystemColors.WindowText;
            columnHeadersStyle.SelectionBackColor = SystemColors.Highlight;
            columnHeadersStyle.SelectionForeColor = SystemColors.HighlightText;
            columnHeadersStyle.WrapMode = DataGridViewTriState.True;
            this.dgvNasList.ColumnHeadersDefaultCellStyle = columnHeadersStyle;
            this.dgvNasList.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvNasList.Columns.AddRange(new DataGridViewColumn[] {
            this.colNasName,
            this.colModel,
            this.colIp,
            this.colPort,
            this.colSSL,
            this.colFirmware,
            this.colStatus,
            this.colComponents,
            this.colUsername,
            this.colPassword,
            this.colSn,
            this.colUpdating});
            defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = SystemColors.Window;
            defaultCellStyle.Font = new Font("新細明體", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
            defaultCellStyle.ForeColor = SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = SystemColors.Window;
            defaultCellStyle.SelectionForeColor = SystemColors.ControlText;
            defaultCellStyle.WrapMode = DataGridViewTriState.True;
            this.dgvNasList.DefaultCellStyle = defaultCellStyle;
            this.dgvNasList.GridColor = SystemColors.ControlLight;
            this.dgvNasList.Location = new Point(12, 148);
            this.dgvNasList.MultiSelect = false;
            this.dgvNasList.Name = "dgvNasList";
            this.dgvNasList.ReadOnly = true;
            this.dgvNasList.RowHeadersVisible = false;
            rowsStyle.SelectionBackColor = SystemColors.MenuHighlight;
            rowsStyle.SelectionForeColor = Color.White;
            this.dgvNasList.RowsDefaultCellStyle = rowsStyle;
            this.dgvNasList.RowTemplate.Height = 24;
            this.dgvNasList.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgvNasList.Size = new Size(771, 241);
            this.dgvNasList.TabIndex = 8;
            this.dgvNasList.CellMouseClick += new DataGridViewCellMouseEventHandler(this.dgvNasList_CellMouseClick);
            this.dgvNasList.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this.dgvNasList_ColumnHeaderMouseClick);
            this.dgvNasList.MouseMove += new MouseEventHandler(this.dgvNasList_MouseMove);
            // 
            // colNasName
            // 
            this.colNasName.FillWeight = 85F;
            this.colNasName.HeaderText = "NAS Name";
            this.colNasName.Name = "colNasName";
            this.colNasName.ReadOnly = true;
            this.colNasName.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colModel
            // 
            this.colModel.FillWeight = 76F;
            this.colModel.HeaderText = "Model";
            this.colModel.Name = "colModel";
            this.colModel.ReadOnly = true;
            this.colModel.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colIp
            // 
            this.colIp.FillWeight = 95F;
            this.colIp.HeaderText = "IP";
            this.colIp.Name = "colIp";
            this.colIp.ReadOnly = true;
            this.colIp.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colPort
            // 
            this.colPort.FillWeight = 76F;
            this.colPort.HeaderText = "TCP Port";
            this.colPort.Name = "colPort";
            this.colPort.ReadOnly = true;
            this.colPort.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colSSL
            // 
            this.colSSL.FillWeight = 56F;
            this.colSSL.HeaderText = "SSL";
            this.colSSL.Name = "colSSL";
            this.colSSL.ReadOnly = true;
            this.colSSL.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colFirmware
            // 
            this.colFirmware.FillWeight = 81F;
            this.colFirmware.HeaderText = "Firmware";
            this.colFirmware.Name = "colFirmware";
            this.colFirmware.ReadOnly = true;
            this.colFirmware.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colStatus
            // 
            this.colStatus.FillWeight = 114F;
            this.colStatus.HeaderText = "Status";
            this.colStatus.Name = "colStatus";
            this.colStatus.ReadOnly = true;
            this.colStatus.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colComponents
            // 
            this.colComponents.FillWeight = 184F;
            this.colComponents.HeaderText = "Components";
            this.colComponents.Name = "colComponents";
            this.colComponents.ReadOnly = true;
            this.colComponents.SortMode = DataGridViewColumnSortMode.NotSortable;
            // 
            // colUsername
            // 
            this.colUsername.HeaderText = "Username";
            this.colUsername.Name = "colUsername";
            this.colUsername.ReadOnly = true;
            this.colUsername.Visible = false;
            // 
            // colPassword
            // 
            this.colPassword.HeaderText = "Password";
            this.colPassword.Name = "colPassword";
            this.colPassword.ReadOnly = true;
            this.colPassword.Visible = false;
            // 
            // colSn
            // 
            this.colSn.HeaderText = "SerialNumber";
            this.colSn.Name = "colSn";
            this.colSn.ReadOnly = true;
            this.colSn.Visible = false;
            // 
            // colUpdating
            // 
            this.colUpdating.HeaderText = "Updating";
            this.colUpdating.Name = "colUpdating";
            this.colUpdating.ReadOnly = true;
            this.colUpdating.Visible = false;
            // 
            // pictureBox_checkservice
            // 
            this.pictureBox_checkservice.Image = Resources.green_light;
            this.pictureBox_checkservice.InitialImage = Resources.red_light;
            this.pictureBox_checkservice.Location = new Point(12, 66);
            this.pictureBox_checkservice.Name = "pictureBox_checkservice";
            this.pictureBox_checkservice.Size = new Size(12, 11);
            this.pictureBox_checkservice.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox_checkservice.TabIndex = 7;
            this.pictureBox_checkservice.TabStop = false;
            // 
            // btnVMwareSettings
            // 
            this.btnVMwareSettings.Anchor = ((AnchorStyles)(AnchorStyles.Top | AnchorStyles.Right));
            this.btnVMwareSettings.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.btnVMwareSettings.Location = new Point(672, 84);
            this.btnVMwareSettings.Name = "btnVMwareSettings";
            this.btnVMwareSettings.Size = new Size(110, 22);
            this.btnVMwareSettings.TabIndex = 4;
            this.btnVMwareSettings.Text = "Settings";
            this.btnVMwareSettings.UseVisualStyleBackColor = true;
            this.btnVMwareSettings.Click += new EventHandler(this.btnVMwareSettings_Click);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnAdd);
            this.panel1.Controls.Add(this.checkBox_SSL);
            this.panel1.Controls.Add(this.txtPort);
            this.panel1.Controls.Add(this.txtIp);
            this.panel1.Location = new Point(12, 86);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(409, 41);
            this.panel1.TabIndex = 7;
            // 
            // txtPort
            // 
            this.txtPort.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left));
            this.txtPort.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
            this.txtPort.Location = new Point(162, 9);
            this.txtPort.MaxLength = 8;
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new Size(84, 22);
            this.txtPort.TabIndex = 2;
            this.txtPort.WaterMarkColor = Color.Gray;
            this.txtPort.WaterMarkText = "TCP port";
            this.txtPort.TextChanged += new EventHandler(this.txtPort_TextChanged);
            this.txtPort.KeyPress += new KeyPressEventHandler(this.txtPort_KeyPress);
            // 
            // txtIp
            // 
            this.txtIp.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left));
            this.txtIp.Font = new Font("Calibri", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(136)));
            this.txtIp.Location = new Point(9, 9);
            this.txtIp.MaxLength = 15;
            this.txtIp.Name = "txtIp";
            this.txtIp.Size = new Size(147, 22);
            this.txtIp.TabIndex = 1;
            this.txtIp.WaterMarkColor = Color.Gray;
            this.txtIp.WaterMarkText = "Please enter IP address";
            this.txtIp.TextChanged += new EventHandler(this.txtIp_TextChanged);
            // 
            // AgentManager
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ClientSize = new Size(794, 398);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.dgvNasList);
            this.Controls.Add(this.btnVMwareSettings);
            this.Controls.Add(this.linkLabel1);
            this.Controls.Add(this.linkLabel_service);
            this.Controls.Add(this.pictureBox_checkservice);
            this.Controls.Add(this.label_checkservice);
            this.Controls.Add(this.btnRefresh);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnScan);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new Size(810, 437);
            this.MinimumSize = new Size(810, 437);
            this.Name = "AgentManager";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "ZENRATEC Snapshot Agent Manager";
            this.Load += new EventHandler(this.SaManager_Load);
            this.NASAddedMenu.ResumeLayout(false);
            ((ISupportInitialize)(this.dgvNasList)).EndInit();
            ((ISupportInitialize)(this.pictureBox_checkservice)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

    }
}

/*
 * A Windows Forms dialog that collects a NAS address, port, SSL choice and admin credentials, plus
 * which components (VSS hardware provider, Snapshot Agent for Windows or VMware) will use that
 * NAS. The constructor shapes the dialog from the Mode and from what AgentManager reports as
 * installed, and the text and check box handlers keep two validity flags that, with the component
 * choice and non-empty credentials, decide whether OK is enabled. OK copies the form into a
 * NasData on the UI thread, then runs ConnectNas, an optional EnableIscsiService, and
 * AddOrModifyNas on background workers, each behind a modal waiting form from RunWithWaiting. Only
 * after all of that succeeds does it update AgentManager's lists and close. Errors that
 * NasDiscover leaves behind are shown once when the dialog closes.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
using System.Runtime.InteropServices;
using ZENRATEC.Agent;
using ZENRATEC.Agent.Database;
using ZENRATEC.SnapAgent;
using ZENRATEC.RemoteAPI.Nas;
using ZENRATEC.RemoteAPI.XmlRpcClient;
using wmgCMS;


namespace ZENRATEC.AgentManager.GUI.NasCredential
{
    public partial class FormCredentials : Form
    {
        /// <summary>
        /// Receives exceptions from the constructor, from OK and from failed background work; the
        /// user sees no message for the first two.
        /// </summary>
        private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(typeof(FormCredentials));
        private AgentManager _agentManager;
        /// <summary>
        /// ConnectNas reads this as the number of GetRapiClient attempts, so btnOk_Click sets it to
        /// 3 before starting the worker; at its default of 0 no attempt would be made.
        /// </summary>
        private int _retryTimes;
        /// <summary>
        /// Set only in RECEIVE mode, where it makes Cancel notify the window held in _vssHwnd.
        /// </summary>
        private bool _ifOpenFromVss;
        /// <summary>
        /// Only txtPort_KeyPress sets this, and nothing clears it, so the Port setter and the
        /// RECEIVE branch leave SSL free to rewrite the port.
        /// </summary>
        private bool _flagChangedPort = false;
        private BackgroundWorker _bgWorker;              // 初次連線的 Background Worker
        /// <summary>
        /// AddOrModifyNas reports progress through this field rather than through a worker
        /// argument, so btnOk_Click assigns it before running that work.
        /// </summary>
        private BackgroundWorker _bgWorkerAddorModifyNas; // 更新或新增Nas

        /// <summary>
        /// Chooses which address control is shown, and in btnOk_Click whether the duplicate-NAS
        /// question is asked (it is skipped for MODIFY and MODIFY_ERROR).
        /// </summary>
        Mode _mode = Mode.ADD;
        /// <summary>
        /// Written into the port box by cbSSL_CheckedChanged and by the RECEIVE branch of the
        /// constructor.
        /// </summary>
        private static readonly string DEFAULT_HTTP_PORT = "8080";
        private static readonly string DEFAULT_HTTPS_PORT = "443";

        /// <summary>
        /// Used only by btnCancel_Click; SendMessage waits until the target window has handled the
        /// message.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern long SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Windows returns the same message number to every process that registers the same string,
        /// which lets a separate window recognize the cancel notice.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "RegisterWindowMessage", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern uint RegisterWindowMessage(string lpString);

        /// <summary>
        /// True when at least one of the three component boxes is checked; checkSettingsComplete
        /// requires it, so OK stays disabled while no component is chosen.
        /// </summary>
        public bool componentSettingsAvailable
        {
            get
            {
                if (cbVssHwProvider.Checked || cbSnapAgentWindows.Checked || cbSnapAgentVMware.Checked)
                {
                    return true;
                }
                return false;
            }
        }


        /// <summary>
        /// Kept by validateIP and validatePort and read by checkSettingsComplete; both start false,
        /// so OK stays disabled until each box has passed validation.
        /// </summary>
        private bool isValidIpAddress = false;
        private bool isValidPortNumber = false;

        /// <summary>
        /// Reads txtIp even in the modes where it is hidden, because cmbIp_TextChanged copies the
        /// chosen list entry into it.
        /// </summary>
        public string IP
        {
            get
            {
                return txtIp.Text;
            }
            set
            {
                txtIp.Text = value;
            }
        }
        /// <summary>
        /// The getter copies the list items in order. The setter appends without clearing and then
        /// selects the first item, so the array must hold at least one address; that selection
        /// copies the address into txtIp and validates it.
        /// </summary>
        public string[] IPs
        {
            get
            {
                String[] ips = new String[cmbIp.Items.Count];
                int index = 0;
                foreach (String ip in cmbIp.Items)
                    ips[index++] = ip;
                return ips;
            }
            set
            {
                foreach (String ip in value)
                    cmbIp.Items.Add(ip);
                cmbIp.SelectedIndex = 0;
            }

        }

        /// <summary>
        /// Same as the IPs setter, using each port's IPv4 value; an empty list leaves nothing to
        /// select at index 0.
        /// </summary>
        public void SetIPs(List<NasPort> nasPorts)
        {
            foreach (NasPort item in nasPorts)
                cmbIp.Items.Add(item.IPv4);

            cmbIp.SelectedIndex = 0;
        }

        public int Port
        {
            get
            {
                // This throws on empty or non-digit text. The field holds at most 8 digits, so
                // 99999999 still fits in an int. It is only safe once validatePort has passed.
                return Int32.Parse(txtPort.Text);
            }
            // Writing the text raises TextChanged, so validatePort runs and the OK state is
            // re-evaluated.
            set
            {
                txtPort.Text = System.Convert.ToString(value);
            }
        }

        /// <summary>
        /// Changing the check state runs cbSSL_CheckedChanged, which rewrites the port to 443 or
        /// 8080 unless a port was typed. A caller that fills the form should set this before Port,
        /// or the chosen port is replaced by the default.
        /// </summary>
        public bool HTTPsEnable
        {
            get
            {
                return cbSSL.Checked;
            }
            set
            {
                cbSSL.Checked = value;
            }
        }

        /// <summary>
        /// The designer presets the text to "admin"; setting it re-runs checkSettingsComplete, and
        /// an empty name keeps OK disabled.
        /// </summary>
        public string Username
        {
            get
            {
                return txtUsername.Text;
            }
            set
            {
                txtUsername.Text = value;
            }
        }

        /// <summary>
        /// The password is held and returned as plain text; changing it re-runs
        /// checkSettingsComplete.
        /// </summary>
        public string Password
        {
            get
            {
                return txtPassword.Text;
            }
            set
            {
                txtPassword.Text = value;
            }
        }

        /// <summary>
        /// If the Windows agent box is checked, that handler keeps this box checked and disabled,
        /// so setting false here does not last.
        /// </summary>
        public bool CompVss
        {
            get
            {
                return cbVssHwProvider.Checked;
            }
            set
            {
                cbVssHwProvider.Checked = value;
            }
        }

        /// <summary>
        /// When this changes, its handler forces the VSS box to the same state, so set this before
        /// CompVss or the VSS choice is overwritten.
        /// </summary>
        public bool CompSaWindows
        {
            get
            {
                return cbSnapAgentWindows.Checked;
            }
            set
            {
                cbSnapAgentWindows.Checked = value;
            }
        }

        /// <summary>
        /// Independent of the other two boxes; any change re-runs checkSettingsComplete.
        /// </summary>
        public bool CompSaVMware
        {
            get
            {
                return cbSnapAgentVMware.Checked;
            }
            set
            {
                cbSnapAgentVMware.Checked = value;
            }
        }

        /// <summary>
        /// The window that receives the cancel message in RECEIVE mode; while it stays IntPtr.Zero
        /// the message has no target window.
        /// </summary>
        public IntPtr Handle4SendMsg
        {
            get
            {
                return _vssHwnd;
            }
            set
            {
                _vssHwnd = value;
            }
        }

        private IntPtr _vssHwnd = IntPtr.Zero;

        /// <summary>
        /// Any exception while configuring is only logged, so the form can be returned partly set
        /// up.
        /// </summary>
        public FormCredentials(AgentManager agentManager, Mode mode)
        {
            try
            {
                InitializeComponent();
                // Each tooltip is attached now but left inactive; validateIP and validatePort turn
                // it on only while the box holds invalid text.
                this.toolTipIp.SetToolTip(this.txtIp, StringTable.errorIPFormat);
                this.toolTipIp.Active = false;
                this.toolTipPort.SetToolTip(this.txtPort, StringTable.portRange);
                this.toolTipPort.Active = false;

                this._agentManager = agentManager;
                this._mode = mode;

                // 對於Client，自動檢查是否已安裝Snap Agent以及VSS HW Provider.
                // If not, then do not allow the user to install corresonding component.
                if (!this._agentManager.isSnapAgentInstalled)
                {
                    cbSnapAgentWindows.Enabled = false;
                    cbSnapAgentVMware.Enabled = false;
                    cbSnapAgentVMware.Text = "Snapshot Agent for VMware(Snapshot Agent is not installed.)";
                    cbSnapAgentWindows.Text = "Snapshot Agent for Windows(Snapshot Agent is not installed.)";
                }
                else
                {
                    // The VMware agent additionally needs VMware settings already saved in the
                    // agent database.
                    if (ZENRATEC.Agent.Database.AgentDatabase.GetInstance().isVMwareSettingsAvailable)
                    {
                        cbSnapAgentVMware.Text = "Snapshot Agent for VMware";
                        cbSnapAgentVMware.Enabled = true;
                    }
                    else
                    {
                        cbSnapAgentVMware.Text = "Snapshot Agent for VMware(Please complete VMware Setting first.)";
                        cbSnapAgentVMware.Enabled = false;
                    }
                }
                // Without the VSS provider, the Windows agent box is disabled too, even when the
                // Snapshot Agent is installed, since choosing that agent also forces VSS on.
                if (!this._agentManager.isVssHwProviderInstalled)
                {
                    cbVssHwProvider.Enabled = false;
                    cbSnapAgentWindows.Enabled = false;
                }

                // MODIFY and SCAN_ADD pick an address from cmbIp, filled through IPs or SetIPs;
                // ADD, MODIFY_ERROR and RECEIVE show the free text box.
                switch (mode)
                {
                    case Mode.ADD:
                        this.cmbIp.Hide();
                        this.txtIp.Show();
                        this.txtIp.ReadOnly = false;
                        this.txtIp.BackColor = SystemColors.Window;
                        this.txtIp.Select();
                        break;

                    case Mode.MODIFY:
                        this.txtIp.Hide();
                        this.cmbIp.Show();
                        break;

                    case Mode.MODIFY_ERROR:
                        this.txtIp.Show();
                        this.cmbIp.Hide();
                        break;

                    case Mode.SCAN_ADD:
                        this.txtIp.Hide();
                        this.cmbIp.Show();
                        break;

                    case Mode.RECEIVE:

                        // In RECEIVE mode the address box is read-only, so the address comes in
                        // through the IP property and the dialog opens set for HTTPS on 443.
                        this._ifOpenFromVss = true;
                        this.cmbIp.Hide();
                        this.txtIp.Show();
                        this.cbSSL.Checked = true;
                        this.txtPort.Text = DEFAULT_HTTPS_PORT;
                        this.txtIp.ReadOnly = true;
                        this.txtIp.BackColor = SystemColors.Window;
                        this.txtIp.Select();
                        break;
                }

            }
            catch
                (Exception e)
            {
                _log.Error(e.ToString());
            }
        }

        /// <summary>
        /// The registered MESSAGEVSSCANCEL message, with both parameters zero, is sent only in
        /// RECEIVE mode and only after Close has been called.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
            if (this._ifOpenFromVss)
            {
                uint registeredMessageVssCancel = RegisterWindowMessage("MESSAGEVSSCANCEL");
                SendMessage(_vssHwnd, registeredMessageVssCancel, IntPtr.Zero, IntPtr.Zero);
            }

        }

        // 檢查Port欄位是否輸入正確
        private void txtPort_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and backspace get through. Any accepted key marks the port as
            // user-edited, and from then on toggling SSL no longer overwrites it. validatePort
            // still checks whatever text arrives.
            e.Handled = !(Char.IsDigit(e.KeyChar) || e.KeyChar == (char)Keys.Back);
            if (e.Handled)
                return;
            // Reached only for an accepted key.
            this._flagChangedPort = true;
        }

        // Check if nas exist before settings
        private string CheckIfNasExist(NasData registeredNas, ref Mode mode)
        {
            string checkNasExist;
            // Compares every controller of every saved NAS with every controller of the new one;
            // the first shared ControllerID asks the user. Yes gives MODIFY and "Change", No gives
            // MODIFY_ERROR and "Cancel".
            foreach (NasData tempNasData in AgentDatabase.GetInstance().NasDataList)
                foreach (NasController tempNasctrl in tempNasData.CtrlList)
                    foreach (NasController registeredNasctrl in registeredNas.CtrlList)
                        if (tempNasctrl.ControllerID == registeredNasctrl.ControllerID)
                        {
                            DialogResult dlg = MessageBox.Show(StringTable.NASExist, StringTable.qSMISMessage, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                            if (dlg == DialogResult.Yes)
                            {
                                mode = Mode.MODIFY;
                                checkNasExist = "Change";       // 更改nas
                            }
                            else
                            {
                                mode = Mode.MODIFY_ERROR;
                                checkNasExist = "Cancel";
                            }

                            return checkNasExist;
                        }

            // No shared controller means a new NAS; the caller uses this mode only to pick the
            // waiting text, while AddOrModifyNas separately decides add or modify by serial
            // number.
            mode = Mode.ADD;
            checkNasExist = "OK";                          // 新增nas
            return checkNasExist;
        }


        /// <summary>
        /// Each of the three NasDiscover error strings that is non-empty is shown, firmware first,
        /// then authentication, then exception, and cleared so it appears only once.
        /// </summary>
        private void FormCredentials_FormClosed(object sender, EventArgs e)
        {
            if (NasDiscover.GetInstance().ERROR_firmware != "")
            {
                MessageBox.Show(NasDiscover.GetInstance().ERROR_firmware, StringTable.qSMISMessage, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                NasDiscover.GetInstance().ERROR_firmware = "";
            }

            if (NasDiscover.GetInstance().ERROR_auth != "")
            {
                MessageBox.Show(NasDiscover.GetInstance().ERROR_auth, StringTable.qSMISMessage, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                NasDiscover.GetInstance().ERROR_auth = "";
            }

            if (NasDiscover.GetInstance().ERROR_ex != "")
            {
                MessageBox.Show(NasDiscover.GetInstance().ERROR_ex, StringTable.qSMISMessage, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                NasDiscover.GetInstance().ERROR_ex = "";
            }
       }

        /// <summary>
        /// Being a struct, it is copied on each assignment; CallIscsi takes it by ref so its
        /// ErrorMessage reaches the caller, and RunWithWaiting fills a captured local rather than a
        /// copy.
        /// </summary>
        struct ResultObject
        {
            /// <summary>
            /// ResultStatus records the last stage reached; btnOk_Click only tests it against
            /// RESULT_STATE_ADD_NAS.
            /// </summary>
            public const int RESULT_STATE_DEFAULT = 0x00;
            public const int RESULT_STATE_INIT = 0x01;
            public const int RESULT_STATE_CHECK_SID = 0x02;
            public const int RESULT_STATE_GET_ISCSI_STATUS = 0x03;
            public const int RESULT_STATE_ADD_NAS = 0x04;
            public const int RESULT_STATE_MDY_NAS = 0x05;
            public const int RESULT_STATE_CHECK_SNAPSHOT = 0x06;
            public const int RESULT_STATE_CHECK_SMB_MODEL = 0x07;
            public const int RESULT_STATE_CHECK_ACCOUNT_ISADMIN = 0x08;

            public int ResultStatus { set; get; }
            /// <summary>
            /// Null means every step succeeded; btnOk_Click stops at the first non-null value and
            /// shows it.
            /// </summary>
            public String ErrorMessage { set; get; }
            public NasData ResultNasConfig { set; get; }
            /// <summary>
            /// Holds "OK" from the system-information step, then "enabled" or "disabled" once the
            /// iSCSI status is read for VSS.
            /// </summary>
            public String CheckResult { set; get; }
            public String CheckNetworkType { set; get; }
            public Boolean IfFirmwareSupport { set; get; }
            public Boolean IfNASSupport { set; get; }
            public String CheckNasExist { set; get; }
            public int ResultSnapAgentWindows { get; set; }   //result of register snapAgent windows
            public int ResultSnapAgentVMware { get; set; }    //result of register snapAgent vmware
        };


        /// <summary>
        /// Wired to Load by the designer; all setup is done in the constructor.
        /// </summary>
        private void FormCredentials_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Connects to the NAS and checks it on _bgWorker, asks to enable a disabled iSCSI service
        /// when VSS is chosen, asks whether a NAS already added is to be changed, then adds or
        /// modifies it on _bgWorkerAddorModifyNas. A failure keeps the dialog open with its message.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            try
            {
                // Must be set before ConnectNas runs on the worker, which reads it.
                _retryTimes = 3;
                NasData nas = new NasData();
                System.Net.IPAddress address;
                bool isIPv6 = System.Net.IPAddress.TryParse(IP, out address) && address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetworkV6;
                if (isIPv6)
                    nas.MasterNasPort.IPv6 = IP;
                else
                    nas.MasterNasPort.IPv4 = IP;
                nas.MasterNasPort.RegisterNasIP = IP;
                nas.MasterNasPort.Port = Port;
                nas.MasterNasPort.ConnectionType = HTTPsEnable ? NasPortConnectionType.SSL : NasPortConnectionType.HTTP;
                nas.Username = Username;
                nas.Password = Password;
                nas.ForVss = CompVss;
                nas.ForSnapAgentWindows = CompSaWindows;
                nas.ForSnapAgentVMware = CompSaVMware;

                _bgWorker = new BackgroundWorker();
                // All control values were copied into nas above, so the worker-thread code in
                // ConnectNas never has to read controls.
                ResultObject result = RunWithWaiting(_bgWorker, "Connecting to NAS...", delegate { return ConnectNas(nas, isIPv6); });
                // "disabled" only comes from the VSS path. Declining leaves the dialog open with
                // nothing saved, and accepting replaces the connect result with the enable result,
                // of which only ErrorMessage is used afterwards.
                if (result.ErrorMessage == null && result.CheckResult == "disabled")
                {
                    if (MessageBox.Show(this, StringTable.bISCSIService, StringTable.qSMISMessage, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        return;
                    result = RunWithWaiting(new BackgroundWorker(), "Enabling iSCSI service...", delegate { return EnableIscsiService(nas); });
                }
                if (result.ErrorMessage != null)
                {
                    MessageBox.Show(this, result.ErrorMessage, StringTable.qSMISMessage, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                // For MODIFY and MODIFY_ERROR the duplicate question is skipped and the waiting
                // text says "Modifying".
                Mode mode = Mode.MODIFY;
                if (_mode != Mode.MODIFY && _mode != Mode.MODIFY_ERROR)
                {
                    result.CheckNasExist = CheckIfNasExist(nas, ref mode);
                    if (result.CheckNasExist == "Cancel")
                        return;
                }

                // A fresh worker is needed because a BackgroundWorker cannot be started again
                // while busy, and the field must point at it before AddOrModifyNas reports
                // progress.
                _bgWorkerAddorModifyNas = new BackgroundWorker();
                result = RunWithWaiting(_bgWorkerAddorModifyNas, mode == Mode.ADD ? "Adding NAS..." : "Modifying NAS...", delegate { return AddOrModifyNas(nas); });
                if (result.ErrorMessage != null)
                {
                    MessageBox.Show(this, result.ErrorMessage, StringTable.qSMISMessage, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // RESULT_STATE_ADD_NAS is set only when no saved NAS has this serial number, which
                // picks the add or the modify list update.
                if (result.ResultStatus == ResultObject.RESULT_STATE_ADD_NAS)
                    _agentManager.UpdateAddListViewAddedNAS(nas);
                else
                    _agentManager.UpdateModifyListViewAddedNAS(nas);
                _agentManager.ClearTextinfo();
                // Setting DialogResult before Close lets a ShowDialog caller see OK.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // A failure here, such as Port failing to parse, is logged only and the dialog
                // stays open without a message.
                _log.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Runs work on the worker while FormWaiting shows message. The worker starts once the
        /// waiting form is shown, and its completion closes it. Progress reports that carry a
        /// UserStateObject change the waiting text.
        /// </summary>
        private ResultObject RunWithWaiting(BackgroundWorker worker, string message, Func<ResultObject> work)
        {
            ResultObject result = new ResultObject();
            // The waiting form exists before the worker starts, so the completion handler always
            // has a form to close.
            FormWaiting waiting = new FormWaiting(message);
            worker.WorkerReportsProgress = true;
            // work runs on a thread-pool thread; its returned struct is boxed into args.Result and
            // unboxed on completion.
            worker.DoWork += delegate(object s, DoWorkEventArgs args) { args.Result = work(); };
            worker.ProgressChanged += delegate(object s, ProgressChangedEventArgs args)
            {
                // Only AddOrModifyNas reports progress, always with a UserStateObject, and
                // STATE_REG_SA switches the waiting text.
                UserStateObject state = (UserStateObject)args.UserState;
                if (state.userStates == UserStateObject.STATE_REG_SA)
                    waiting.ChangeContent("Registering Snapshot Agent...");
            };
            // This runs on the UI thread because the worker was started from it. An exception
            // thrown by work arrives as args.Error, and only its Message reaches the user.
            worker.RunWorkerCompleted += delegate(object s, RunWorkerCompletedEventArgs args)
            {
                if (args.Error != null)
                {
                    _log.Error(args.Error.ToString());
                    result.ErrorMessage = args.Error.Message;
                }
                else
                    result = (ResultObject)args.Result;
                waiting.Close();
            };
            // Starting in Shown means the completion cannot call Close on the waiting form before
            // it is displayed.
            waiting.Shown += delegate { worker.RunWorkerAsync(); };
            // ShowDialog runs a nested message loop until the completion handler closes the form,
            // so result is filled before the return below.
            waiting.ShowDialog(this);
            return result;
        }

        /// <summary>
        /// The first connection: client, log-in, system and network information, model and
        /// firmware, snapshot support, IPv6, and the iSCSI service when VSS is chosen.
        /// </summary>
        private ResultObject ConnectNas(NasData nas, bool isIPv6)
        {
            ResultObject result = new ResultObject();
            result.ResultNasConfig = nas;
            result.ResultStatus = ResultObject.RESULT_STATE_INIT;
            NasDiscover discover = NasDiscover.GetInstance();
            QRemoteApiClient client = null;
            // Stops at the first non-null client; with _retryTimes 3 there are at most three
            // calls.
            for (int i = 0; i < _retryTimes && client == null; i++)
                client = discover.GetRapiClient(nas);
            if (client == null)
            {
                result.ErrorMessage = StringTable.invalidIpPort;
                return result;
            }
            // A client flagged CONNECTION_TYPE_ERROR is removed from NasDiscover before the
            // secure-connection message is reported.
            if (client.getClientId() == NasDiscover.CONNECTION_TYPE_ERROR)
            {
                discover.RemoveRapiClient(nas);
                result.ErrorMessage = StringTable.ForceSecureConnect;
                return result;
            }

            result.ResultStatus = ResultObject.RESULT_STATE_CHECK_SID;
            // An empty session id is read as failed authentication, and the literal "isNotAdmin"
            // as a log-in by an account that is not an administrator.
            nas.SessionId = discover.NasAuthentication(nas, 30);
            if (nas.SessionId == "")
            {
                result.ErrorMessage = StringTable.authError;
                return result;
            }
            result.ResultStatus = ResultObject.RESULT_STATE_CHECK_ACCOUNT_ISADMIN;
            if (nas.SessionId == "isNotAdmin")
            {
                result.ErrorMessage = StringTable.accountIsNotAdmin + Environment.NewLine + StringTable.onlyAllowAdminUser;
                return result;
            }
            // Any answer other than "OK" is shown to the user as the error text.
            result.CheckResult = discover.GetNasSysInfo(nas, 30);
            if (result.CheckResult != "OK")
            {
                result.ErrorMessage = result.CheckResult;
                return result;
            }
            // Stored for the result only; nothing in this file checks it.
            result.CheckNetworkType = discover.GetNetworkType(nas, 30);

            result.ResultStatus = ResultObject.RESULT_STATE_CHECK_SMB_MODEL;
            // When both checks fail, the model message wins; a supported model on unsupported
            // firmware gets the firmware message.
            result.IfNASSupport = discover.CheckSupportNAS(nas.ModelName);
            result.IfFirmwareSupport = discover.CheckFirmware(nas.ModelName, nas.Firmware, nas.InternalModelName);
            if (!result.IfNASSupport || !result.IfFirmwareSupport)
            {
                result.ErrorMessage = result.IfNASSupport ? StringTable.firmwareNotSupport : StringTable.modelNotSupport;
                return result;
            }

            result.ResultStatus = ResultObject.RESULT_STATE_CHECK_SNAPSHOT;
            bool forSnapAgent = nas.ForSnapAgentWindows || nas.ForSnapAgentVMware;
            // Fills the IsVssHwProviderSupportted and IsSnapAgentSupportted flags on nas that the
            // next test reads.
            discover.CheckNasSupportFeature(nas);
            if ((nas.ForVss && !nas.IsVssHwProviderSupportted) || (forSnapAgent && !nas.IsSnapAgentSupportted))
            {
                result.ErrorMessage = StringTable.nasNotSupportSnapshot;
                return result;
            }
            // Only the snapshot agents reject an IPv6 address; VSS alone still proceeds.
            if (forSnapAgent && isIPv6)
            {
                result.ErrorMessage = StringTable.notSupportIPv6;
                return result;
            }

            // Without VSS the iSCSI service is not checked and CheckResult stays "OK", so
            // btnOk_Click never offers to enable it.
            if (nas.ForVss)
            {
                result.ResultStatus = ResultObject.RESULT_STATE_GET_ISCSI_STATUS;
                bool enabled = CallIscsi(nas, "iscsi.getStatus", StringTable.checkiSCSIStatusFailed, StringTable.checkiSCSIStatusTimeout, ref result);
                if (result.ErrorMessage == null)
                    result.CheckResult = enabled ? "enabled" : "disabled";
            }
            return result;
        }

        private ResultObject EnableIscsiService(NasData nas)
        {
            ResultObject result = new ResultObject();
            result.ResultStatus = ResultObject.RESULT_STATE_GET_ISCSI_STATUS;
            // A false answer with no error recorded gets the generic failure text; a message
            // already set by CallIscsi is kept.
            if (!CallIscsi(nas, "iscsi.enable", StringTable.iSCSIServiceFailed, StringTable.iSCSIServiceFailedTimeout, ref result) && result.ErrorMessage == null)
                result.ErrorMessage = StringTable.iSCSIServiceFailed;
            return result;
        }

        /// <summary>
        /// Calls an iSCSI method of the NAS. A fault that the NAS answers leaves failed in the
        /// result; any other error, such as a NAS shut down or a request timed out, leaves timeout.
        /// </summary>
        private bool CallIscsi(NasData nas, string method, string failed, string timeout, ref ResultObject result)
        {
            try
            {
                // A fresh client lookup is made for each call, and the stored session id is passed
                // as the only argument.
                return (bool)NasDiscover.GetInstance().GetRapiClient(nas).Call(method, nas.SessionId);
            }
            catch (RemoteApiException ex)
            {
                _log.Error(ex.ToString());
                result.ErrorMessage = failed;
            }
            catch (Exception ex)
            {
                _log.Error(ex.ToString());
                result.ErrorMessage = timeout;
            }
            // Returns false on any error, so callers tell "not enabled" from "failed" by checking
            // result.ErrorMessage.
            return false;
        }

        /// <summary>
        /// Registers each chosen agent type and un-registers the types a modification drops, then
        /// adds the NAS to the database, or changes the entry with its serial number, saves it and
        /// has the agents reload.
        /// </summary>
        private ResultObject AddOrModifyNas(NasData nas)
        {
            ResultObject result = new ResultObject();
            result.ResultNasConfig = nas;
            UserStateObject state = new UserStateObject();
            state.userStates = UserStateObject.STATE_REG_SA;
            // Reported through the field, which is why btnOk_Click assigns _bgWorkerAddorModifyNas
            // before running this.
            _bgWorkerAddorModifyNas.ReportProgress(0, state);

            AgentDatabase database = AgentDatabase.GetInstance();
            // The serial number decides add or modify, whatever mode the dialog was opened in.
            NasData old = database.FindNasDataBySerialNumber(nas.SerialNumber);
            result.ResultStatus = old == null ? ResultObject.RESULT_STATE_ADD_NAS : ResultObject.RESULT_STATE_MDY_NAS;
            SnapAgent.SnapAgent snapAgent = SnapAgent.SnapAgent.GetInstance();
            // 0 means the agent type was not chosen; a negative value means registration failed.
            result.ResultSnapAgentWindows = nas.ForSnapAgentWindows ? snapAgent.RegisterNas(nas, SnapAgent.SnapAgent.SnapAgentType.Windows) : 0;
            result.ResultSnapAgentVMware = nas.ForSnapAgentVMware ? snapAgent.RegisterNas(nas, SnapAgent.SnapAgent.SnapAgentType.VMware) : 0;
            if (result.ResultSnapAgentWindows < 0 || result.ResultSnapAgentVMware < 0)
            {
                // When both fail, the message names Windows. Any registration that already
                // succeeded stays in place, but nothing is written to the database.
                result.ErrorMessage = "Register Snapshot Agent for " + (result.ResultSnapAgentWindows < 0 ? "Windows" : "VMware") + " for NAS " + nas.HostName + " fails!";
                return result;
            }
            // Un-registering happens only for a saved NAS whose agent type was on before and is
            // now off.
            if (old != null && old.ForSnapAgentWindows && !nas.ForSnapAgentWindows)
                snapAgent.UnregisterNas(nas, SnapAgent.SnapAgent.SnapAgentType.Windows);
            if (old != null && old.ForSnapAgentVMware && !nas.ForSnapAgentVMware)
                snapAgent.UnregisterNas(nas, SnapAgent.SnapAgent.SnapAgentType.VMware);

            // A matched entry is replaced in place, keeping its position in the list; with no
            // match the NAS is appended.
            int index = database.NasDataList.IndexOf(old);
            if (index >= 0)
                database.NasDataList[index] = nas;
            else
                database.NasDataList.Add(nas);
            // The database is written before the reload is triggered, so the agents read the new
            // entry.
            database.WriteToDatabase();
            NasDiscover.GetInstance().triggerSnapAgentReloadDatabase(nas);
            return result;
        }

        private void txtUsername_TextChanged(object sender, EventArgs e)
        {
            // Turning the text black undoes the grey WindowFrame color set in the designer once
            // the user types.
            txtUsername.ForeColor = Color.Black;
            this.checkSettingsComplete();
        }

        private void txtPassword_TextChanged(object sender, EventArgs e)
        {
            txtPassword.ForeColor = Color.Black;
            this.checkSettingsComplete();
        }

        /// <summary>
        /// Re-validating also re-runs checkSettingsComplete through validatePort.
        /// </summary>
        private void txtPort_TextChanged(object sender, EventArgs e)
        {
            txtPort.ForeColor = Color.Black;
            this.validatePort(this.txtPort.Text);
        }

        private void txtIP_TextChanged(object sender, EventArgs e)
        {
            txtIp.ForeColor = Color.Black;
            this.validateIP(this.txtIp.Text);
        }

        /// <summary>
        /// Until a digit is typed, unchecking SSL writes 8080 and checking it writes 443; each
        /// write raises TextChanged and revalidates the port.
        /// </summary>
        private void cbSSL_CheckedChanged(object sender, EventArgs e)
        {
            if (!this._flagChangedPort)
            {
                if (this.cbSSL.Checked)
                    this.txtPort.Text = DEFAULT_HTTPS_PORT;
                else
                    this.txtPort.Text = DEFAULT_HTTP_PORT;    
            }
        }

        private void cbSnapAgentWindows_CheckedChanged(object sender, EventArgs e)
        {
            // The Windows agent needs the VSS provider, so checking it forces VSS on and locks
            // that box; unchecking it also clears VSS, even if the user had checked VSS first.
            if (cbSnapAgentWindows.Checked)
            {
                this.cbVssHwProvider.CheckState = CheckState.Checked;
                this.cbVssHwProvider.Enabled = false;
            }
            else
            {
                this.cbVssHwProvider.CheckState = CheckState.Unchecked;
                this.cbVssHwProvider.Enabled = true;
            }
            this.checkSettingsComplete();
        }

        /// <summary>
        /// Setting CheckState to the value it already has raises no further event; the effective
        /// step is re-evaluating OK.
        /// </summary>
        private void cbVssHwProvider_CheckedChanged(object sender, EventArgs e)
        {
            if (cbVssHwProvider.Checked)
            {
                this.cbVssHwProvider.CheckState = CheckState.Checked;
            }
            else
            {
                this.cbVssHwProvider.CheckState = CheckState.Unchecked;
            }
            this.checkSettingsComplete();
        }

        /// <summary>
        /// Same pattern as the VSS box; any change re-evaluates OK.
        /// </summary>
        private void cbSnapAgentVMware_CheckedChanged(object sender, EventArgs e)
        {
            if (cbSnapAgentVMware.Checked)
            {
                this.cbSnapAgentVMware.CheckState = CheckState.Checked;
            }
            else
            {
                this.cbSnapAgentVMware.CheckState = CheckState.Unchecked;
            }
            this.checkSettingsComplete();
        }

        private void checkSettingsComplete()
        {
            // Five conditions must all hold; for example a valid IP and port with user "admin" but
            // an empty password keeps OK disabled.
            if (componentSettingsAvailable && isValidIpAddress && isValidPortNumber && txtUsername.Text != "" && txtPassword.Text != "")
                btnOk.Enabled = true;
            else
                btnOk.Enabled = false;
        }

        private void cmbIp_TextChanged(object sender, EventArgs e)
        {
            // In the combo modes this is how the chosen address reaches txtIp, the IP property and
            // validateIP.
            this.txtIp.Text = this.cmbIp.Text;
        }

        private void validateIP(String ip)
        {
            // Empty text counts as invalid but is not painted pink and shows no tooltip; only
            // non-empty text that NasDiscover rejects gets the pink background.
            if (this.txtIp.Text == "")
            {
                this.isValidIpAddress = false;
                this.txtIp.BackColor = Color.White;
                this.toolTipIp.Active = false;
            }
            else if (NasDiscover.IsValidIP(ip))
            {
                this.isValidIpAddress = true;
                this.txtIp.BackColor = Color.White;
                this.toolTipIp.Active = false;
            }
            else
            {
                this.txtIp.BackColor = Color.LightPink;
                this.isValidIpAddress = false;
                this.toolTipIp.Active = true;
            }
            this.checkSettingsComplete();
        }

        private void validatePort(String portNumber)
        {
            // The box accepts at most 8 typed digits; the range check is left to
            // NasDiscover.IsValidPortNumber, and an invalid entry shows the portRange tooltip.
            if (this.txtPort.Text == "")
            {
                this.isValidPortNumber = false;
                this.txtPort.BackColor = Color.White;
                this.toolTipPort.Active = false;
            }
            else if (NasDiscover.IsValidPortNumber(portNumber))
            {
                this.isValidPortNumber = true;
                this.txtPort.BackColor = Color.White;
                this.toolTipPort.Active = false;
            }
            else
            {
                this.txtPort.BackColor = Color.LightPink;
                this.isValidPortNumber = false;
                this.toolTipPort.Active = true;
            }
            this.checkSettingsComplete();
        }

        /// <summary>
        /// MODIFY_ERROR is also what CheckIfNasExist sets when the user declines to change a NAS
        /// already added.
        /// </summary>
        public enum Mode
        {
            ADD = 0,
            MODIFY = 1,
            MODIFY_ERROR = 2,
            SCAN_ADD = 3,
            RECEIVE = 4
        }

        // Work state of worker state
        struct UserStateObject
        {
            /// <summary>
            /// Only STATE_REG_SA is used in this file, by AddOrModifyNas and the progress handler
            /// in RunWithWaiting.
            /// </summary>
            public const int STATE_ADD_NAS = 0x00;
            public const int STATE_MDY_NAS = 0x01;
            public const int STATE_REG_SA = 0x02;

            public int userStates;
        };
    }
}

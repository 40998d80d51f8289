/*
 * Searches the local network for storage devices off the UI thread, fills a grid with what it
 * finds, and passes a chosen row to a credentials form. Load sets the shared NasDiscover.Enable
 * flag and starts a BackgroundWorker. The worker starts one scanner thread per usable network
 * interface, then waits up to about 15 seconds. Scanner results reach updateViewList, which
 * forwards them through ReportProgress, so the grid is only touched on the UI thread. Status
 * messages take the same path wrapped in a UserObject. Closing the form clears Enable, which ends
 * the wait early.
 */
using ZENRATEC.Agent.Database;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace ZENRATEC.AgentManager
{
    public class FormScan : Form
    {
        /// <summary>
        /// Used only by the Enter-key handler, to log exceptions it swallows.
        /// </summary>
        static private log4net.ILog _log = log4net.LogManager.GetLogger(typeof(FormScan));

        /// <summary>
        /// Created in Load. Its ProgressChanged handler is the only place grid rows are added, and
        /// its IsBusy state decides whether scanner results are forwarded at all.
        /// </summary>
        private System.ComponentModel.BackgroundWorker _bgk;

        /// <summary>
        /// Passed to every credentials form opened from this dialog.
        /// </summary>
        private AgentManager _agentManager = null;

        private DataGridView _dataGridView_NASAdded;
        private List<string> _scanNASListIP = new List<string>();

        /// <summary>
        /// The row that was current when Enter went down, before the grid moved on.
        /// </summary>
        private int _enterRowIndex = -1;

        #region Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button button_Close;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox_loading;
        private System.Windows.Forms.Label labelLoading;
        private System.Windows.Forms.DataGridView dataGridView_SCAN_NAS;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNasName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colModel;
        private System.Windows.Forms.DataGridViewTextBoxColumn colIp;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFirmware;
        private System.Windows.Forms.DataGridViewTextBoxColumn colMAC;

        #endregion

        /// <summary>
        /// Only builds the controls; the scan does not start until the Load event.
        /// </summary>
        public FormScan(AgentManager saManager, DataGridView dataGridView_NASAdded)
        {
            InitializeComponent();

            _agentManager = saManager;
            _dataGridView_NASAdded = dataGridView_NASAdded;
        }

        /// <summary>
        /// Handler TCP Connect NAS Host
        /// </summary>
        public FunctionPointer MsgEventHandler
        {
            get;
            set;
        }

        // BackgroundWorker receive message prototype
        public class UserObject
        {
            /// <summary>
            /// Decides how Object is read: MessageShow means Object is a MessageObject. The
            /// progress handler returns for every UserObject after showing any message, so found
            /// devices are sent as bare SearchConfig values instead of being wrapped.
            /// </summary>
            public ObjectType Type{ get; set; }
            public Object Object { get; set; }
            public UserObject() { }
        }

        public enum ObjectType
        {
            MessageShow = 0,
            NasFound = 1
        };

        public class MessageObject
        {
            /// <summary>
            /// Error selects an error icon in the message box; any other value selects a warning
            /// icon.
            /// </summary>
            public MessageType Type { get; set; }
            public string Message { get; set; }
            public MessageObject()
            { }
        };

        public enum MessageType
        {
            Warring = 0,
            Error = 1
        };

        public delegate void FunctionPointer(string msg);

        /// <summary>
        /// Runs on scanner threads, through NasInfoEventHandler. ReportProgress hands the result to
        /// ProgressChanged on the UI thread. A result that arrives after the worker has finished
        /// fails the IsBusy check and is dropped; so is one whose worker finishes between the check
        /// and the report, where ReportProgress throws.
        /// </summary>
        private void updateViewList(NasDiscover.SearchConfig sconfig)
        {
            if (_bgk.IsBusy)
            {
                try
                {
                    _bgk.ReportProgress(0, sconfig);
                }
                catch (InvalidOperationException)
                {
                }
            }
        }

        // 讀取NAS資料的動作
        private void LoadNasDataFromLAN()
        {
            // The start is kept as a TimeSpan of ticks so the wait loop below can subtract it from
            // the current ticks.
            DateTime startTime = System.DateTime.Now;
            TimeSpan ts1 = new TimeSpan(startTime.Ticks);

            // 告訴NasDiscover有任何新的資料時要通知哪一個更新動作
            NasDiscover.GetInstance().NasInfoEventHandler = updateViewList;  // 委派(delegate)

            // CheckNetworkInterface fills both lists, and their sizes pick one of the cases below.
            List<string> interfaceEnableList = new List<string>();
            List<string> interfaceDisableList = new List<string>();

            NasDiscover.GetInstance().CheckNetworkInterface(interfaceEnableList, interfaceDisableList);
            // No interfaces at all: report an error and return without scanning, so the worker
            // ends and the loading indicator hides.
            if(interfaceEnableList.Count == 0 && interfaceDisableList.Count == 0)
            {
                UserObject uo = new UserObject();
                uo.Type = ObjectType.MessageShow;
                MessageObject _mo = new MessageObject();
                _mo.Type = MessageType.Error;
                _mo.Message = StringTable.noNetwork;
                uo.Object = _mo;
                _bgk.ReportProgress(0, uo);

                return;
            }
            else if(interfaceEnableList.Count == 0)
            {
                // Interfaces exist but none is usable: the same error, and no scan.
                UserObject uo = new UserObject();
                uo.Type = ObjectType.MessageShow;
                MessageObject _mo = new MessageObject();
                _mo.Type = MessageType.Error;
                _mo.Message = StringTable.noNetwork;
                uo.Object = _mo;
                _bgk.ReportProgress(0, uo);

                return;                
            }
            else if(interfaceEnableList.Count != 0 && interfaceDisableList.Count != 0)
            {
                // Some interfaces are usable and some are not: warn, then still scan the usable
                // ones. Example: enabled A, B and disabled C give the accept text plus "A B ", a
                // line break, the deny text plus "C ", a line break, then the check text. When
                // every interface is usable, no message is sent.
                string interfaceString = "";
                interfaceString = StringTable.partialNetworkInterfaceAccept;
                for(int i=0;i<interfaceEnableList.Count;i++)
                {
                    interfaceString += interfaceEnableList[i] + " ";
                }                
                interfaceString += "\r\n";
                interfaceString += StringTable.partialNetworkInterfaceDeny;
                for (int i = 0; i < interfaceDisableList.Count; i++)
                {
                    interfaceString += interfaceDisableList[i] + " ";
                }
                interfaceString += "\r\n";
                interfaceString += StringTable.partialNetworkInterfaceCheck;

                UserObject uo = new UserObject();
                uo.Type = ObjectType.MessageShow;
                MessageObject _mo = new MessageObject();
                _mo.Type = MessageType.Warring;
                _mo.Message = interfaceString;
                uo.Object = _mo;
                _bgk.ReportProgress(0, uo);
            }

            // One thread per usable interface, each running Scan with that interface's list entry.
            // The threads are not joined; the loop below waits only on the Enable flag or the
            // clock.
            for (int i = 0; i < interfaceEnableList.Count; i++)
            {
                    ParameterizedThreadStart pts = new ParameterizedThreadStart(NasDiscover.GetInstance().Scan);
                    Thread th = new Thread(pts);
                    th.Start(interfaceEnableList[i]);               
            }

            // Polls once a second. For example, after about 15 polls ts.Seconds reaches 15, Enable
            // is set false and the method returns, which raises RunWorkerCompleted. If FormClosed
            // clears Enable first, the loop ends at the next poll.
            while (true)
            {
                TimeSpan ts2 = new TimeSpan(DateTime.Now.Ticks);
                TimeSpan ts = ts2.Subtract(ts1).Duration();
                if (!NasDiscover.Enable)
                {
                    break;
                }

                if (ts.Seconds >= 15)
                {
                    NasDiscover.Enable = false;
                    break;
                }

                Thread.Sleep(1000);
            }
            return;
        }

        // form load event hander
        private void FormScan_Load(object sender, EventArgs e)
        {
            // Must be set before the worker starts, or the wait loop would exit on its first pass.
            // Closing an earlier dialog leaves the flag false.
            NasDiscover.Enable = true;

            // 初始化multi-thread 相關物件
            _bgk = new System.ComponentModel.BackgroundWorker();
            _bgk.WorkerSupportsCancellation = true;
            // Without this, ReportProgress throws InvalidOperationException, and neither messages
            // nor devices would reach the grid.
            _bgk.WorkerReportsProgress = true;
            _bgk.DoWork +=
                new System.ComponentModel.DoWorkEventHandler(delegate(object source, System.ComponentModel.DoWorkEventArgs args)
                {
                    LoadNasDataFromLAN();
                    return;
                });

            _bgk.ProgressChanged +=
                new System.ComponentModel.ProgressChangedEventHandler(
                    delegate(object source, System.ComponentModel.ProgressChangedEventArgs args)
                    {
                        // A message is shown as a modal box owned by this form. The worker thread
                        // is not blocked by it and keeps waiting in the background.
                        if (args.UserState is UserObject)
                        {
                            UserObject uo = args.UserState as UserObject;
                            if (uo.Type == ObjectType.MessageShow)
                            {
                                MessageObject mo = uo.Object as MessageObject;
                                MessageBoxIcon icon = MessageBoxIcon.None;
                                if (mo.Type == MessageType.Error)
                                {
                                    icon = MessageBoxIcon.Error;
                                }
                                else
                                {
                                    icon = MessageBoxIcon.Warning;
                                }

                                MessageBox.Show(this, mo.Message, StringTable.qSMISMessage, MessageBoxButtons.OK, icon);
                            }
                            return;
                        }

                        // Anything that is not a UserObject is taken to be a SearchConfig reported
                        // by a scanner.
                        NasDiscover.SearchConfig sconfig = args.UserState as NasDiscover.SearchConfig;

                        // Double check if NAS is already in the view list
                        foreach (NasData nasData in AgentDatabase.GetInstance().NasDataList)
                        {
                            foreach (NasController nasCtrl in nasData.CtrlList)
                            {
                                foreach (NasPort nasPort in nasCtrl.PortList)
                                {
                                    // The MAC comparison ignores case, so a device already
                                    // registered in AgentDatabase is never listed.
                                    if (nasPort.MAC.ToUpper() == sconfig.MAC.ToUpper())
                                    {
                                        // Found NAS is already added, no need to add again
                                        return;
                                    }
                                }
                            }
                        }

                        // A device may answer on several interfaces. A second report for a listed
                        // device adds its IP to that row instead of creating a new row.
                        bool bFoundSameNASRecord = false;

                        for (int i = 0; i < this.dataGridView_SCAN_NAS.Rows.Count; i++)
                        {
                            string mac = this.dataGridView_SCAN_NAS.Rows[i].Cells["colMAC"].Value.ToString();
                            string ip = this.dataGridView_SCAN_NAS.Rows[i].Cells["colIp"].Value.ToString();
                            // A row matches when its MAC occurs inside the new MAC, compared
                            // case-sensitively. Example: a row showing IP A, then a report from IP
                            // B, gives the cell "A", a newline, "B". The click and Enter handlers
                            // later split the cell on that newline.
                            if (sconfig.MAC.IndexOf(mac) >= 0)
                            {
                                this.dataGridView_SCAN_NAS.Rows[i].Cells["colIp"].Value = ip + Environment.NewLine + sconfig.IP;
                                bFoundSameNASRecord = true;
                                break;
                            }
                        }

                        if (bFoundSameNASRecord)
                        {
                            return;
                        }
                        // add detected NAS into view
                        if (!NasDiscover.GetInstance().CheckFirmware(sconfig.ModelName, sconfig.Firmware, sconfig.InternalModelName))
                        {
                            // Unsupported firmware or model is marked in the text itself by
                            // appending a space and the notice before the row is added.
                            sconfig.Firmware = sconfig.Firmware + " " + StringTable.firmwareNotSupportNotice;
                        }
                        if (!NasDiscover.GetInstance().CheckSupportNAS(sconfig.ModelName))
                        {
                            sconfig.ModelName = sconfig.ModelName + " " + StringTable.modelNotSupportNotice;
                        }
                        // The values must follow the designer's column order: name, model, IP,
                        // firmware, hidden MAC.
                        this.dataGridView_SCAN_NAS.Rows.Add(sconfig.Name, sconfig.ModelName, sconfig.IP, sconfig.Firmware, sconfig.MAC);
                        // A failing check greys the row just added, the last one. Grey is the
                        // marker the click and Enter handlers use to refuse a row.
                        if (!NasDiscover.GetInstance().CheckFirmware(sconfig.ModelName, sconfig.Firmware, sconfig.InternalModelName))
                        {
                            this.dataGridView_SCAN_NAS.Rows[this.dataGridView_SCAN_NAS.Rows.Count - 1].DefaultCellStyle.ForeColor = Color.Gray;
                        }
                        if (!NasDiscover.GetInstance().CheckSupportNAS(sconfig.ModelName))
                        {
                            this.dataGridView_SCAN_NAS.Rows[this.dataGridView_SCAN_NAS.Rows.Count - 1].DefaultCellStyle.ForeColor = Color.Gray;
                        }
                        // The row is also greyed when StorageVersion is not 1 and the model text
                        // lacks "ES-", whatever the other checks returned.
                        if (sconfig.StorageVersion != 1 && sconfig.ModelName.IndexOf("ES-") == -1)  //NAS does not support snapshot
                        {
                            this.dataGridView_SCAN_NAS.Rows[this.dataGridView_SCAN_NAS.Rows.Count - 1].DefaultCellStyle.ForeColor = Color.Gray;
                        }
                    });
            _bgk.RunWorkerCompleted +=
                new System.ComponentModel.RunWorkerCompletedEventHandler(
                    delegate(object source, System.ComponentModel.RunWorkerCompletedEventArgs args)
                    {
                        // Runs on the UI thread once the worker returns, whether by timeout, by
                        // the form closing, or by an early return for no network.
                        labelLoading.Hide();
                        pictureBox_loading.Hide();
                    });
            _bgk.RunWorkerAsync();
        }

        private void dataGridView_SCAN_NAS_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // With SELECT_INDEX at 0, the test below leaves when no row is selected.
            const int SELECT_INDEX = 0;
            if (dataGridView_SCAN_NAS.SelectedRows.Count <= SELECT_INDEX)
            {
                return;
            }

            // A header click has RowIndex -1, so the Rows indexer throws and the catch returns.
            try
            {
                if (dataGridView_SCAN_NAS.Rows[e.RowIndex].Index == -1)
                {
                    return;
                }
            }
            catch
            {
                return;
            }

            DataGridViewRow row = dataGridView_SCAN_NAS.SelectedRows[SELECT_INDEX];
            string mac = row.Cells["colMAC"].Value.ToString();

            // Grey rows cannot be opened: those with an unsupported model or firmware, or no
            // snapshot support.
            if (row.DefaultCellStyle.ForeColor == Color.Gray)
            {
                return;
            }

            GUI.NasCredential.FormCredentials form = new GUI.NasCredential.FormCredentials(_agentManager, GUI.NasCredential.FormCredentials.Mode.SCAN_ADD);


            // The IP cell may hold several addresses joined by newlines. All of them go to the
            // form, and the first is the default. Port 8080 without HTTPS is only the starting
            // value.
            string[] ips = ((string)row.Cells["colIp"].Value).Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            form.IPs = ips;
            form.IP = ips[0];
            form.Port = 8080;
            form.HTTPsEnable = false;

            // The form is modal, so the check below runs only after it closes, however it was
            // closed.
            form.ShowDialog(this);
            form.Dispose();

            //To avoid user press x to close
            foreach (NasData nasData in AgentDatabase.GetInstance().NasDataList)
            {
                foreach (NasController nasCtrl in nasData.CtrlList)
                {
                    foreach (NasPort nasPort in nasCtrl.PortList)
                    {
                        // If the device is now registered (same MAC, any case), its row is removed
                        // so it cannot be added twice. Otherwise the row stays for another try.
                        if (nasPort.MAC.ToUpper() == mac.ToUpper())
                        {
                            this.dataGridView_SCAN_NAS.Rows.Remove(row);
                            return;
                        }
                    }
                }
            }
        }

        private void dataGridView_SCAN_NAS_KeyPress(object sender, KeyPressEventArgs e)
        {
            try{
                const int SELECT_INDEX = 0;
                char key = e.KeyChar;
                switch (key)
                {
                    // Enter follows the same flow as a mouse click.
                    case (char)Keys.Enter:
                        if (dataGridView_SCAN_NAS.SelectedRows.Count <= SELECT_INDEX)
                        {
                            return;
                        }

                        // DataGridView moves the current cell down one row on Enter before
                        // KeyPress fires, but not from the last row. The row the user was on is the
                        // one KeyDown kept, and it is made current again below.
                        DataGridViewRow row = dataGridView_SCAN_NAS.Rows[_enterRowIndex];
                        string mac = row.Cells["colMAC"].Value.ToString();

                        if (row.DefaultCellStyle.ForeColor == Color.Gray)
                        {
                            return;
                        }

                        // Puts the highlight back on the chosen row.
                        dataGridView_SCAN_NAS.CurrentCell = row.Cells[0];

                        GUI.NasCredential.FormCredentials form = new GUI.NasCredential.FormCredentials(_agentManager, GUI.NasCredential.FormCredentials.Mode.SCAN_ADD);


                        string[] ips = ((string)row.Cells["colIp"].Value).Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                        form.IPs = ips;
                        form.IP = ips[0];
                        form.Port = 8080;
                        form.HTTPsEnable = false;

                        form.ShowDialog(this);
                        form.Dispose();

                        //To avoid user press x to close
                        foreach (NasData nasData in AgentDatabase.GetInstance().NasDataList)
                        {
                            foreach (NasController nasCtrl in nasData.CtrlList)
                            {
                                foreach (NasPort nasPort in nasCtrl.PortList)
                                {
                                    // If the device is now registered, drop its row, as the click
                                    // handler does.
                                    if (nasPort.MAC.ToUpper() == mac.ToUpper())
                                    {
                                        this.dataGridView_SCAN_NAS.Rows.Remove(row);
                                    }
                                }
                            }
                        }

                        break;

                    default:
                        break;
                }
            }catch(Exception ex){
                // Any failure on the Enter path is logged and swallowed, so the dialog stays open.
                _log.Error(ex.ToString());
            }
        }

        private void dataGridView_SCAN_NAS_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && dataGridView_SCAN_NAS.CurrentRow != null)
            {
                _enterRowIndex = dataGridView_SCAN_NAS.CurrentRow.Index;
            }
        }

        private void button_Close_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void FormScan_FormClosed(object sender, EventArgs e)
        {
            // Clearing the shared flag lets the worker's wait loop end within a second of closing.
            NasDiscover.Enable = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        public void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormScan));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.button_Close = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox_loading = new System.Windows.Forms.PictureBox();
            this.labelLoading = new System.Windows.Forms.Label();
            this.dataGridView_SCAN_NAS = new System.Windows.Forms.DataGridView();
            this.colNasName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colModel = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colIp = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFirmware = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colMAC = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_loading)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_SCAN_NAS)).BeginInit();
            this.SuspendLayout();
            // 
            // button_Close
            // 
            this.button_Close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Close.Location = new System.Drawing.Point(390, 354);
            this.button_Close.Name = "button_Close";
            this.button_Close.Size = new System.Drawing.Size(78, 25);
            this.button_Close.TabIndex = 1;
            this.button_Close.Text = "Close";
            this.button_Close.UseVisualStyleBackColor = true;
            this.button_Close.Click += new System.EventHandler(this.button_Close_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Calibri", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(12, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(146, 14);
            this.label1.TabIndex = 2;
            this.label1.Text = "Click on the NAS to add it:";
            // 
            // pictureBox_loading
            // 
            this.pictureBox_loading.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox_loading.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox_loading.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox_loading.Image")));
            this.pictureBox_loading.Location = new System.Drawing.Point(235, 360);
            this.pictureBox_loading.Name = "pictureBox_loading";
            this.pictureBox_loading.Size = new System.Drawing.Size(16, 16);
            this.pictureBox_loading.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox_loading.TabIndex = 4;
            this.pictureBox_loading.TabStop = false;
            // 
            // labelLoading
            // 
            this.labelLoading.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelLoading.AutoSize = true;
            this.labelLoading.Location = new System.Drawing.Point(257, 360);
            this.labelLoading.Name = "labelLoading";
            this.labelLoading.Size = new System.Drawing.Size(122, 13);
            this.labelLoading.TabIndex = 5;
            this.labelLoading.Text = "Finding NAS from LAN...";
            // 
            // dataGridView_SCAN_NAS
            // 
            this.dataGridView_SCAN_NAS.AllowUserToAddRows = false;
            this.dataGridView_SCAN_NAS.AllowUserToDeleteRows = false;
            this.dataGridView_SCAN_NAS.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView_SCAN_NAS.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView_SCAN_NAS.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridView_SCAN_NAS.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("PMingLiU", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView_SCAN_NAS.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView_SCAN_NAS.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_SCAN_NAS.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colNasName,
            this.colModel,
            this.colIp,
            this.colFirmware,
            this.colMAC});
            this.dataGridView_SCAN_NAS.GridColor = System.Drawing.SystemColors.ControlLight;
            this.dataGridView_SCAN_NAS.Location = new System.Drawing.Point(12, 28);
            this.dataGridView_SCAN_NAS.Name = "dataGridView_SCAN_NAS";
            this.dataGridView_SCAN_NAS.ReadOnly = true;
            this.dataGridView_SCAN_NAS.RowHeadersVisible = false;
            this.dataGridView_SCAN_NAS.RowTemplate.Height = 24;
            this.dataGridView_SCAN_NAS.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_SCAN_NAS.Size = new System.Drawing.Size(456, 320);
            this.dataGridView_SCAN_NAS.TabIndex = 6;
            this.dataGridView_SCAN_NAS.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridView_SCAN_NAS_CellMouseClick);
            this.dataGridView_SCAN_NAS.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridView_SCAN_NAS_KeyDown);
            this.dataGridView_SCAN_NAS.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.dataGridView_SCAN_NAS_KeyPress);
            // 
            // colNasName
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colNasName.DefaultCellStyle = dataGridViewCellStyle2;
            this.colNasName.HeaderText = "NAS Name";
            this.colNasName.MinimumWidth = 100;
            this.colNasName.Name = "colNasName";
            this.colNasName.ReadOnly = true;
            // 
            // colModel
            // 
            this.colModel.HeaderText = "Model";
            this.colModel.Name = "colModel";
            this.colModel.ReadOnly = true;
            // 
            // colIp
            // 
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.colIp.DefaultCellStyle = dataGridViewCellStyle3;
            this.colIp.HeaderText = "IP";
            this.colIp.Name = "colIp";
            this.colIp.ReadOnly = true;
            // 
            // colFirmware
            // 
            this.colFirmware.HeaderText = "Firmware";
            this.colFirmware.Name = "colFirmware";
            this.colFirmware.ReadOnly = true;
            // 
            // colMAC
            // 
            this.colMAC.HeaderText = "MAC";
            this.colMAC.Name = "colMAC";
            this.colMAC.ReadOnly = true;
            this.colMAC.Visible = false;
            // 
            // FormScan
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(479, 391);
            this.Controls.Add(this.dataGridView_SCAN_NAS);
            this.Controls.Add(this.labelLoading);
            this.Controls.Add(this.pictureBox_loading);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.button_Close);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(480, 410);
            this.Name = "FormScan";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ZENRATEC Turbo NAS found";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormScan_FormClosed);
            this.Load += new System.EventHandler(this.FormScan_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_loading)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_SCAN_NAS)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

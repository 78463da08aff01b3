using System;
using Taldavia.Bluetooth;
using LayoutManager;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LCMManaged.Properties;
using BT_REMOTE_DEVICE_STATUS = Taldavia.Bluetooth.SDKBT.BT_REMOTE_DEVICE_STATUS;
using BT_DEVICE = Taldavia.Bluetooth.SDKBT.BT_DEVICE;
using BT_SERVICE = Taldavia.Bluetooth.SDKBT.BT_SERVICE;
using BT_SERVICE_TYPE = Taldavia.Bluetooth.SDKBT.BT_SERVICE_TYPE;
using LRDBTERR = Taldavia.Bluetooth.SDKBT.LRDBTERR;
using BT_CONNECTION_STATUS = Taldavia.Bluetooth.SDKBT.BT_CONNECTION_STATUS;
using BT_STATUS_CHANGE = Taldavia.Bluetooth.SDKBT.BT_STATUS_CHANGE;

namespace LCMManaged.Bluetooth
{
    public class BluetoothDevicesDialog : Form
    {
        const int DEVICE_DISCONNECTED_INDEX = 0;
        const int DEVICE_CONNECTED_INDEX = 1;
        const int BLANK_IMAGE_INDEX = 19;
        const int MAX_IMAGE_INDEX = 20;

        #region Controls
        private System.ComponentModel.IContainer components;
        private MainMenu mainMenu1;
        private Panel modifyPanel;
        private PictureBox adminLoginPictureBox;
        private Button findServicesButton;
        private Button remove_sendFile_Button;
        private Button connect_settings_Button;
        private TreeView devicesTreeView;
        private PictureBox modifyPanelPictureBox;
        private Label itemLabel;
        private ImageList smallListView;
        LayoutControl _deviceDialogLayoutManagerControl;
        LayoutControl _deviceDialogLayoutManager;
        #endregion Controls

        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(
                    typeof(BluetoothDevicesDialog));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.modifyPanel = new System.Windows.Forms.Panel();
            this.itemLabel = new System.Windows.Forms.Label();
            this.modifyPanelPictureBox = new System.Windows.Forms.PictureBox();
            this.adminLoginPictureBox = new System.Windows.Forms.PictureBox();
            this.findServicesButton = new System.Windows.Forms.Button();
            this.remove_sendFile_Button = new System.Windows.Forms.Button();
            this.connect_settings_Button = new System.Windows.Forms.Button();
            this.devicesTreeView = new System.Windows.Forms.TreeView();
            this.modifyPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // modifyPanel
            // 
            this.modifyPanel.BackColor = System.Drawing.Color.DodgerBlue;
            this.modifyPanel.Controls.Add(this.itemLabel);
            this.modifyPanel.Controls.Add(this.modifyPanelPictureBox);
            this.modifyPanel.Controls.Add(this.adminLoginPictureBox);
            this.modifyPanel.Controls.Add(this.findServicesButton);
            this.modifyPanel.Controls.Add(this.remove_sendFile_Button);
            this.modifyPanel.Controls.Add(this.connect_settings_Button);
            this.modifyPanel.Location = new System.Drawing.Point(0, 0);
            this.modifyPanel.Name = "modifyPanel";
            this.modifyPanel.Size = new System.Drawing.Size(320, 56);
            // 
            // itemLabel
            // 
            this.itemLabel.Font = new System.Drawing.Font("Tahoma", 12F,
                                    System.Drawing.FontStyle.Bold);
            this.itemLabel.Location = new System.Drawing.Point(28, 5);
            this.itemLabel.Name = "itemLabel";
            this.itemLabel.Size = new System.Drawing.Size(241, 20);
            this.itemLabel.Text = "Device Options";
            // 
            // modifyPanelPictureBox
            // 
            this.modifyPanelPictureBox.BackColor = System.Drawing.Color.DodgerBlue;
            this.modifyPanelPictureBox.Location = new System.Drawing.Point(10, 5);
            this.modifyPanelPictureBox.Name = "modifyPanelPictureBox";
            this.modifyPanelPictureBox.Size = new System.Drawing.Size(16, 16);
            this.modifyPanelPictureBox.SizeMode =
                System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // adminLoginPictureBox
            // 
            this.adminLoginPictureBox.BackColor = System.Drawing.Color.Snow;
            this.adminLoginPictureBox.Image = ((System.Drawing.Image)(
                resources.GetObject("adminLoginPictureBox.Image")));
            this.adminLoginPictureBox.Location = new System.Drawing.Point(275, 3);
            this.adminLoginPictureBox.Name = "adminLoginPictureBox";
            this.adminLoginPictureBox.Size = new System.Drawing.Size(40, 25);
            this.adminLoginPictureBox.SizeMode =
                System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.adminLoginPictureBox.Click +=
                new System.EventHandler(this.adminLoginPictureBox_Click);
            // 
            // findServicesButton
            // 
            this.findServicesButton.Enabled = false;
            this.findServicesButton.Location = new System.Drawing.Point(205, 29);
            this.findServicesButton.Name = "findServicesButton";
            this.findServicesButton.Size = new System.Drawing.Size(113, 25);
            this.findServicesButton.TabIndex = 5;
            this.findServicesButton.Text = "Find Services";
            this.findServicesButton.Click +=
                new System.EventHandler(this.findServicesButton_Click);
            // 
            // remove_sendFile_Button
            // 
            this.remove_sendFile_Button.Enabled = false;
            this.remove_sendFile_Button.Location = new System.Drawing.Point(104, 29);
            this.remove_sendFile_Button.Name = "remove_sendFile_Button";
            this.remove_sendFile_Button.Size = new System.Drawing.Size(100, 25);
            this.remove_sendFile_Button.TabIndex = 4;
            this.remove_sendFile_Button.Text = "Remove";
            this.remove_sendFile_Button.Click +=
                new System.EventHandler(this.remove_sendFileButton_Click);
            // 
            // connect_settings_Button
            // 
            this.connect_settings_Button.Enabled = false;
            this.connect_settings_Button.Location = new System.Drawing.Point(2, 29);
            this.connect_settings_Button.Name = "connect_settings_Button";
            this.connect_settings_Button.Size = new System.Drawing.Size(100, 25);
            this.connect_settings_Button.TabIndex = 3;
            this.connect_settings_Button.Text = "Disconnect";
            this.connect_settings_Button.Click +=
                new System.EventHandler(this.connectButton_Click);
            // 
            // devicesTreeView
            // 
            this.devicesTreeView.CheckBoxes = true;
            this.devicesTreeView.Location = new System.Drawing.Point(0, 56);
            this.devicesTreeView.Name = "devicesTreeView";
            this.devicesTreeView.ShowLines = false;
            this.devicesTreeView.ShowRootLines = false;
            this.devicesTreeView.Size = new System.Drawing.Size(320, 164);
            this.devicesTreeView.TabIndex = 3;
            this.devicesTreeView.BeforeCollapse +=
                new System.Windows.Forms.TreeViewCancelEventHandler(
                    this.devicesTreeView_BeforeCollapse);
            this.devicesTreeView.AfterSelect +=
                new System.Windows.Forms.TreeViewEventHandler(
                    this.devicesTreeView_AfterSelect);
            // 
            // BluetoothDevicesDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(320, 220);
            this.Controls.Add(this.devicesTreeView);
            this.Controls.Add(this.modifyPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BluetoothDevicesDialog";
            this.Text = "Bluetooth Devices";
            this.modifyPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        public BluetoothDevicesDialog()
        {
            InitializeComponent();

            InitializeMUIStrings();

            if (Program.IsWindowsMobile())
            {
                Menu = mainMenu1;
            }
            else
            {
                FormBorderStyle = FormBorderStyle.FixedDialog;
            }

            MaximizeBox = Program.ShowMaxButton();
            MinimizeBox = Program.ShowMinButton();

            smallListView = new ImageList();
            LoadDeviceImages();
            modifyPanelPictureBox.Image = smallListView.Images[DEVICE_DISCONNECTED_INDEX];
            PopulateDevicesTree();

            SetupLayoutManager();
            AdminLoginControlSetup();

            //Set the Connection Status Callback Function
            SDKBT.LRD_BT_RegisterConnectionStatus(
                        new SDKBT.Connection_Status_Event_Callback(
                            ConnectionStatusCallbackFunction), 0);

            devicesTreeView.AfterCheck +=
                new TreeViewEventHandler(this.devicesTreeView_AfterCheck);

            Program.SetWindowSize(this);
            Program.SetWindowLocation(this);
            Program.ChangeFontHeight(this);
        }

        #region General Functions

        private void InitializeMUIStrings()
        {
            itemLabel.Text = Program.GetString("DEVICE_OPTIONS");
            findServicesButton.Text = Program.GetString("FIND_SERVICES");
            remove_sendFile_Button.Text = Program.GetString("REMOVE");
            connect_settings_Button.Text = Program.GetString("DISCONNECT");
            Text = Program.GetString("BLUETOOTH_DEVICES");
        }

        private void SetupLayoutManager()
        {
            //Set the rubber layout manager to the entire window
            _deviceDialogLayoutManagerControl = new LayoutControl(
                                                    new RubberLayout());
            _deviceDialogLayoutManagerControl.Dock = DockStyle.Fill;

            this.Controls.Add(_deviceDialogLayoutManagerControl);
            _deviceDialogLayoutManagerControl.Controls.Add(modifyPanel);
            _deviceDialogLayoutManagerControl.ContrAdd(modifyPanel);
            _deviceDialogLayoutManagerControl.Controls.Add(devicesTreeView);
            _deviceDialogLayoutManagerControl.ContrAdd(devicesTreeView);

            //Setup the layout manager for items in the modify panel
            _deviceDialogLayoutManager = new LayoutControl(new RubberLayout());
            _deviceDialogLayoutManager.Dock = DockStyle.Fill;
            _deviceDialogLayoutManager.BackColor = System.Drawing.Color.DodgerBlue;

            modifyPanel.Controls.Add(_deviceDialogLayoutManager);
            _deviceDialogLayoutManager.AddControlsToLayout(modifyPanel);
        }

        private void PopulateDevicesTree()
        {
            BT_REMOTE_DEVICE_STATUS remoteStatus = new BT_REMOTE_DEVICE_STATUS();
            Font customFont = new Font("Arial", 10.0f, FontStyle.Bold);

            devicesTreeView.Nodes.Clear();
            this.devicesTreeView.Font = customFont;
            this.devicesTreeView.ImageList = smallListView;

            //Need to add an empty root to expand the tree from
            devicesTreeView.Nodes.Add("");
            devicesTreeView.Nodes[0].ImageIndex = MAX_IMAGE_INDEX;
            devicesTreeView.Nodes[0].SelectedImageIndex = MAX_IMAGE_INDEX;
            InteropMessage.HideCheckBox(devicesTreeView, devicesTreeView.Nodes[0]);
            devicesTreeView.Nodes[0].EnsureVisible();

            //Populate Devices Tree
            UInt32 numPairedDevices = 0;
            BT_DEVICE[] deviceList = new BT_DEVICE[30];
            SDKBT.LRD_BT_GetAllDevices(ref deviceList, ref numPairedDevices);
            UInt32 numServices = 0;
            BT_SERVICE[] serviceList = new BT_SERVICE[MAX_IMAGE_INDEX];
            for(int i = 0; i < numPairedDevices; i++)
            {
                SDKBT.LRD_BT_GetAllRemoteServices(deviceList[i].deviceName,
                                                ref serviceList, ref numServices);
                SDKBT.LRD_BT_GetRemoteDeviceStatus(deviceList[i].deviceName,
                                                    ref remoteStatus);

                devicesTreeView.Nodes[i].Nodes.Add(deviceList[i].deviceName);
                InteropMessage.HideCheckBox(
                            devicesTreeView, devicesTreeView.Nodes[i].Nodes[0]);
                devicesTreeView.Nodes[i].Nodes[0].ImageIndex = (int)remoteStatus.isConnected;
                devicesTreeView.Nodes[i].Nodes[0].SelectedImageIndex = (int)remoteStatus.isConnected;

                //Populate services
                for(int j = 0; j < numServices; j++)
                {
                    devicesTreeView.Nodes[i].Nodes[0].Nodes.Add(
                        serviceList[j].serviceName);
                    devicesTreeView.Nodes[i].Nodes[0].Nodes[j].ImageIndex =
                                                                    BLANK_IMAGE_INDEX;
                    devicesTreeView.Nodes[i].Nodes[0].Nodes[j].SelectedImageIndex =
                                                                    BLANK_IMAGE_INDEX;
                    devicesTreeView.Nodes[i].Nodes[0].Nodes[j].ForeColor = Color.Gray;
                    devicesTreeView.Nodes[i].Nodes[0].Nodes[j].Tag = serviceList[j];
                    if(serviceList[j].isEnabled == 1)
                    {
                        devicesTreeView.Nodes[i].Nodes[0].Nodes[j].Checked = true;
                    }
                    //Check to see if the service is connected
                    if(IsRemoteServiceConnected(ref remoteStatus,
                                                serviceList[j].serviceName))
                    {
                        devicesTreeView.Nodes[i].Nodes[0].Nodes[j].Checked = true;
                        devicesTreeView.Nodes[i].Nodes[0].Nodes[j].ForeColor = Color.Black;
                    }
                }

                //Need to add an empty root to expand the tree from
                devicesTreeView.Nodes.Add("");
                InteropMessage.HideCheckBox(devicesTreeView, devicesTreeView.Nodes[i]);
                devicesTreeView.Nodes[i].ImageIndex = MAX_IMAGE_INDEX;
                devicesTreeView.Nodes[i].SelectedImageIndex = MAX_IMAGE_INDEX;
                devicesTreeView.Nodes[i].Expand();
            }
            if(numPairedDevices > 0)
            {
                devicesTreeView.Nodes.RemoveAt(devicesTreeView.Nodes.Count - 1);
            }
        }

        private bool IsRemoteServiceConnected(
            ref BT_REMOTE_DEVICE_STATUS remoteStatus, string serviceName)
        {
            for(int i = 0; i < remoteStatus.numConnections; i++)
            {
                if(serviceName.Equals(remoteStatus.connectedService[i]) &&
                    (remoteStatus.isInitiatedConnection[i] == 0))
                {
                    return true;
                }
            }
            return false;
        }

        private void LoadDeviceImages()
        {
            smallListView.Images.Add(
                Resources.ProfileDeviceDisconnected);
            smallListView.Images.Add(
                Resources.ProfileDeviceConnected);
        }

        private void AdminLoginControlSetup()
        {
            //Setup the admin login control
            if(GlobalSetting.Instance.getAdminOverride() == 0)
            {
                if(StateClass.Instance.InAdminMode())
                {
                    adminLoginPictureBox.Image = Resources.Unlocked;
                }
                else
                {
                    adminLoginPictureBox.Image = Resources.Locked;
                }

                foreach(Control c in _deviceDialogLayoutManager.Controls)
                {
                    c.Enabled = StateClass.Instance.InAdminMode();
                }

                devicesTreeView.Enabled = StateClass.Instance.InAdminMode();
                itemLabel.Enabled = true;
                adminLoginPictureBox.Enabled = true;
            }
            else
            {
                adminLoginPictureBox.Image = Resources.Unlocked_disabled;
                adminLoginPictureBox.Enabled = false;
            }

            connect_settings_Button.Enabled = false;
            remove_sendFile_Button.Enabled = false;
            findServicesButton.Enabled = false;
        }

        #endregion

        #region Event Handlers
        private void connectButton_Click(object sender, EventArgs e)
        {
            devicesTreeView.AfterCheck -= devicesTreeView_AfterCheck;

            if(connect_settings_Button.Text.Equals(Program.GetString("CONNECT")))
            {
                ConnectButtonPress();
            }
            else if(connect_settings_Button.Text
                        .Equals(Program.GetString("DISCONNECT")))
            {
                DisconnectButtonPress();
            }
            else if(connect_settings_Button.Text
                        .Equals(Program.GetString("SETTINGS")))
            {
                SettingsButtonPress();
            }

            devicesTreeView.AfterCheck += devicesTreeView_AfterCheck;
        }

        private void ConnectButtonPress()
        {
            List<int> connectList = new List<int>();
            List<int> allServicesList = new List<int>();
            for(int i = 0; i < devicesTreeView.SelectedNode.GetNodeCount(false); i++)
            {
                if(devicesTreeView.SelectedNode.Nodes[i].Checked)
                {
                    connectList.Add(i);
                }
                allServicesList.Add(i);
            }
            if(connectList.Count > 0)
            {
                ConnectToServices(connectList);
            }
            else
            {
                ConnectToServices(allServicesList);
            }
        }

        private void ConnectToServices(List<int> indexList)
        {
            for(int i = 0; i < indexList.Count; i++)
            {
                Cursor.Current = Cursors.WaitCursor;
                if(SDKBT.LRD_BT_ServiceConnect(devicesTreeView.SelectedNode.Text,
                            devicesTreeView.SelectedNode.Nodes[indexList[i]].Text) !=
                            LRDBTERR.LRDBTERR_SUCCESS)
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show(Program.GetString("INFO_UNABLE_TO_CONNECT") +
                            " " + devicesTreeView.SelectedNode.Nodes[indexList[i]].Text,
                            Program.GetString("ERROR"));
                    continue;
                }
                devicesTreeView.SelectedNode.Nodes[indexList[i]].ForeColor = Color.Black;
                connect_settings_Button.Text = Program.GetString("DISCONNECT");
                ModifyRemoteServiceState(devicesTreeView.SelectedNode.Text,
                            devicesTreeView.SelectedNode.Nodes[indexList[i]].Text, 1);
                devicesTreeView.SelectedNode.Nodes[indexList[i]].Checked = true;
            }
            Cursor.Current = Cursors.Default;
        }

        private void DisconnectButtonPress()
        {
            Cursor.Current = Cursors.WaitCursor;
            for(int i = 0; i < devicesTreeView.SelectedNode.GetNodeCount(false); i++)
            {
                SDKBT.LRD_BT_ServiceDisconnect(devicesTreeView.SelectedNode.Text,
                    devicesTreeView.SelectedNode.Nodes[i].Text);
                devicesTreeView.SelectedNode.Nodes[i].ForeColor = Color.Gray;
            }
            Cursor.Current = Cursors.Default;
            connect_settings_Button.Text = Program.GetString("CONNECT");

            modifyPanelPictureBox.Image = smallListView.Images[DEVICE_DISCONNECTED_INDEX];
        }

        private void RemoveButtonPress()
        {
            DialogResult removeDevice = MessageBox.Show(
                                            Program.GetString(
                                                     "WARN_REMOVE_DEVICE_CLOSE_CONNECTIONS"),
                                            Program.GetString("WARNING"),
                                            MessageBoxButtons.OKCancel,
                                            MessageBoxIcon.Question,
                                            MessageBoxDefaultButton.Button2);
            if(DialogResult.OK == removeDevice)
            {
                Cursor.Current = Cursors.WaitCursor;

                UInt32 numOfServices = 0;
                BT_SERVICE[] serviceList = new BT_SERVICE[MAX_IMAGE_INDEX];
                SDKBT.LRD_BT_GetAllRemoteServices(devicesTreeView.SelectedNode.Text,
                                ref serviceList, ref numOfServices);

                //If there are any connections we need to disconnect
                //first so they don't get orphaned
                for(int i = 0; i < numOfServices; i++)
                {
                    SDKBT.LRD_BT_ServiceDisconnect(devicesTreeView.SelectedNode.Text,
                                                    serviceList[i].serviceName);
                }
                //Delete the device
                SDKBT.LRD_BT_DeleteDevice(devicesTreeView.SelectedNode.Text);
                devicesTreeView.Nodes.RemoveAt(
                                devicesTreeView.SelectedNode.Parent.Index);
                Cursor.Current = Cursors.Default;
            }
        }

        private void SettingsButtonPress()
        {
            BT_SERVICE bt_Service = new BT_SERVICE();
            SDKBT.LRD_BT_GetRemoteServiceByName(
                            devicesTreeView.SelectedNode.Parent.Text,
                            devicesTreeView.SelectedNode.Text, ref bt_Service);
            using(BluetoothDevicesSettingsDialog bluetoothDevicesSettingsDialog =
                        new BluetoothDevicesSettingsDialog(bt_Service,
                            devicesTreeView.SelectedNode.Parent.Text, true))
            {
                bluetoothDevicesSettingsDialog.ShowDialog();
            }
        }

        private void adminLoginPictureBox_Click(object sender, EventArgs e)
        {
            if(StateClass.Instance.InAdminMode())
            {
                adminLoginPictureBox.Image = Resources.Locked;
                StateClass.Instance.SetAdminMode(
                                    !StateClass.Instance.InAdminMode());
            }
            else
            {
                using(TextInputWindow tempWindow =
                                        new TextInputWindow(
                                                Program.GetString(
                                                "INFO_ENTER_ADMIN_PASSWORD"), "", true,
                                                true))
                {
                    DialogResult tempDlgResult = tempWindow.ShowDialog();
                    if(tempDlgResult == DialogResult.OK)
                    {
                        string enteredPassword = "";
                        tempWindow.GetEditBoxText(ref enteredPassword);
                        if(GlobalSetting.Instance.checkPassword(enteredPassword))
                        {
                            adminLoginPictureBox.Image = Resources.Unlocked;
                            StateClass.Instance.SetAdminMode(
                                        !StateClass.Instance.InAdminMode());
                        }
                        else
                        {
                            MessageBox.Show("Invalid Password.",
                                            Program.GetString("ERROR"));
                        }
                    }
                    else
                    {
                        MessageBox.Show(Program.GetString("INVALID_PASSWORD"),
                                        Program.GetString("ERROR"));
                    }
                }
            }
            AdminLoginControlSetup();
        }

        private void devicesTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            //Selected Node acts as a filter based on whether or not we have a service
            //selected.
            connect_settings_Button.Enabled = false;
            remove_sendFile_Button.Enabled = false;
            findServicesButton.Enabled = false;

            if(devicesTreeView.SelectedNode.SelectedImageIndex <=
                                        DEVICE_CONNECTED_INDEX)
            {
                itemLabel.Text = Program.GetString("DEVICE_OPTIONS");
                connect_settings_Button.Text = Program.GetString("CONNECT");
                remove_sendFile_Button.Text = Program.GetString("REMOVE");
                remove_sendFile_Button.Enabled = true;
                findServicesButton.Show();

                modifyPanelPictureBox.Image =
                    smallListView.Images[DEVICE_DISCONNECTED_INDEX];

                if(SDKBT.LRD_BT_IsBluetoothEnabled() == LRDBTERR.LRDBTERR_SUCCESS)
                {
                    #region Services section optimization
                    connect_settings_Button.Enabled = true;
                    if(devicesTreeView.SelectedNode.Nodes.Count == 0)
                    {
                        findServicesButton.Enabled = true;
                    }

                    BT_REMOTE_DEVICE_STATUS remoteStatus = new BT_REMOTE_DEVICE_STATUS();
                    SDKBT.LRD_BT_GetRemoteDeviceStatus(
                                        devicesTreeView.SelectedNode.Text,
                                        ref remoteStatus);
                    if(remoteStatus.isConnected == 1)
                    {
                        connect_settings_Button.Text = Program.GetString("DISCONNECT");
                        modifyPanelPictureBox.Image =
                        smallListView.Images[DEVICE_CONNECTED_INDEX];
                    }
                    #endregion Services section optimization
                }
            }
            //If the Selected Node is not a device, it is a service
            else if(devicesTreeView.SelectedNode.SelectedImageIndex >
                            DEVICE_CONNECTED_INDEX &&
                    devicesTreeView.SelectedNode.SelectedImageIndex < MAX_IMAGE_INDEX)
            {
                itemLabel.Text = Program.GetString("SERVICE_OPTIONS");
                connect_settings_Button.Text = Program.GetString("SETTINGS");
                remove_sendFile_Button.Text = Program.GetString("SEND_FILE");
                findServicesButton.Hide();

                modifyPanelPictureBox.Image =
                    smallListView.Images[
                            devicesTreeView.SelectedNode.Parent.ImageIndex
                            ];

                BT_SERVICE bt_Service =
                    (BT_SERVICE)devicesTreeView.SelectedNode.Tag;

                switch(bt_Service.serviceType)
                {
                case BT_SERVICE_TYPE.OBEX_SERVER:
                case BT_SERVICE_TYPE.OBEX_FTP_SERVER:
                    connect_settings_Button.Enabled = true;
                    if(SDKBT.LRD_BT_IsBluetoothEnabled() ==
                                            LRDBTERR.LRDBTERR_SUCCESS)
                    {
                        remove_sendFile_Button.Enabled = true;
                        break;
                    }
                    break;
                case BT_SERVICE_TYPE.PROFILE_SERVER:
                    connect_settings_Button.Enabled = true;
                    break;
                default: /*do nothing */
                    break;
                }

            }
        }

        private void devicesTreeView_BeforeCollapse(object sender,
                                                    TreeViewCancelEventArgs e)
        {
            if(e.Node.Parent == null)
            {
                e.Cancel = true;
                devicesTreeView.SelectedNode =
                    e.Node.Nodes[0];
            }
        }

        private void remove_sendFileButton_Click(object sender, EventArgs e)
        {
            if(remove_sendFile_Button.Text.Equals(Program.GetString("REMOVE")))
            {
                RemoveButtonPress();
            }
            if(remove_sendFile_Button.Text.Equals(Program.GetString("SEND_FILE")))
            {
                SendFileButtonPress();
            }
        }

        private void SendFileButtonPress()
        {
            LRDBTERR errorStatus = LRDBTERR.LRDBTERR_SUCCESS;
            BT_REMOTE_DEVICE_STATUS remoteStatus = new BT_REMOTE_DEVICE_STATUS();
            errorStatus = SDKBT.LRD_BT_GetRemoteDeviceStatus(
                                    devicesTreeView.SelectedNode.Parent.Text,
                                    ref remoteStatus);
            if(!IsRemoteServiceConnected(ref remoteStatus,
                    devicesTreeView.SelectedNode.Text))
            {
                errorStatus = SDKBT.LRD_BT_ServiceConnect(
                                            devicesTreeView.SelectedNode.Parent.Text,
                                            devicesTreeView.SelectedNode.Text);
                if(!errorStatus.Equals(LRDBTERR.LRDBTERR_SUCCESS))
                {
                    MessageBox.Show(Program.GetString(
                                            "INFO_UNABLE_COMMUNICATE_REMOTE_DEVICE"),
                                    Program.GetString("ERROR"));
                    return;
                }
            }

            BT_SERVICE bt_Service = new BT_SERVICE();
            SDKBT.LRD_BT_GetRemoteServiceByName(
                            devicesTreeView.SelectedNode.Parent.Text,
                            devicesTreeView.SelectedNode.Text, ref bt_Service);

            using(OpenFileDialog openFileDialog = new OpenFileDialog())
            {
                openFileDialog.InitialDirectory = bt_Service.filePath;
                if(DialogResult.OK == openFileDialog.ShowDialog())
                {
                    switch(bt_Service.serviceType)
                    {
                    case BT_SERVICE_TYPE.OBEX_SERVER:
                        errorStatus = SDKBT.LRD_BT_OBEX_Push(
                                    devicesTreeView.SelectedNode.Parent.Text,
                                    System.IO.Path.GetDirectoryName(
                                            openFileDialog.FileName),
                                    System.IO.Path.GetFileName(
                                            openFileDialog.FileName));
                        break;
                    case BT_SERVICE_TYPE.OBEX_FTP_SERVER:
                        errorStatus = SDKBT.LRD_BT_OBEX_FTP_Push(
                                    devicesTreeView.SelectedNode.Parent.Text,
                                    System.IO.Path.GetDirectoryName(
                                            openFileDialog.FileName),
                                    System.IO.Path.GetFileName(
                                            openFileDialog.FileName));
                        break;
                    }
                    if(!errorStatus.Equals(LRDBTERR.LRDBTERR_SUCCESS))
                    {
                        MessageBox.Show(Program.GetString(
                                                "INFO_UNABLE_SEND_FILE_REMOTE_DEVICE"),
                                        Program.GetString("ERROR"));
                    }
                }
            }
        }

        private void findServicesButton_Click(object sender, EventArgs e)
        {
            using(BluetoothServiceDiscovery bluetoothServiceDiscovery =
                                                new BluetoothServiceDiscovery())
            {
                bluetoothServiceDiscovery.SetSelectedDeviceName(
                                            devicesTreeView.SelectedNode.Text);
                bluetoothServiceDiscovery.ShowDialog();
            }
        }

        private void devicesTreeView_AfterCheck(object sender, TreeViewEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            if(!e.Node.Checked)
            {
                SDKBT.LRD_BT_ServiceDisconnect(e.Node.Parent.Text, e.Node.Text);
                e.Node.ForeColor = Color.Gray;
                // This function blocks but it doesn't take as long as having to
                // repopulate the tree.
                BT_REMOTE_DEVICE_STATUS remoteStatus = new BT_REMOTE_DEVICE_STATUS();
                SDKBT.LRD_BT_GetRemoteDeviceStatus(e.Node.Parent.Text,
                                                    ref remoteStatus);
                if(remoteStatus.isConnected == 0)
                {
                    e.Node.Parent.ImageIndex = DEVICE_DISCONNECTED_INDEX;
                    e.Node.Parent.SelectedImageIndex = DEVICE_DISCONNECTED_INDEX;
                    modifyPanelPictureBox.Image =
                        smallListView.Images[DEVICE_DISCONNECTED_INDEX];
                }
                ModifyRemoteServiceState(e.Node.Parent.Text, e.Node.Text, 0);
                Cursor.Current = Cursors.Default;
            }
            else if(e.Node.Checked)
            {
                LRDBTERR errorStatus =
                    SDKBT.LRD_BT_ServiceConnect(e.Node.Parent.Text, e.Node.Text);
                if(errorStatus == LRDBTERR.LRDBTERR_SUCCESS)
                {
                    e.Node.ForeColor = Color.Black;
                    e.Node.Parent.ImageIndex = DEVICE_CONNECTED_INDEX;
                    e.Node.Parent.SelectedImageIndex = DEVICE_CONNECTED_INDEX;
                    modifyPanelPictureBox.Image =
                                        smallListView.Images[DEVICE_CONNECTED_INDEX];
                    ModifyRemoteServiceState(e.Node.Parent.Text, e.Node.Text, 1);
                }
                else
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show(Program.GetString("INFO_UNABLE_TO_CONNECT_TO") +
                                        " " + e.Node.Text, Program.GetString("ERROR"));
                    e.Node.Checked = false;
                }
            }
            devicesTreeView.SelectedNode = e.Node;
            Cursor.Current = Cursors.Default;
        }

        private void ModifyRemoteServiceState(string deviceName,
                                                string serviceName, UInt32 isEnabled)
        {
            BT_SERVICE t_Service = new BT_SERVICE();
            SDKBT.LRD_BT_GetRemoteServiceByName(deviceName, serviceName, ref t_Service);
            t_Service.isEnabled = isEnabled;
            SDKBT.LRD_BT_ModifyRemoteServiceByName(deviceName, serviceName, t_Service);
        }
        #endregion Event Handlers

        private void ConnectionStatusCallbackFunction(BT_CONNECTION_STATUS results,
            UInt32 CallbackParameter)
        {
            if(IsDisposed) { return; }
            this.BeginInvoke(
                new ConnectionStatusCallbackFunctionHelperDelegate(
                    ConnectionStatusCallbackFunctionHelper),
                    results);
        }

        delegate void ConnectionStatusCallbackFunctionHelperDelegate(
            BT_CONNECTION_STATUS results);
        private void ConnectionStatusCallbackFunctionHelper(BT_CONNECTION_STATUS results)
        {
            //deviceTreeViewItem is the item in the UI that was changed
            int deviceTreeViewItem = -1;

            for(int i = 0; i < devicesTreeView.GetNodeCount(false); i++)
            {
                if(devicesTreeView.Nodes[i].Nodes[0].Text.Equals(
                                                        results.status.deviceName))
                {
                    deviceTreeViewItem = i;
                    break;
                }
            }

            //we need to set the image when someone else connects
            if(deviceTreeViewItem != -1)
            {
                if((results.statusChange == BT_STATUS_CHANGE.BT_PROFILE_CONNECTED) ||
                    (results.statusChange == BT_STATUS_CHANGE.BT_PROFILE_RECONNECTED))
                {
                    devicesTreeView.Nodes[deviceTreeViewItem].Nodes[0].ImageIndex =
                                                                DEVICE_CONNECTED_INDEX;
                    devicesTreeView.Nodes[deviceTreeViewItem].Nodes[
                                    0].SelectedImageIndex = DEVICE_CONNECTED_INDEX;
                }
                else if(results.status.isConnected == 0)
                {
                    devicesTreeView.Nodes[deviceTreeViewItem].Nodes[0].ImageIndex =
                                                                DEVICE_DISCONNECTED_INDEX;
                    devicesTreeView.Nodes[deviceTreeViewItem].Nodes[
                                    0].SelectedImageIndex = DEVICE_DISCONNECTED_INDEX;
                }
            }
        }
    }
}

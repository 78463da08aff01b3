using System;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using LCMManaged.Properties;
using System.Text;
using Taldavia.Bluetooth;

namespace LCMManaged.Bluetooth
{
    /// <summary>
    /// Bluetooth inquiry window.  This window is opened when the pair button is clicked in the
    /// device window.  It will search for nearby remote Bluetooth devices, and ask the user
    /// to pair with a chosen device if pairing is not already complete.
    /// </summary>
    public class BluetoothInquiry : Form
    {

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.ListView inquiryListView;
        private System.Windows.Forms.Button selectButton;
        private System.Windows.Forms.ProgressBar inquiryProgressBar;
        private System.Windows.Forms.Button refreshBtn;
        private System.Windows.Forms.TextBox statusTextBox;
        private LayoutManager.LayoutControl _scanDialogLayoutManagerControl;
        private System.Threading.Timer inquiryTimer;
        private System.Windows.Forms.ImageList largeItemList;

        /// <summary>
        /// Number of scan results already added to the list. Each callback reports the whole result
        /// array so far, so only entries from this index on are new. A rescan resets it to zero.
        /// </summary>
        private uint inquiryItemCount = 0;
        private SDKBT.BT_INQUIRY_RESULT inquiryResult;
        private bool isBondingSuccessful = false;

        /// <summary>
        /// The inquiry timeout in seconds. 
        /// </summary>
        private const int inquiryTimeout = 15;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.inquiryListView = new System.Windows.Forms.ListView();
            this.selectButton = new System.Windows.Forms.Button();
            this.inquiryProgressBar = new System.Windows.Forms.ProgressBar();
            this.refreshBtn = new System.Windows.Forms.Button();
            this.statusTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // inquiryListView
            // 
            this.inquiryListView.Location = new System.Drawing.Point(3, 32);
            this.inquiryListView.Name = "inquiryListView";
            this.inquiryListView.Size = new System.Drawing.Size(314, 158);
            this.inquiryListView.TabIndex = 0;
            this.inquiryListView.View = System.Windows.Forms.View.List;
            this.inquiryListView.SelectedIndexChanged += new System.EventHandler(this.inquiryListView_SelectedIndexChanged);
            // 
            // selectButton
            // 
            this.selectButton.Enabled = false;
            this.selectButton.Location = new System.Drawing.Point(250, 193);
            this.selectButton.Name = "selectButton";
            this.selectButton.Size = new System.Drawing.Size(65, 24);
            this.selectButton.TabIndex = 2;
            this.selectButton.Text = "Pair";
            this.selectButton.Click += new System.EventHandler(this.selectButton_Click);
            // 
            // inquiryProgressBar
            // 
            this.inquiryProgressBar.Location = new System.Drawing.Point(3, 196);
            this.inquiryProgressBar.Name = "inquiryProgressBar";
            this.inquiryProgressBar.Size = new System.Drawing.Size(175, 20);
            // 
            // refreshBtn
            // 
            this.refreshBtn.Location = new System.Drawing.Point(183, 193);
            this.refreshBtn.Name = "refreshBtn";
            this.refreshBtn.Size = new System.Drawing.Size(65, 24);
            this.refreshBtn.TabIndex = 3;
            this.refreshBtn.Text = "Rescan";
            this.refreshBtn.Click += new System.EventHandler(this.refreshBtn_Click);
            // 
            // statusTextBox
            // 
            this.statusTextBox.Location = new System.Drawing.Point(3, 3);
            this.statusTextBox.Name = "statusTextBox";
            this.statusTextBox.ReadOnly = true;
            this.statusTextBox.Size = new System.Drawing.Size(314, 23);
            this.statusTextBox.TabIndex = 5;
            this.statusTextBox.Text = "Finding Devices. Please Wait...";
            // 
            // BluetoothInquiry
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Silver;
            this.ClientSize = new System.Drawing.Size(320, 220);
            this.Controls.Add(this.statusTextBox);
            this.Controls.Add(this.refreshBtn);
            this.Controls.Add(this.inquiryProgressBar);
            this.Controls.Add(this.selectButton);
            this.Controls.Add(this.inquiryListView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BluetoothInquiry";
            this.Text = "Bluetooth Scan";
            this.Load += new System.EventHandler(this.BluetoothInquiry_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.BluetoothInquiry_Closing);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// Constructor Method for the Bluetooth inquiry window.  This method
        /// sets up the GUI and starts a background scan for remote devices.
        /// </summary>

        private int timerCount = 1;
        /// <summary>
        /// Set false when an inquiry starts; the inquiry callback then sets it from the completion
        /// flag of the latest batch. While it is true, Pair and Closing do not cancel a scan.
        /// </summary>
        private bool isInquiryComplete = true;

        /// <summary>
        /// Builds the designer controls and localized text first; the image list and layout manager
        /// are then set up over them, and the shared Program sizing and font helpers run last.
        /// </summary>
        public BluetoothInquiry()
        {
            InitializeComponent();
            InitializeMUIStrings();

            // Windows Mobile gets the main menu; elsewhere the borderless designer style is
            // replaced with a fixed dialog border.
            if (Program.IsWindowsMobile())
            {
                this.Menu = this.mainMenu1;
            }
            else
            {
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            }

            this.inquiryResult = new SDKBT.BT_INQUIRY_RESULT();
            this.MaximizeBox = Program.ShowMaxButton();
            this.MinimizeBox = Program.ShowMinButton();
            InitializeImageList();
            SetupLayoutManager();
            Program.SetWindowSize(this);
            Program.SetWindowLocation(this);
            Program.ChangeFontHeight(this);
            
        }

        /// <summary>
        /// Initializes the MUI strings
        /// </summary>
        private void InitializeMUIStrings()
        {
            this.selectButton.Text = Program.GetString("PAIR");
            this.refreshBtn.Text = Program.GetString("RESCAN");
            this.statusTextBox.Text = Program.GetString("INFO_FINDING_DEVICES");
            this.Text = Program.GetString("BLUETOOTH_SCAN");
        }

        /// <summary>
        /// Sets up and starts the layout manager.
        /// </summary>
        private void SetupLayoutManager()
        {
            this._scanDialogLayoutManagerControl = new LayoutManager.LayoutControl(new LayoutManager.RubberLayout());
            this._scanDialogLayoutManagerControl.Dock = DockStyle.Fill;
            this._scanDialogLayoutManagerControl.BackColor = Color.Silver;
            this.Controls.Add(_scanDialogLayoutManagerControl);
            this._scanDialogLayoutManagerControl.AddControlsToLayout(this);
            this.Size = new Size(Program.GetWorkingAreaWidth(), Program.GetWorkingAreaHeight());
        }

        /// <summary>
        /// Create an imagelist of all the images that can be seen between the different devices found.
        /// </summary>
        private void InitializeImageList()
        {
            // The order of these images fixes the ImageIndex values set in
            // InquiryCallbackFunction: 0 unknown, 1 desktop, 2 laptop, 3 phone, 4 headset with
            // mic, 5 keyboard and mouse. Reordering changes which icon a device gets.
            this.largeItemList = new ImageList();
            this.largeItemList.Images.Add(Resources.Unknown_Device);
            this.largeItemList.Images.Add(Resources.Desktop);
            this.largeItemList.Images.Add(Resources.Laptop);
            this.largeItemList.Images.Add(Resources.Phone);
            this.largeItemList.Images.Add(Resources.Headset_Mic);
            this.largeItemList.Images.Add(Resources.Keyboard_Mouse);
            this.largeItemList.Images.Add(Resources.Keyboard);
            this.largeItemList.Images.Add(Resources.Mouse);
            this.largeItemList.Images.Add(Resources.Headset);
            this.largeItemList.Images.Add(Resources.Network);
            this.largeItemList.Images.Add(Resources.Serial_Port);
            this.largeItemList.Images.Add(Resources.Transfer);

            this.inquiryListView.LargeImageList = this.largeItemList;
            this.inquiryListView.SmallImageList = this.largeItemList;
        }

        /// <summary>
        /// Start a Bluetooth scan automatically after the GUI starts
        /// </summary>
        private void BluetoothInquiry_Load(object sender, EventArgs e)
        {
            // The handler ignores its sender and arguments, so nulls are enough here.
            refreshBtn_Click(null, null);
        }

        /// <summary>
        /// Callback function used during Bluetooth remote device scanning.
        /// This method adds found remote devices to the list and updates
        /// the timer / progress bar when scanning is complete.
        /// </summary>
        private void InquiryCallbackFunction(SDKBT.BT_INQUIRY_RESULTS inquiry_results, uint CallbackParameter)
        {
            // Example: a first callback with numDevices 2 adds entries 0 and 1, and a later one
            // with 5 adds only 2, 3 and 4.
            while (inquiryItemCount < inquiry_results.numDevices)
            {
                ListViewItem item = new ListViewItem(inquiry_results.results[inquiryItemCount].deviceName);
                // A device with no name is listed by its address in lowercase hex.
                if (inquiry_results.results[inquiryItemCount].deviceName.Equals(""))
                {
                    item.Text = ByteArrayToString(inquiry_results.results[inquiryItemCount].deviceAddress.address);
                }

                // Pair reads the whole result back from Tag.
                item.Tag = inquiry_results.results[inquiryItemCount];
                item.ImageIndex = 0;

                // Mask out the device type from the classOfDevice field
                uint ClassOfDevice = BitConverter.ToUInt32(new byte[] { inquiry_results.results[inquiryItemCount].deviceClass.deviceClass0,
                                                                        inquiry_results.results[inquiryItemCount].deviceClass.deviceClass1,
                                                                        inquiry_results.results[inquiryItemCount].deviceClass.deviceClass2,
                                                                        inquiry_results.results[inquiryItemCount].deviceClass.reserved }, 0);
                // Do bitwise comparisons to retrieve the major device class
                if ((ClassOfDevice & 0x0F00) == 0x0100) // Computer
                {
                    // 0x010F keeps the computer bit and bits 0-3, which separates desktop (0x04)
                    // from laptop (0x0C). Other computer types keep index 0.
                    if ((ClassOfDevice & 0x010F) == 0x0104) // Desktop
                    {
                        item.ImageIndex = 1;
                    }
                    if ((ClassOfDevice & 0x010F) == 0x010C) // Laptop
                    {
                        item.ImageIndex = 2;
                    }
                }
                else if ((ClassOfDevice & 0x0F00) == 0x0200) // Phone
                {
                    item.ImageIndex = 3;
                }
                else if ((ClassOfDevice & 0x0F00) == 0x0400) // Audio / Video
                {
                    item.ImageIndex = 4;
                }
                else if ((ClassOfDevice & 0x0F00) == 0x0500) // Peripheral
                {
                    item.ImageIndex = 5;
                }

                // item is declared inside the loop, so each queued delegate adds its own item.
                inquiryListView.BeginInvoke(new Action(delegate
                {
                    this.inquiryListView.Items.Add(item);
                }));

                inquiryItemCount++;
            }

            // Records the completion flag and tests it in one step. A value of 1 marks the final
            // callback of the scan.
            if (isInquiryComplete = (inquiry_results.inquiryComplete == 1))
            {
                // Stops the progress ticks before the bar is set to full and Rescan is enabled
                // again.
                inquiryTimer.Dispose();
                inquiryProgressBar.BeginInvoke(new Action(delegate
                {
                    this.inquiryProgressBar.Value = 100;
                }));
                refreshBtn.BeginInvoke(new Action(delegate
                {
                    this.refreshBtn.Enabled = true;
                }));
                statusTextBox.BeginInvoke(new Action(delegate
                {
                    this.statusTextBox.Text = Program.GetString("INFO_SCAN_COMPLETE");
                }));
            }

        }

        /// <summary>
        /// Converts the byte array into a string.
        /// </summary>
        public string ByteArrayToString(byte[] ba)
        {
            // Two hex characters per byte. Example: { 0x0A, 0xFF } gives "0aff".
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        /// <summary>
        /// Load the pair device window
        /// </summary>
        private void selectButton_Click(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            // A scan still running is stopped before bonding starts.
            if (!isInquiryComplete)
            {
                inquiryProgressBar.Value = 100;
                inquiryTimer.Dispose();
                SDKBT.LRD_BT_InquiryCancel();
            }

            //updating status in working area.

            statusTextBox.Text = Program.GetString("INFO_PAIRING");

            // The Tag holds the BT_INQUIRY_RESULT stored by the callback.
            this.inquiryResult = ((SDKBT.BT_INQUIRY_RESULT)inquiryListView.FocusedItem.Tag);

            // If bonding cannot start, the window closes; Closing then sets Cancel because no
            // bonding succeeded. Otherwise the outcome arrives in bondingResultCallbackFunction.
            if (SDKBT.LRDBTERR.LRDBT_FAIL == SDKBT.LRD_BT_BondingStartBDADDR(this.inquiryResult.deviceAddress, new SDKBT.Bonding_Result_Event_Callback(bondingResultCallbackFunction), 0))
            {
                this.Close();
            }


        }

        /// <summary>
        /// Progress bar timer task.  Updates the progress bar based on the
        /// inquiry timeout.
        /// </summary>
        private void InquiryTimerTask(object ProgressBar)
        {
            System.Windows.Forms.ProgressBar progressBar = (System.Windows.Forms.ProgressBar)ProgressBar;
            // Ticks come every 1000 ms from 0 s with timerCount reset to 1, so tick n shows 6 * (n
            // + 2). That is 12 at 0 s and 96 at 14 s; at 15 s the 102 is clamped, so the bar fills
            // over inquiryTimeout.
            int value = (6 * (++timerCount));

            // ProgressBar.Value above Maximum (100 by default) throws.
            if (value > 100)
            {
                value = 100;
            }

            // The timer runs on a thread-pool thread, so the new value is applied on the UI
            // thread.
            progressBar.BeginInvoke(new Action(delegate
            {
                progressBar.Value = value;
            }));


        }

        /// <summary>
        /// Start bluetooth inquiry
        /// </summary>
        private void refreshBtn_Click(object sender, EventArgs e)
        {
            // Resets the bar, the tick count and the result index so a new scan starts from zero.
            inquiryProgressBar.Value = 0;
            this.timerCount = 1;
            this.inquiryItemCount = 0;
            inquiryListView.Clear();
            // Rescan stays disabled until a callback reports the scan complete or pairing fails,
            // or the scan fails to start.
            refreshBtn.Enabled = false;

            SDKBT.Inquiry_Event_Callback inquiryCallback = new SDKBT.Inquiry_Event_Callback(InquiryCallbackFunction);
            // The progress timer starts only if the inquiry started.
            if (SDKBT.LRDBTERR.LRDBT_SUCCESS == SDKBT.LRD_BT_InquiryStart(SDKBT.BT_INQUIRY_MODE.BT_INQUIRE_REGULAR, inquiryTimeout, inquiryCallback, 0))
            {
                isInquiryComplete = false;
                statusTextBox.Text = Program.GetString("INFO_FINDING_DEVICES");

                TimerCallback timerCallback = new TimerCallback(InquiryTimerTask);
                // First tick immediately, then every second; the progress bar is passed as the
                // timer state.
                inquiryTimer = new System.Threading.Timer(timerCallback, inquiryProgressBar, 0, 1000);
            }
            else
            {
                refreshBtn.Enabled = true;
            }

        }

        /// <summary>
        /// If an item is selected in the list, enable the pair button.
        /// </summary>
        private void inquiryListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            selectButton.Enabled = (inquiryListView.SelectedIndices.Count != 0);
        }

        /// <summary>
        /// Callback method from pairing method.  If pairing is sucessful,
        /// adds remote service record to registry and closes the window.  On failure, a message is
        /// shown and scanning is re-enabled.
        /// </summary>
        private void bondingResultCallbackFunction(SDKBT.BT_BONDING_RESULT results, uint CallbackParameter)
        {
            Cursor.Current = Cursors.Default;
            // A bondingResult of 0 means success.
            if (results.bondingResult == 0)
            {
                // Set before Close so Closing returns DialogResult.OK.
                this.isBondingSuccessful = true;
                uint num_sdp_results = this.inquiryResult.servicesResult.numSDPResults;
                //Update the device name for the correct serial number in the list
                this.inquiryResult.deviceName = results.btDevice.deviceName;

                // Services come from the inquiry's SDP results, not from the bonding result.
                if (num_sdp_results > 0)
                {
                    AddRemoteServiceToRegistry();
                }

                // Close is queued to the UI thread.
                base.BeginInvoke(new Action(delegate { this.Close(); }));
            }
            else
            {
                MessageBox.Show(Program.GetString("INFO_UNABLE_TO_PAIR"), Program.GetString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1);
                refreshBtn.BeginInvoke(new Action(delegate
                {
                    refreshBtn.Enabled = true;
                }));
                statusTextBox.BeginInvoke(new Action(delegate
                {
                    statusTextBox.Text = Program.GetString("WARN_PAIRING_FAILED");
                }));
            }
        }

        /// <summary>
        /// Gets the inquiry result object.
        /// </summary>
        public SDKBT.BT_INQUIRY_RESULT InquiryResult
        {
            get
            {
                return inquiryResult;
            }
        }

        /// <summary>
        /// Add remote service record to registry.
        /// </summary>
        private void AddRemoteServiceToRegistry()
        {
            // One struct is reused; only serviceType changes between the services passed by ref.
            SDKBT.BT_SERVICE service = new SDKBT.BT_SERVICE();
            // Types already stored for the device are skipped, so bonding a paired device again
            // keeps one entry per service.
            SDKBT.BT_SERVICE[] storedServices = new SDKBT.BT_SERVICE[20];
            uint numStoredServices = 0;
            SDKBT.LRD_BT_GetAllRemoteServices(this.inquiryResult.deviceName, ref storedServices, ref numStoredServices);

            for (int i = 0; i < this.inquiryResult.servicesResult.numSDPResults; i++)
            {
                service.serviceType = (SDKBT.BT_SERVICE_TYPE)this.inquiryResult.servicesResult.serviceResults[i].serviceUUID;
                if (Array.FindIndex(storedServices, 0, (int)numStoredServices, s => s.serviceType == service.serviceType) >= 0) continue;

                // Only the service types listed here are registered. Other UUIDs are skipped.
                switch (service.serviceType)
                {
                    case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_SPP:
                    case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_DIRECT_PRINTING:
                    case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_DIRECT_PRINTING_REFERENCE_OBJECTS:
                    case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_HEADSET:
                    case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_A2DP_SINK:
                    case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_PANU:
                    case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_NAP:
                    case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_GN:
                    case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_HANDSFREE:
                    case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_HID:
                    case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_HEADSET_INBOUND:
                        SDKBT.LRD_BT_AddRemoteService(this.inquiryResult.deviceName, ref service);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Stop inquiry if in progress when window is closing.
        /// </summary>
        private void BluetoothInquiry_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!isInquiryComplete)
            {
                inquiryTimer.Dispose();
                SDKBT.LRD_BT_InquiryCancel();
            }

            // Closing runs on every close, so the result is OK only after a successful bonding and
            // Cancel otherwise.
            DialogResult = isBondingSuccessful ? System.Windows.Forms.DialogResult.OK : System.Windows.Forms.DialogResult.Cancel;
        }
    }
}

/*
 * A Windows Forms user control that shows Bluetooth on/off and discoverable check boxes and
 * buttons that open device, scan and local-services dialogs, driving the radio through SDKBT
 * calls. The constructor builds the controls, swaps in localized texts, then enables them from the
 * module state. Checking Discoverable starts a one-second System.Threading.Timer whose pool-thread
 * callback counts _timerCount down and posts label changes to the UI thread with BeginInvoke. At
 * zero it unchecks the box, whose handler turns discoverability off and resets the count;
 * _timerCount and _discoveryTimer are shared between those paths.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Taldavia.Bluetooth;
using LCMManaged.Bluetooth;

namespace LCMManaged
{
    public class BluetoothConfigurationControlLS : UserControl
    {
        #region Class Instance Variables

        /// <summary>
        /// Seconds left in the discoverable countdown; it starts at _discoveryTimeout and is reset
        /// to it whenever discoverability ends.
        /// </summary>
        private int _timerCount = _discoveryTimeout;
        private const int _discoveryTimeout = 60;

        #endregion
        #region Constructor, Destructor
        public BluetoothConfigurationControlLS()
        {
            InitializeComponent();

            InitializeMUIStrings();
            
            InitializeControls();
        }
        #endregion
        #region UI Membrs

        private System.ComponentModel.IContainer components;
        private Panel ConfigBtControlPanel;
        private Button ConfigBTScanbutton;
        private CheckBox ConfigBTEnable;
        private Button ConfigBTManagebutton;
        private CheckBox ConfigBTDiscover;
        private Button localServicesButton;
        private System.Threading.Timer _discoveryTimer;

        protected override void Dispose(bool disposing)
        {
            // If the window is closed while the timer is running, we need to stop it since 
            // the callback function references controls in the windows which, after closing, have been disposed of
            if (disposing && _discoveryTimer != null)
            {
                _discoveryTimer.Dispose();
            }
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.ConfigBtControlPanel = new System.Windows.Forms.Panel();
            this.localServicesButton = new System.Windows.Forms.Button();
            this.ConfigBTScanbutton = new System.Windows.Forms.Button();
            this.ConfigBTEnable = new System.Windows.Forms.CheckBox();
            this.ConfigBTManagebutton = new System.Windows.Forms.Button();
            this.ConfigBTDiscover = new System.Windows.Forms.CheckBox();
            this.ConfigBtControlPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ConfigBtControlPanel
            // 
            this.ConfigBtControlPanel.BackColor = System.Drawing.Color.White;
            this.ConfigBtControlPanel.Controls.Add(this.localServicesButton);
            this.ConfigBtControlPanel.Controls.Add(this.ConfigBTScanbutton);
            this.ConfigBtControlPanel.Controls.Add(this.ConfigBTEnable);
            this.ConfigBtControlPanel.Controls.Add(this.ConfigBTManagebutton);
            this.ConfigBtControlPanel.Controls.Add(this.ConfigBTDiscover);
            this.ConfigBtControlPanel.Location = new System.Drawing.Point(0, 0);
            this.ConfigBtControlPanel.Name = "ConfigBtControlPanel";
            this.ConfigBtControlPanel.Size = new System.Drawing.Size(240, 89);
            // 
            // localServicesButton
            // 
            this.localServicesButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.localServicesButton.BackColor = System.Drawing.Color.Silver;
            this.localServicesButton.Enabled = false;
            this.localServicesButton.Location = new System.Drawing.Point(3, 56);
            this.localServicesButton.Name = "localServicesButton";
            this.localServicesButton.Size = new System.Drawing.Size(95, 27);
            this.localServicesButton.TabIndex = 11;
            this.localServicesButton.Text = "Local Services";
            this.localServicesButton.Click += new System.EventHandler(this.localServicesButton_Click);
            // 
            // ConfigBTScanbutton
            // 
            this.ConfigBTScanbutton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.ConfigBTScanbutton.BackColor = System.Drawing.Color.Silver;
            this.ConfigBTScanbutton.Enabled = false;
            this.ConfigBTScanbutton.Location = new System.Drawing.Point(174, 56);
            this.ConfigBTScanbutton.Name = "ConfigBTScanbutton";
            this.ConfigBTScanbutton.Size = new System.Drawing.Size(61, 27);
            this.ConfigBTScanbutton.TabIndex = 10;
            this.ConfigBTScanbutton.Text = "Scan";
            this.ConfigBTScanbutton.Click += new System.EventHandler(this.ConfigBTScanbutton_Click);
            // 
            // ConfigBTEnable
            // 
            this.ConfigBTEnable.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.ConfigBTEnable.BackColor = System.Drawing.Color.DodgerBlue;
            this.ConfigBTEnable.Enabled = false;
            this.ConfigBTEnable.ForeColor = System.Drawing.Color.Snow;
            this.ConfigBTEnable.Location = new System.Drawing.Point(0, 0);
            this.ConfigBTEnable.Name = "ConfigBTEnable";
            this.ConfigBTEnable.Size = new System.Drawing.Size(240, 20);
            this.ConfigBTEnable.TabIndex = 7;
            this.ConfigBTEnable.Text = "Bluetooth (On/Off)";
            // 
            // ConfigBTManagebutton
            // 
            this.ConfigBTManagebutton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.ConfigBTManagebutton.BackColor = System.Drawing.Color.Silver;
            this.ConfigBTManagebutton.Enabled = false;
            this.ConfigBTManagebutton.Location = new System.Drawing.Point(104, 56);
            this.ConfigBTManagebutton.Name = "ConfigBTManagebutton";
            this.ConfigBTManagebutton.Size = new System.Drawing.Size(64, 27);
            this.ConfigBTManagebutton.TabIndex = 9;
            this.ConfigBTManagebutton.Text = "Devices";
            this.ConfigBTManagebutton.Click += new System.EventHandler(this.ConfigBTManagebutton_Click);
            // 
            // ConfigBTDiscover
            // 
            this.ConfigBTDiscover.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ConfigBTDiscover.Enabled = false;
            this.ConfigBTDiscover.Location = new System.Drawing.Point(7, 30);
            this.ConfigBTDiscover.Name = "ConfigBTDiscover";
            this.ConfigBTDiscover.Size = new System.Drawing.Size(230, 20);
            this.ConfigBTDiscover.TabIndex = 8;
            this.ConfigBTDiscover.Text = "Discoverable";
            this.ConfigBTDiscover.CheckedChanged += new System.EventHandler(ConfigBTDiscover_CheckStateChanged);
            // 
            // BluetoothConfigurationControlLS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.ConfigBtControlPanel);
            this.Name = "BluetoothConfigurationControlLS";
            this.Size = new System.Drawing.Size(240, 89);
            this.ConfigBtControlPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        #region Local Methods
        private void InitializeMUIStrings()
        {
            localServicesButton.Text = Program.GetString("LOCAL_SERVICES");
            ConfigBTScanbutton.Text = Program.GetString("SCAN");
            // Only On and Off are localized; the word Bluetooth stays literal, giving for example
            // "Bluetooth (On/Off)".
            ConfigBTEnable.Text = "Bluetooth (" + Program.GetString("ON") + "/" + Program.GetString("OFF") + ")";
            ConfigBTManagebutton.Text = Program.GetString("DEVICES");
            ConfigBTDiscover.Text = Program.GetString("DISCOVERABLE");
        }
        private void InitializeControls()
        {
            SDKBT.BT_MODULE_STATE moduleState;

            // While the module reports INITIALIZING, every control keeps the disabled state set in
            // InitializeComponent.
            moduleState = Bluetooth.BluetoothStatusManager.Instance.GetStatus().moduleState;
            if (moduleState != SDKBT.BT_MODULE_STATE.INITIALIZING)
            {
                // A NO_ERROR result is taken to mean the radio is already on, so the box starts
                // checked and scanning and discoverability become available.
                if (SDKBT.LRD_BT_IsBluetoothEnabled() == SDKBT.LRDBTERR.NO_ERROR)
                {
                    ConfigBTEnable.Checked = true;
                    ConfigBTScanbutton.Enabled = true;
                    ConfigBTDiscover.Enabled = true;
                }

                ConfigBTEnable.Enabled = true;
                ConfigBTManagebutton.Enabled = true;
                localServicesButton.Enabled = true;
            }

            // The handler is attached only after the initial Checked value is set, so showing the
            // current state does not call LRD_BT_EnableBluetooth again.
            ConfigBTEnable.CheckStateChanged += new System.EventHandler(this.ConfigBTEnable_CheckStateChanged);
        }

        private void DiscoveryTimerTask(object DiscoveryCheckBox)
        {
            
            {
                CheckBox discoveryCheckbox = (CheckBox)DiscoveryCheckBox;

                // The countdown is decremented here on the pool thread, where the check below reads
                // it, and the queued UI action shows that value; the first tick fires at once and
                // shows 59, not 60.
                int count = --_timerCount;
                // The captured local count fixes the number shown by this tick, even if
                // _timerCount changes before the UI thread runs the action.
                discoveryCheckbox.BeginInvoke(new Action(() => { discoveryCheckbox.Text = Program.GetString("DISCOVERABLE_FOR") + count + " " + Program.GetString("SECONDS"); }));
                
                // With a due time of 0 and a 1000 ms period, ticks at 0 s, 1 s and so on show 59,
                // 58 and so on, so zero is reached about 59 seconds after the start.
                if (_timerCount == 0)
                {
                    _discoveryTimer.Dispose();
                    discoveryCheckbox.BeginInvoke(new Action(() => { discoveryCheckbox.Text = Program.GetString("DISCOVERABLE"); }));
                    // Unchecking on the UI thread raises CheckedChanged, which runs the off branch
                    // of ConfigBTDiscover_CheckStateChanged and asks the radio for NONE mode.
                    discoveryCheckbox.BeginInvoke(new Action(() => { discoveryCheckbox.Checked = false; }));
                    _timerCount = _discoveryTimeout;
                }
            }

        }
        #endregion

        #region External Methods
        
        /// <summary>
        /// Returns the inner panel that holds all the controls, so a caller can place that panel
        /// itself.
        /// </summary>
        public Panel GetBluetoothPanel()
        {
            return ConfigBtControlPanel;
        }

        #endregion

        #region UI Event Handlers
        private void ConfigBTManagebutton_Click(object sender, EventArgs e)
        {
            using (BluetoothDevicesDialog hBDialog = new BluetoothDevicesDialog())
            {
                hBDialog.ShowDialog();
            }
        }
        private void ConfigBTEnable_CheckStateChanged(object sender, EventArgs e)
        {
            SDKBT.LRDBTERR hResult;

            // The wait cursor covers the native calls and is reset before the message box, so the
            // warning is not shown under a busy cursor.
            Cursor.Current = Cursors.WaitCursor;
            if (ConfigBTEnable.Checked == true)
            {
                hResult = SDKBT.LRD_BT_EnableBluetooth();
                if (hResult == SDKBT.LRDBTERR.NO_ERROR)
                {
                    SDKBT.LRD_BT_RegisterWithStack();
                    ConfigBTScanbutton.Enabled = true;
                    ConfigBTDiscover.Enabled = true;
                }
                else
                {
                    Cursor.Current = Cursors.Default;
                    MessageBox.Show(Program.GetString("INFO_UNABLE_ENABLE_BLUETOOTH"), Program.GetString("ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    // Unchecking here raises this handler again, now in its off branch, which
                    // deregisters, disables the radio and disables Scan and Discoverable.
                    ConfigBTEnable.Checked = false;

                }
            }
            else
            {
                if (ConfigBTDiscover.Checked == true)
                {
                    // Clearing Discoverable first runs its handler, which ends discoverability and
                    // stops the countdown before the radio is switched off.
                    ConfigBTDiscover.Checked = false;
                }
                SDKBT.LRD_BT_DeregisterWithStack();
                SDKBT.LRD_BT_DisableBluetooth();

                ConfigBTScanbutton.Enabled = false;
                ConfigBTEnable.Checked = false;
                ConfigBTDiscover.Enabled = false;
            }            
                Cursor.Current = Cursors.Default;        
        }
        
        private void ConfigBTScanbutton_Click(object sender, EventArgs e)
        {
            using (BluetoothInquiry hBluetoothInquiry = new BluetoothInquiry())
            {
                DialogResult hDialogResult = hBluetoothInquiry.ShowDialog();

                if (hDialogResult == DialogResult.OK)
                {
                    // When the chosen device came back with no SDP results, a service discovery
                    // window opens non-modally for that device name. Otherwise the Devices dialog
                    // opens through the same handler as the Devices button.
                    if (hBluetoothInquiry.InquiryResult.servicesResult.numSDPResults == 0)
                    {
                        BluetoothServiceDiscovery hBluetoothServiceDiscovery = new BluetoothServiceDiscovery(true);
                        hBluetoothServiceDiscovery.SetSelectedDeviceName(hBluetoothInquiry.InquiryResult.deviceName);
                        hBluetoothServiceDiscovery.Show();
                    }
                    else
                    {
                        ConfigBTManagebutton_Click(null, null);
                    }
                }
            }
        }
 
        private void localServicesButton_Click(object sender, EventArgs e)
        {
            using(BluetoothLocalServicesDialog hLocalServicesDialog = new BluetoothLocalServicesDialog())
            {
                hLocalServicesDialog.ShowDialog();
            }
        }
        private void ConfigBTDiscover_CheckStateChanged(object sender, EventArgs e)
        {            
            if (ConfigBTDiscover.Checked == true)
            {
                // The radio is asked for _discoveryTimeout seconds, the length of the on-screen
                // countdown, so the radio's visible window and the countdown end together. The
                // timer starts only when the radio accepts the request.
                SDKBT.LRDBTERR hResult = SDKBT.LRD_BT_SetDiscoverability(SDKBT.BT_DISCOVERABLE_MODE.LIAC, _discoveryTimeout);
                if (hResult == SDKBT.LRDBTERR.NO_ERROR)
                {
                    TimerCallback hTimerCallBack = new TimerCallback(this.DiscoveryTimerTask);
                    // The check box is passed as the timer state and reaches DiscoveryTimerTask as
                    // its argument; the first tick fires at once.
                    _discoveryTimer = new System.Threading.Timer(hTimerCallBack, ConfigBTDiscover, 0, 1000);
                }
            }
            else
            {
                // Turning discoverability off sends NONE mode; the timeout argument is passed
                // unchanged.
                SDKBT.LRD_BT_SetDiscoverability(SDKBT.BT_DISCOVERABLE_MODE.NONE, _discoveryTimeout);
                if (_discoveryTimer != null)
                {
                    _discoveryTimer.Dispose();
                }
                ConfigBTDiscover.Text = Program.GetString("DISCOVERABLE");
                ConfigBTDiscover.Checked = false;
                // Resetting the count lets the next check start again from the full timeout.
                _timerCount = _discoveryTimeout;
            }      
        }
            
        #endregion     
    }
}

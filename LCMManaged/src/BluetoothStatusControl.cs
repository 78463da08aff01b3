/*
 * Shows Bluetooth status on a white panel: the module state, a device address, and a signal bar
 * that tracks the RSSI of a connected remote device. The constructor reads the known device list
 * and subscribes to the BluetoothStatusManager singleton's status event. Each event posts label
 * and bar updates to the UI thread with BeginInvoke. While the module is connected, each event
 * moves a cursor to the next connected device in the list. Successive events therefore cycle
 * through the connected devices, and the list is re-read after each full pass. GetBluetoothPanel
 * hands the panel to the host, and Dispose unsubscribes from the event.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Taldavia.Bluetooth;

using LCMManaged.Bluetooth;

namespace LCMManaged
{
    public class BluetoothStatusControl : UserControl
    {
        #region Fields

        private Panel StatusBluetoothControlPanel;
        /// <summary>
        /// These limits replace the designer's 0 to 100 range, so an RSSI value can be assigned to
        /// the bar directly.
        /// </summary>
        private const int BT_SIGNAL_QUALITY_LOW = -127;
        private const int BT_SIGNAL_QUALITY_HIGH = 128;

        ProgressBar BTprogressBar;
        Label StatusBluetoothPanelLabel;
        /// <summary>
        /// Passed by ref with _numOfBtDevices to LRD_BT_GetAllDevices. UpdateConnectedDeviceList
        /// only reads entries below that count.
        /// </summary>
        SDKBT.BT_DEVICE[] _btDeviceList = new SDKBT.BT_DEVICE[30];
        Label BTMACLabel;
        Label BTStatuslabel;
        private IContainer components;
        BluetoothStatusManager _statusManager;
        /// <summary>
        /// Cursor that UpdateConnectedDeviceList uses to find the next device to query. It persists
        /// between events.
        /// </summary>
        int _currentDisplayedBtDevice = 0;
        uint _numOfBtDevices = 0;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public BluetoothStatusControl()
        {
            InitializeComponent();
            InitializeMUIStrings();


            BTprogressBar.BackgroundDrawMethod = ProgressBar.DrawMethod.Stretch;
            BTprogressBar.ForegroundDrawMethod = ProgressBar.DrawMethod.Stretch;
            BTprogressBar.Marquee = ProgressBar.MarqueeStyle.TileWrap;
            BTprogressBar.OverlayDrawMethod = ProgressBar.DrawMethod.Stretch;
            BTprogressBar.Type = ProgressBar.BarType.Progress;

            // Assign picture resources
            BTprogressBar.BackgroundPicture = LCMManaged.Properties.Resources.progressBar_BackgroundPicture;
            // The designer leaves ForegroundPicture null, so the green foreground is assigned
            // here.
            BTprogressBar.ForegroundPicture = LCMManaged.Properties.Resources.progressBar_Foreground_Green;

            // default to nothing shown
            BTprogressBar.Value = BT_SIGNAL_QUALITY_LOW;

            // BT is -127 to 128
            BTprogressBar.Minimum = BT_SIGNAL_QUALITY_LOW;
            BTprogressBar.Maximum = BT_SIGNAL_QUALITY_HIGH;

            SDKBT.LRD_BT_GetAllDevices(ref _btDeviceList, ref _numOfBtDevices);

            _statusManager = BluetoothStatusManager.Instance;
            _statusManager.BSM_BluetoothStatusEvent += new BSM_BluetoothStatusDelegate(_BluetoothStatusControl_StatusEventHandler);

        }

        private void InitializeMUIStrings()
        {
            BTMACLabel.Text = Program.GetString("MAC") + ":";
            BTStatuslabel.Text = Program.GetString("STATUS") + ":";
        }

        #endregion
        #region Event Handlers

        /// <summary>
        /// Event handler for updating the status of the Bluetooth control.
        /// </summary>
        /// <param name="e">BluetoothStatusEventArgs class.</param>
        private void _BluetoothStatusControl_StatusEventHandler(BluetoothStatusEventArgs e)
        {
            // BeginInvoke throws on a disposed control, and on one whose window (the panel's, as
            // only the panel is placed on the form) is not created, so those events are dropped.
            if (this.IsDisposed || !StatusBluetoothControlPanel.IsHandleCreated)
            {
                return;
            }

            // The address is converted before the lambdas are queued, so the posted update only
            // uses the finished string.
            string bdAddrString = "";
            SDKBT.LRD_BT_BdAddrToStr(e.status.deviceAddress, ref bdAddrString);
            BTMACLabel.BeginInvoke(new Action(() =>
            {
                BTMACLabel.Text = Program.GetString("MAC")+":\t " + bdAddrString;
            }));
            BTStatuslabel.BeginInvoke(new Action(() =>
            {
                BTStatuslabel.Text = Program.GetString("STATUS")+":\t " + DisplayTranslation.getBluetoothStatus(e.status.moduleState);
            }));

            // Any state other than ENABLED_CONNECTED resets the bar to its minimum and shows "0%".
            if (e.status.moduleState == SDKBT.BT_MODULE_STATE.ENABLED_CONNECTED)
            {
                SDKBT.BT_REMOTE_DEVICE_STATUS remoteDeviceStatus = new SDKBT.BT_REMOTE_DEVICE_STATUS();

                // When no further connected device is found in this pass, the bar keeps its
                // previous value and name.
                if (UpdateConnectedDeviceList(ref remoteDeviceStatus))
                {
                    BTprogressBar.BeginInvoke(new Action(() =>
                    {
                        BTprogressBar.Value = remoteDeviceStatus.rssi;
                    }));
                    BTprogressBar.BeginInvoke(new Action(() =>
                    {
                        BTprogressBar.Text = remoteDeviceStatus.deviceName;
                    }));

                }

            }
            else
            {
                BTprogressBar.BeginInvoke(new Action(() =>
                {
                    BTprogressBar.Value = BT_SIGNAL_QUALITY_LOW;
                }));
                BTprogressBar.BeginInvoke(new Action(() =>
                {
                    BTprogressBar.Text = "0%";
                }));
            }
            
        }

        /// <summary>
        /// Example with three devices where only index 1 is connected. The first event skips 0,
        /// matches 1, leaves the cursor at 2 and returns true. The next event checks 2, leaves the
        /// cursor at 3 and returns false. The event after that finds cursor == count, re-reads the
        /// list and starts again at 0. With an empty list, every call re-reads the list and returns
        /// false.
        /// </summary>
        private bool UpdateConnectedDeviceList(ref SDKBT.BT_REMOTE_DEVICE_STATUS remoteDevStatus)
        {
            if (_currentDisplayedBtDevice == _numOfBtDevices)
            {
                SDKBT.LRD_BT_GetAllDevices(ref _btDeviceList, ref _numOfBtDevices); //Gets the list of known Bluetooth devices.
                _currentDisplayedBtDevice = 0; //start from the top of the list when this occurs
            }
            while(_currentDisplayedBtDevice < _numOfBtDevices)
            {
                SDKBT.LRD_BT_GetRemoteDeviceStatus(_btDeviceList[_currentDisplayedBtDevice].deviceName, ref remoteDevStatus);

                if (remoteDevStatus.isConnected == 1)
                {
                    // The cursor moves past the match, so the next event continues with the
                    // following device.
                    _currentDisplayedBtDevice++;
                    return true;
                }
                _currentDisplayedBtDevice++;
            }
            return false;
        }

        #endregion

        #region publicMethods
        /// <summary>
        /// The host puts this panel on its form, which is why the status handler checks the panel's
        /// handle.
        /// </summary>
        public Panel GetBluetoothPanel()
        {
            return StatusBluetoothControlPanel;
        }

        #endregion
        #region overrides

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {  // Remove event handlers
                // A new delegate for the same method and target is equal to the one added, so this
                // removes the subscription. Otherwise the singleton would keep referencing the
                // control and calling it after disposal.
                _statusManager.BSM_BluetoothStatusEvent -= new BSM_BluetoothStatusDelegate(_BluetoothStatusControl_StatusEventHandler);
                if (components != null)
                {  // Clean up resources
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        private void InitializeComponent()
        {
            this.StatusBluetoothControlPanel = new System.Windows.Forms.Panel();
            this.StatusBluetoothPanelLabel = new System.Windows.Forms.Label();
            this.BTMACLabel = new System.Windows.Forms.Label();
            this.BTStatuslabel = new System.Windows.Forms.Label();
            this.BTprogressBar = new LCMManaged.ProgressBar();
            this.StatusBluetoothControlPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // StatusBluetoothControlPanel
            // 
            this.StatusBluetoothControlPanel.BackColor = System.Drawing.Color.White;
            this.StatusBluetoothControlPanel.Controls.Add(this.BTprogressBar);
            this.StatusBluetoothControlPanel.Controls.Add(this.StatusBluetoothPanelLabel);
            this.StatusBluetoothControlPanel.Controls.Add(this.BTMACLabel);
            this.StatusBluetoothControlPanel.Controls.Add(this.BTStatuslabel);
            this.StatusBluetoothControlPanel.Location = new System.Drawing.Point(0, 0);
            this.StatusBluetoothControlPanel.Name = "StatusBluetoothControlPanel";
            this.StatusBluetoothControlPanel.Size = new System.Drawing.Size(240, 89);
            // 
            // StatusBluetoothPanelLabel
            // 
            this.StatusBluetoothPanelLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.StatusBluetoothPanelLabel.BackColor = System.Drawing.Color.DodgerBlue;
            this.StatusBluetoothPanelLabel.ForeColor = System.Drawing.Color.Snow;
            this.StatusBluetoothPanelLabel.Location = new System.Drawing.Point(0, 0);
            this.StatusBluetoothPanelLabel.Name = "StatusBluetoothPanelLabel";
            this.StatusBluetoothPanelLabel.Size = new System.Drawing.Size(240, 20);
            this.StatusBluetoothPanelLabel.Text = "Bluetooth";
            // 
            // BTMACLabel
            // 
            this.BTMACLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.BTMACLabel.BackColor = System.Drawing.Color.White;
            this.BTMACLabel.Location = new System.Drawing.Point(19, 40);
            this.BTMACLabel.Name = "BTMACLabel";
            this.BTMACLabel.Size = new System.Drawing.Size(204, 18);
            this.BTMACLabel.Text = "MAC:";
            // 
            // BTStatuslabel
            // 
            this.BTStatuslabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.BTStatuslabel.BackColor = System.Drawing.Color.White;
            this.BTStatuslabel.Location = new System.Drawing.Point(19, 21);
            this.BTStatuslabel.Name = "BTStatuslabel";
            this.BTStatuslabel.Size = new System.Drawing.Size(204, 19);
            this.BTStatuslabel.Text = "Status:";
            // 
            // BTprogressBar
            // 
            this.BTprogressBar.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.BTprogressBar.BackgroundLeadingSize = 12;
            this.BTprogressBar.BackgroundTrailingSize = 12;
            this.BTprogressBar.ForegroundLeadingSize = 12;
            this.BTprogressBar.ForegroundPicture = null;
            this.BTprogressBar.ForegroundTrailingSize = 12;
            this.BTprogressBar.Location = new System.Drawing.Point(19, 64);
            this.BTprogressBar.MarqueeWidth = 10;
            this.BTprogressBar.Maximum = 100;
            this.BTprogressBar.Minimum = 0;
            this.BTprogressBar.Name = "BTprogressBar";
            this.BTprogressBar.OverlayLeadingSize = 12;
            this.BTprogressBar.OverlayTrailingSize = 12;
            this.BTprogressBar.Size = new System.Drawing.Size(204, 18);
            this.BTprogressBar.Value = 0;
            // 
            // BluetoothStatusControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.StatusBluetoothControlPanel);
            this.Name = "BluetoothStatusControl";
            this.Size = new System.Drawing.Size(240, 89);
            this.StatusBluetoothControlPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

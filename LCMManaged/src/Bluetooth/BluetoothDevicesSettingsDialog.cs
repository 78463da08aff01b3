using System;
using System.Windows.Forms;
using System.Drawing;
using LCMManaged.Properties;
using Taldavia.Bluetooth;


namespace LCMManaged.Bluetooth
{
    /// <summary>
    /// This window contains Service Settings and allows the user to modify the file transfer path
    /// and serial port baud rates, flow controls, and connection modes.
    /// </summary>
    public class BluetoothDevicesSettingsDialog : System.Windows.Forms.Form
    {

        BluetoothService serviceManager;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Panel modifyPanel;
        private System.Windows.Forms.Button saveButton;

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
            this.modifyPanel = new System.Windows.Forms.Panel();
            this.saveButton = new System.Windows.Forms.Button();
            this.modifyPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // modifyPanel
            // 
            this.modifyPanel.BackColor = Color.DodgerBlue;
            this.modifyPanel.Controls.Add(saveButton);
            this.modifyPanel.Location = new System.Drawing.Point(0, 0);
            this.modifyPanel.Name = "modifyPanel";
            this.modifyPanel.Size = new System.Drawing.Size(320, 32);
            // 
            // saveButton
            // 
            this.saveButton.Enabled = false;
            this.saveButton.Location = new System.Drawing.Point(252, 3);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(65, 26);
            this.saveButton.TabIndex = 5;
            this.saveButton.Text = "Save";
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
           
            // 
            // BluetoothDevicesSettingsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(320, 220);
            this.Controls.Add(this.modifyPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BluetoothDevicesSettingsDialog";
            this.Text = "Service Settings";
            this.modifyPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion


        /// <summary>
        /// BluetoothDevices dialog constructor.  Creates the GUI and allows
        /// the user to modify the service selected.
        /// </summary>
        public BluetoothDevicesSettingsDialog(SDKBT.BT_SERVICE service, string deviceName, bool isRemoteService)
        {
            //set the title area texts based on language
            //set the working area controls based on language
            InitializeComponent();
            InitializeMUIStrings();

            // The service manager is created before the editor control that edits it.
            serviceManager = new BluetoothService(deviceName, service);
            // Direct printing types get the folder editor and SPP gets the serial port editor. Any
            // other type shows only the Save panel.
            switch (service.serviceType)
            {
                case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_DIRECT_PRINTING:
                case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_DIRECT_PRINTING_REFERENCE_OBJECTS:
                    BluetoothDefaultPathControl pathControl = new BluetoothDefaultPathControl(ref serviceManager);
                    // Placed just below the top panel that holds Save.
                    pathControl.Location = new Point(0, modifyPanel.Height);
                    this.Controls.Add(pathControl);
                    break;
                case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_SPP:
                    BluetoothSerialPortControl controlSerial = new BluetoothSerialPortControl(serviceManager);
                    controlSerial.Location = new Point(0, modifyPanel.Height);
                    this.Controls.Add(controlSerial);
                    break;
            }
            // Save starts disabled and follows the manager's change event.
            serviceManager.ServiceChangedEvent += new BS_ServiceChangeDelegate(serviceManager_ServiceChangedEvent);
            Program.SetWindowSize(this);
            Program.SetWindowLocation(this);
            Program.ChangeFontHeight(this);

        }

        void serviceManager_ServiceChangedEvent(bool isEnabled)
        {
            saveButton.Enabled = isEnabled;
        }

        /// <summary>
        /// Modify the service with the save button click.
        ///
        /// </summary>
        private void saveButton_Click(object sender, EventArgs e)
        {

            // The message shows only if the change could not be applied.
            if (!serviceManager.ModifyService())
            {
                MessageBox.Show(Program.GetString("UNABLE_TO_MODIFY_SERVICE"), Program.GetString("ERROR"));
            }

            // Save is disabled after either result, so only the next change event enables it
            // again.
            saveButton.Enabled = false;
        }

        /// <summary>
        /// Initializes the MUI strings
        /// </summary>
        private void InitializeMUIStrings()
        {
            saveButton.Text = Program.GetString("SAVE");
            this.Text = Program.GetString("SERVICE_SETTINGS");
        }
    }
}

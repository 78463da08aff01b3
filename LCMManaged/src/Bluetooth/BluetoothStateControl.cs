/*
 * Shows one service's isEnabled flag as a check box and writes each toggle back into the service
 * held by the control. The constructor reads the flag once, and later changes flow only from the
 * check box into the service, never the other way.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LCMManaged.Bluetooth
{
    /// <summary>
    /// On/off control of a local service (the PAN and HID tabs): the check box follows the
    /// service's isEnabled, and changing it edits the service, which enables Save.
    /// </summary>
    public class BluetoothStateControl : UserControl
    {
        /// <summary>
        /// The service whose isEnabled value the check box reads at construction and writes on
        /// every toggle.
        /// </summary>
        BluetoothService _serviceManager;

        private IContainer components;
        private CheckBox stateCheckBox;

        public BluetoothStateControl(ref BluetoothService serviceManager)
        {
            InitializeComponent();
            InitializeMUIStrings();

            _serviceManager = serviceManager;
            // Only a value of exactly 1 shows as checked; 0, 2 or any other value starts
            // unchecked.
            stateCheckBox.Checked = (_serviceManager.isEnabled == 1);
            // Wired after the initial state is shown, so showing it is not taken as an edit.
            stateCheckBox.CheckedChanged += new System.EventHandler(this.stateCheckBox_CheckedChanged);
        }

        private void InitializeMUIStrings()
        {
            stateCheckBox.Text = Program.GetString("ON") + "/" + Program.GetString("OFF");
        }

        private void stateCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Only 1 or 0 is written, so a starting value such as 2 becomes 0 or 1 after the first
            // toggle.
            _serviceManager.isEnabled = stateCheckBox.Checked ? 1u : 0u;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.stateCheckBox = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // stateCheckBox
            // 
            this.stateCheckBox.Location = new System.Drawing.Point(3, 10);
            this.stateCheckBox.Name = "stateCheckBox";
            this.stateCheckBox.Size = new System.Drawing.Size(288, 20);
            this.stateCheckBox.TabIndex = 0;
            this.stateCheckBox.Text = "On/Off";
            // 
            // BluetoothStateControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Silver;
            this.Controls.Add(this.stateCheckBox);
            this.Name = "BluetoothStateControl";
            this.Size = new System.Drawing.Size(301, 108);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

/*
 * Wraps a BluetoothService in a one-button row: the constructor labels the button with the
 * service's name, and a handler turns the button becoming checked into an event that carries this
 * row. RadioChecked lets callers set or clear the button, and ServiceManager hands back the
 * wrapped service.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LCMManaged.Bluetooth
{
    /// <summary>
    /// One row of the local SPP list: the service's name on a radio button. Choosing the row
    /// raises BLS_BluetoothCheckChanged; the list clears the row chosen before.
    /// </summary>
    public class BluetoothLocalSPPControl : UserControl
    {
        BluetoothService _serviceManager;

        private IContainer components;
        private RadioButton sppRadioButton;

        public event BLS_LocalSppCheckChangedDelegate BLS_BluetoothCheckChanged;

        public BluetoothLocalSPPControl(ref BluetoothService serviceManager)
        {
            // Must come before the label is set, because sppRadioButton is null until this creates
            // it.
            InitializeComponent();

            _serviceManager = serviceManager;
            sppRadioButton.Text = _serviceManager.ServiceName;
        }

        public BluetoothService ServiceManager
        {
            get { return _serviceManager; }
        }

        public string RadioButtonText
        {
            // Write-only: it relabels the button without touching the stored service, so the shown
            // text can then differ from ServiceManager.ServiceName.
            set { sppRadioButton.Text = value; }
        }

        public bool RadioChecked
        {
            get { return sppRadioButton.Checked; }
            // Setting this to true when it was false fires the CheckedChanged handler and so
            // raises the event, while setting it to false raises nothing.
            set { sppRadioButton.Checked = value; }
        }

        private void sppRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Only a row becoming checked is reported; the list unchecks the old row itself.
            if (sppRadioButton.Checked && BLS_BluetoothCheckChanged != null)
            {
                BluetoothCheckChangedEventArgs args = new BluetoothCheckChangedEventArgs();
                args.LocalSppControl = this;
                BLS_BluetoothCheckChanged(args);
            }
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
            this.sppRadioButton = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // sppRadioButton
            // 
            this.sppRadioButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sppRadioButton.Location = new System.Drawing.Point(6, 5);
            this.sppRadioButton.Name = "sppRadioButton";
            this.sppRadioButton.Size = new System.Drawing.Size(292, 20);
            this.sppRadioButton.TabIndex = 0;
            this.sppRadioButton.CheckedChanged += new System.EventHandler(this.sppRadioButton_CheckedChanged);
            // 
            // BluetoothLocalSPPControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.sppRadioButton);
            this.Name = "BluetoothLocalSPPControl";
            this.Size = new System.Drawing.Size(304, 30);
            this.ResumeLayout(false);

        }

        #endregion
    }

    /// <summary>
    /// Names the SPP row whose radio button was checked.
    /// </summary>
    public class BluetoothCheckChangedEventArgs : EventArgs
    {
        public BluetoothLocalSPPControl LocalSppControl { get; set; }
    }
}

/*
 * A Windows Forms control that lets the user choose which Bluetooth serial port the service uses,
 * and add or remove virtual COM ports. The constructor builds the controls, applies localized
 * text, then fills the combo box from the SDK's port list held in a shared array. Combo index 0 is
 * a "not set" entry, so every other index i maps to array slot i-1, and the selection and remove
 * handlers rely on that offset. Adding a port, or a successful removal, rebuilds the list.
 */
using Taldavia.Bluetooth;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace LCMManaged.Bluetooth
{
    public class BluetoothSerialPortControl : UserControl
    {
        BluetoothService _serviceManager;

        private IContainer components;
        private Label comPortLabel;
        private Button addComPortButton;
        private Button removeComPortButton;
        private ComboBox comPortComboBox;

        /// <summary>
        /// Ten-slot buffer passed by ref to the SDK, refilled on each population and read back by
        /// the handlers at combo index minus one.
        /// </summary>
        SDKBT.BT_SERIAL_INFO[] serialInfo = new SDKBT.BT_SERIAL_INFO[10];

        public BluetoothSerialPortControl(BluetoothService serviceManager)
        {
            InitializeComponent();
            InitializeMUIStrings();

            _serviceManager = serviceManager;
            // Must run after _serviceManager is set, because population reads PortID to preselect
            // the current port.
            PopulateComboBox();
        }

        private void InitializeMUIStrings()
        {
            this.comPortLabel.Text = Program.GetString("COM_PORT") + ":";
            this.addComPortButton.Text = Program.GetString("ADD_PORT");
            this.removeComPortButton.Text = Program.GetString("REMOVE_COM_PORT");
        }

        private void PopulateComboBox()
        {
            String textValue;
            int indexValue = 0;

            comPortComboBox.Items.Clear();

            uint serialInfoCount = 0;

            SDKBT.LRD_BT_GetSerialPorts(ref serialInfo, ref serialInfoCount);

            textValue = Program.GetString("NOT_SET");
            comPortComboBox.Items.Add(textValue);

            // Each port is appended after the "not set" entry. If slot 2 holds the port matching
            // PortID, its entry sits at combo index 3.
            for (int i = 0; i < serialInfoCount; i++)
            {
                textValue = serialInfo[i].portNumber.ToString();

                if (serialInfo[i].inUse == 1)
                {
                    textValue += " " + Program.GetString("IN_USE");
                }

                comPortComboBox.Items.Add(textValue);

                if (serialInfo[i].portNumber.Equals(_serviceManager.PortID))
                {
                    // We are currently using the port, select it.
                    indexValue = i+1;
                }
            }

            // After Clear the selection is -1, so this assignment raises SelectedIndexChanged,
            // whose handler writes PortID back. A current port marked in use therefore resets
            // PortID to 0.
            comPortComboBox.SelectedIndex = indexValue;
        }

        private void comPortComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The "not set" entry and in-use ports both clear PortID and block removal.
            if (comPortComboBox.SelectedIndex == 0 ||
                serialInfo[comPortComboBox.SelectedIndex - 1].inUse == 1)
            {
                // If the port is already in use, there is nothing we 
                // can do, we may not use it (as some other application may be using it)
                // and as it is already opened by someone else.
                _serviceManager.PortID = 0;
                removeComPortButton.Enabled = false;
                return;
            }

            // Any other entry supplies its port number from the array slot one below the combo
            // index.
            _serviceManager.PortID = serialInfo[comPortComboBox.SelectedIndex - 1].portNumber;
            removeComPortButton.Enabled = true;
        }

        private void addComPortButton_Click(object sender, EventArgs e)
        {
            using (TextInputWindow vcomWin = new TextInputWindow(Program.GetString("INFO_INPUT_VCOM_NUMBER"), "", false))
            {
                // Cancelling or closing the dialog adds nothing.
                if (DialogResult.OK != vcomWin.ShowDialog())
                    return;
                NumericValidation val = new NumericValidation();

                // Invalid input shows an error and reopens the dialog by calling this handler
                // again. This repeats until valid input is given or the dialog is cancelled.
                if (val.IsInputValid(vcomWin.getEditBoxText()) == false)
                {
                    MessageBox.Show(Program.GetString("INFO_INPUT_VCOM_NUMBER"), Program.GetString("ERROR"));
                    addComPortButton_Click(null, null);
                    return;
                }

                uint newComPort = Convert.ToUInt32(vcomWin.getEditBoxText());
                // Only ports 1 through 9 are accepted. For example, 0 or 10 shows the error and
                // reopens the dialog.
                if (newComPort < 1 || newComPort > 9)
                {
                    MessageBox.Show(Program.GetString("INFO_INPUT_VCOM_NUMBER"), Program.GetString("ERROR"));
                    addComPortButton_Click(null, null);
                    return;
                }

                // On failure a message is shown and the list is left as it was.
                SDKBT.LRDBTERR lrErr = SDKBT.LRD_BT_AddVirtualCOMPort(newComPort);
                if (lrErr == SDKBT.LRDBTERR.Success)
                {
                    PopulateComboBox();
                }
                else
                {
                    MessageBox.Show(Program.GetString("INFO_UNABLE_ADD_COM_PORT"), Program.GetString("ERROR"));
                }
            }
        }

        private void removeComPortButton_Click(object sender, EventArgs e)
        {
            String removalText = Program.GetString("COM_PORT") + serialInfo[comPortComboBox.SelectedIndex - 1].portNumber + Program.GetString("WARN_WILL_BE_REMOVED_FROM_THE_LIST");

            // A portType of 0 is reported as physical and is not removed.
            if (serialInfo[comPortComboBox.SelectedIndex - 1].portType == 0)
            {
                removalText = Program.GetString("COM_PORT") + serialInfo[comPortComboBox.SelectedIndex - 1].portNumber + Program.GetString("INFO_IS_A_PHYSICAL_COM_PORT");
                MessageBox.Show(removalText, Program.GetString("ERROR"));
                return;
            }

            // No is the default button, so removal needs an explicit Yes.
            DialogResult res = MessageBox.Show(removalText,
                Program.GetString("WARNING"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);

            if(DialogResult.Yes == res)
            {
                // A failed removal shows nothing and leaves the list unchanged.
                SDKBT.LRDBTERR err = SDKBT.LRD_BT_RemoveVirtualCOMPort(serialInfo[comPortComboBox.SelectedIndex-1].portNumber);

                if (err == SDKBT.LRDBTERR.Success)
                {
                    PopulateComboBox();
                }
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

        private void InitializeComponent()
        {
            this.comPortLabel = new Label();
            this.addComPortButton = new Button();
            this.removeComPortButton = new Button();
            this.comPortComboBox = new ComboBox();
            this.SuspendLayout();
            // 
            // comPortLabel
            // 
            this.comPortLabel.Location = new Point(10, 9);
            this.comPortLabel.Name = "comPortLabel";
            this.comPortLabel.Size = new Size(100, 20);
            this.comPortLabel.Text = "COM Port:";
            // 
            // addComPortButton
            // 
            this.addComPortButton.Location = new Point(10, 64);
            this.addComPortButton.Name = "addComPortButton";
            this.addComPortButton.Size = new Size(116, 28);
            this.addComPortButton.TabIndex = 1;
            this.addComPortButton.Text = "Add Port";
            this.addComPortButton.Click += new EventHandler(this.addComPortButton_Click);
            // 
            // removeComPortButton
            // 
            this.removeComPortButton.Enabled = false;
            this.removeComPortButton.Location = new Point(132, 64);
            this.removeComPortButton.Name = "removeComPortButton";
            this.removeComPortButton.Size = new Size(129, 28);
            this.removeComPortButton.TabIndex = 2;
            this.removeComPortButton.Text = "Remove COM Port";
            this.removeComPortButton.Click += new EventHandler(this.removeComPortButton_Click);
            // 
            // comPortComboBox
            // 
            this.comPortComboBox.Location = new Point(10, 32);
            this.comPortComboBox.Name = "comPortComboBox";
            this.comPortComboBox.Size = new Size(251, 23);
            this.comPortComboBox.TabIndex = 3;
            this.comPortComboBox.SelectedIndexChanged += new EventHandler(this.comPortComboBox_SelectedIndexChanged);
            // 
            // BluetoothSerialPortControl
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.comPortComboBox);
            this.Controls.Add(this.removeComPortButton);
            this.Controls.Add(this.addComPortButton);
            this.Controls.Add(this.comPortLabel);
            this.Name = "BluetoothSerialPortControl";
            this.Size = new Size(272, 109);
            this.ResumeLayout(false);
        }
    }
}

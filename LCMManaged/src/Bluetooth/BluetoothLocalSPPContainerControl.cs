/*
 * Shows the local serial port (SPP) services as a scrollable list of per-service entries, with
 * buttons to add, remove and rename them. Adding asks the user for a name, creates the server
 * through SDKBT and, on success, registers a new BluetoothService with the shared
 * BluetoothLocalServiceManager singleton before appending a list entry through AddSPPService.
 * Remove and rename act on the entry selected in the list box. AddSPPService is public so an owner
 * can fill the list with services that already exist.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using System.Resources;

using Taldavia.Bluetooth;
using LCMManaged.Bluetooth;

namespace LCMManaged.Bluetooth
{
    public class BluetoothLocalSPPContainerControl : System.Windows.Forms.UserControl
    {
        #region Member Variables

        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Button addPortButton;
        private System.Windows.Forms.Button removePortButton;

        private UserControlListBox serialPortListBox;

        private Button renameButton;
        private BluetoothLocalServiceManager localServiceManager;
        private Panel SPPPanel;

        #endregion

        #region Cleanup

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && components != null )
                components.Dispose();
            base.Dispose( disposing );
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.addPortButton = new System.Windows.Forms.Button();
            this.removePortButton = new System.Windows.Forms.Button();
            this.renameButton = new System.Windows.Forms.Button();
            this.SPPPanel = new System.Windows.Forms.Panel();
            this.serialPortListBox = new UserControlListBox();
            this.SPPPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // addPortButton
            // 
            this.addPortButton.Location = new System.Drawing.Point(3, 3);
            this.addPortButton.Name = "addPortButton";
            this.addPortButton.Size = new System.Drawing.Size(100, 21);
            this.addPortButton.TabIndex = 0;
            this.addPortButton.Text = "Add Port";
            this.addPortButton.Click += new System.EventHandler(this.addPortButton_Click);
            // 
            // removePortButton
            // 
            this.removePortButton.Location = new System.Drawing.Point(109, 3);
            this.removePortButton.Name = "removePortButton";
            this.removePortButton.Size = new System.Drawing.Size(96, 21);
            this.removePortButton.TabIndex = 1;
            this.removePortButton.Text = "Remove";
            this.removePortButton.Click += new System.EventHandler(this.removePortButton_Click);
            // 
            // renameButton
            // 
            this.renameButton.Location = new System.Drawing.Point(211, 3);
            this.renameButton.Name = "renameButton";
            this.renameButton.Size = new System.Drawing.Size(96, 21);
            this.renameButton.TabIndex = 3;
            this.renameButton.Text = "Rename";
            this.renameButton.Click += new System.EventHandler(this.renameButton_Click);
            // 
            // SPPPanel
            // 
            this.SPPPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.SPPPanel.AutoScroll = true;
            this.SPPPanel.Controls.Add(this.serialPortListBox);
            this.SPPPanel.Location = new System.Drawing.Point(3, 30);
            this.SPPPanel.Name = "SPPPanel";
            this.SPPPanel.Size = new System.Drawing.Size(304, 138);
            // 
            // serialPortListBox
            // 
            this.serialPortListBox.Location = new System.Drawing.Point(0, 0);
            this.serialPortListBox.Name = "serialPortListBox";
            this.serialPortListBox.Size = new System.Drawing.Size(304, 138);
            this.serialPortListBox.TabIndex = 2;
            // 
            // BluetoothLocalSPPContainerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.SystemColors.ControlLight;
            this.Controls.Add(this.SPPPanel);
            this.Controls.Add(this.renameButton);
            this.Controls.Add(this.removePortButton);
            this.Controls.Add(this.addPortButton);
            this.Name = "BluetoothLocalSPPContainerControl";
            this.Size = new System.Drawing.Size(310, 171);
            this.SPPPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #region Constructors

        public BluetoothLocalSPPContainerControl()
        {
            InitializeComponent();
            InitializeMUIStrings();
            // Docking to Fill makes the control take up its parent's whole client area.
            this.Dock = DockStyle.Fill;
            // Sizes the list box to the panel's client area, which leaves out any scroll bars.
            serialPortListBox.Height = SPPPanel.ClientSize.Height;
            serialPortListBox.Width = SPPPanel.ClientSize.Width;
            localServiceManager = BluetoothLocalServiceManager.Instance;
        }

        private void InitializeMUIStrings()
        {
            addPortButton.Text = Program.GetString("ADD_PORT");
            removePortButton.Text = Program.GetString("REMOVE");
            renameButton.Text = Program.GetString("RENAME");
        }

        #endregion

        #region Events

        private void addPortButton_Click(object sender, EventArgs e)
        {
            SDKBT.LRDBTERR ret;
            SDKBT.BT_SERVICE newService = new SDKBT.BT_SERVICE();

            // Offered as the starting text of the input window and kept if the user accepts it
            // unchanged.
            newService.serviceName = "BT SPP";

            using (TextInputWindow inputWindow = new TextInputWindow(Program.GetString("WARN_UNIQUE_SPP_NAME"), newService.serviceName, false))
            {
                DialogResult result = inputWindow.ShowDialog();
                // Only Cancel aborts, and then no server or list entry is created.
                if (DialogResult.Cancel == result)
                    return;
                
                // Read inside the using block, before the window is disposed.
                newService.serviceName = inputWindow.getEditBoxText();
            }

            // Passed by ref so the call can write into the struct before it is wrapped below.
            ret = SDKBT.LRD_BT_AddSerialPortServer(ref newService);

            // A port-not-available result gets the uniqueness warning, and every other error gets
            // the generic one.
            if (ret == SDKBT.LRDBTERR.NOERROR)
            {
                BluetoothService newManager = new BluetoothService(newService);
                // The service is registered with the manager before the list shows it, so a later
                // Remove can find it there.
                localServiceManager.AddLocalService(newManager);
                AddSPPService(ref newManager);
            }
            else if (SDKBT.LRDBTERR.RFCOMM_PORT_NOT_AVAILABLE == ret)
                MessageBox.Show(Program.GetString("WARN_SPP_MUST_BE_UNIQUE"), Program.GetString("ERROR"));
            else
                MessageBox.Show(Program.GetString("WARN_UNABLE_CREATE_SPP_SERVER"), Program.GetString("ERROR"));
        }


        private void removePortButton_Click(object sender, EventArgs e)
        {
            BluetoothLocalSPPControl sppControl = serialPortListBox.GetSelectedSPPControl();

            // A null selection is ignored, so the button then does nothing.
            if (null != sppControl)
            {
                // The service is dropped from the manager first, and then its entry is removed
                // from the list.
                localServiceManager.RemoveLocalSPPService(sppControl.ServiceManager);
                serialPortListBox.RemoveSelectedControl();
            }
        }

        #endregion

        #region Public Methods

        public void AddSPPService(ref BluetoothService serviceManager)
        {
            BluetoothLocalSPPControl newControl = new BluetoothLocalSPPControl(ref serviceManager);
            serialPortListBox.AddControl(newControl);
            // The width is set after the entry is added so that it spans the list's client width.
            newControl.Width = serialPortListBox.ClientSize.Width;
        }

        private void renameButton_Click(object sender, EventArgs e)
        {
            BluetoothLocalSPPControl sppControl = serialPortListBox.GetSelectedSPPControl();

            if (null != sppControl)
            {
                using (TextInputWindow inputWindow = new TextInputWindow(Program.GetString("WARN_UNIQUE_SPP_NAME"), sppControl.ServiceManager.ServiceName, false))
                {
                    if(DialogResult.OK == inputWindow.ShowDialog())
                    {
                        //Changes to the name won't take place unless a save button push has occured.
                        sppControl.ServiceManager.ServiceName = inputWindow.getEditBoxText();
                        // Keeps the entry's label in step with the service's new name.
                        sppControl.RadioButtonText = sppControl.ServiceManager.ServiceName;
                    }
                }
            }
        }

        #endregion
    }
}

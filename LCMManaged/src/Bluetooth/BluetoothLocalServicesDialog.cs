using System;
using System.ComponentModel;

using System.Drawing;
using System.Windows.Forms;


using Taldavia.Bluetooth;

using LayoutManager;

namespace LCMManaged.Bluetooth
{
    /// <summary>
    /// Summary description for BluetoothLocalServicesDialog.
    /// </summary>
    /// 
    /**
    * It is a modal dialog which is aware of the localServiceManager Singleton.  It will use the information contained
    * in the localServiceManager to determine which tab pages to construct.
    */
    public class BluetoothLocalServicesDialog : System.Windows.Forms.Form
    {
#region Member Variables

        private System.ComponentModel.IContainer components;
        private MainMenu mainMenu1;

        private Panel modifyPanel;
        private Button saveButton;
        private TabControl tabControl;

        /// <summary>
        /// Top-level layout stacking the save strip above the tab control.
        /// </summary>
        private LayoutControl _serviceDialogTabLayoutManagerControl;
        private LayoutControl _serviceDialogLayoutManager;
        /// <summary>
        /// One layout per tab page by position; each is created only when the page at that index
        /// exists.
        /// </summary>
        private LayoutControl _serviceDialogSPPLayoutManager;
        private LayoutControl _serviceDialogHIDLayoutManager;
        private LayoutControl _serviceDialogPANManager;
        private LayoutControl _serviceDialogOOPManager;
        private LayoutControl _serviceDialogFTPManager;

        BluetoothLocalServiceManager localServiceManager;

#endregion

#region Constructors
        
        /// <summary>
        /// This constructor will construct a hull dialog box.
        /// </summary>
        public BluetoothLocalServicesDialog()
        {
            //Construct the creation of the dialog box fields.
            InitializeComponent();
            InitializeMUIStrings();
            // Runs before the mobile check, so the portrait size change always applies to the
            // designer layout.
            ResizeControls();
            //If it is smart phone device insert the main menu.  
            if (Program.IsWindowsMobile())
            {
                this.Menu = mainMenu1;
                // With the main menu present the tab control is also anchored to the bottom.
                tabControl.Anchor = tabControl.Anchor | AnchorStyles.Bottom;
            }
            else
            {
                FormBorderStyle = FormBorderStyle.FixedDialog;
            }

            this.MaximizeBox = Program.ShowMaxButton();
            this.MinimizeBox = Program.ShowMinButton();


            //Get the handle to the local service manager.
            localServiceManager = BluetoothLocalServiceManager.Instance;

            //Populated the Tab control with services that ship with the LCM.
            PopulatedTabControl();

            //Construct the dialog box from the fields created above.
            SetupLayoutManager();

            //Set the Dialog Box size.
            Program.SetWindowSize(this);
            Program.SetWindowLocation(this);
            Program.ChangeFontHeight(this);
        }
#endregion

#region Initialize Controls

        private void InitializeMUIStrings()
        {
            saveButton.Text = Program.GetString("SAVE");
            this.Text = Program.GetString("LOCAL_SERVICES");
        }

        private void ResizeControls()
        {
            if (Program.IsPortrait())
            {
                saveButton.Location = new Point(saveButton.Location.X - (int)(saveButton.Width * .50), saveButton.Location.Y);
                saveButton.Size = new System.Drawing.Size((int)(saveButton.Width * 1.5), saveButton.Height);
            }
        }

        private void SetupLayoutManager()
        {
            //Constructing the Layout manager which will contain the Modify/Save application
            //strip and TabControl from top to bottom.
            _serviceDialogTabLayoutManagerControl = new LayoutControl(new RubberLayout());
            _serviceDialogTabLayoutManagerControl.Dock = DockStyle.Fill;
            _serviceDialogTabLayoutManagerControl.BackColor = Color.Silver;
            
            //Adding the Controls to the Dialog box.
            this.Controls.Add(_serviceDialogTabLayoutManagerControl);

            _serviceDialogTabLayoutManagerControl.Controls.Add(modifyPanel);
            // Each control is both parented to the layout and registered with it; the panel goes
            // first so it sits above the tabs.
            _serviceDialogTabLayoutManagerControl.ContrAdd(modifyPanel);

            _serviceDialogTabLayoutManagerControl.Controls.Add(tabControl);
            _serviceDialogTabLayoutManagerControl.ContrAdd(tabControl);

            //Constructing the Layout manager which will contain the Modify/Save button on the very right.
            _serviceDialogLayoutManager = new LayoutControl(new RubberLayout());
            _serviceDialogLayoutManager.Dock = DockStyle.Fill;
            _serviceDialogLayoutManager.BackColor = Color.DodgerBlue;

            //Add the control manager to the modify menu strip.
            modifyPanel.Controls.Add(_serviceDialogLayoutManager);
            _serviceDialogLayoutManager.AddControlsToLayout(modifyPanel);

            //Constructing the Layout manager which will contain the SPP controls.  This control manager will be added to the first Tab in the Tab control only. 
            if (tabControl.TabPages.Count >= 1)
            {
                _serviceDialogSPPLayoutManager = new LayoutControl(new RubberLayout());
                _serviceDialogSPPLayoutManager.Dock = DockStyle.Fill;
                // Page 0 is always the SPP tab, because PopulatedTabControl inserts it at index 0.
                tabControl.TabPages[0].Controls.Add(_serviceDialogSPPLayoutManager);
                _serviceDialogSPPLayoutManager.AddUserControlsToLayout(tabControl.TabPages[0]);
            }

            //Constructing the Layout manager which will contain the HID controls.  This control manager will be added to the second tab on the Tab if it has more then one tab.
            if (tabControl.TabPages.Count >= 2)
            {
                _serviceDialogHIDLayoutManager = new LayoutControl(new RubberLayout());
                _serviceDialogHIDLayoutManager.Dock = DockStyle.Fill;
                _serviceDialogHIDLayoutManager.BackColor = Color.Silver;
                tabControl.TabPages[1].Controls.Add(_serviceDialogHIDLayoutManager);
                _serviceDialogHIDLayoutManager.AddUserControlsToLayout(tabControl.TabPages[1]);
            }

            if (tabControl.TabPages.Count >= 3)
            {
                _serviceDialogPANManager = new LayoutControl(new RubberLayout());
                _serviceDialogPANManager.Dock = DockStyle.Fill;
                _serviceDialogPANManager.BackColor = Color.Silver;
                tabControl.TabPages[2].Controls.Add(_serviceDialogPANManager);
                _serviceDialogPANManager.AddUserControlsToLayout(tabControl.TabPages[2]);
            }

            if (tabControl.TabPages.Count >= 4)
            {
                _serviceDialogOOPManager = new LayoutControl(new RubberLayout());
                _serviceDialogOOPManager.Dock = DockStyle.Fill;
                _serviceDialogOOPManager.BackColor = Color.Silver;
                tabControl.TabPages[3].Controls.Add(_serviceDialogOOPManager);
                _serviceDialogOOPManager.AddUserControlsToLayout(tabControl.TabPages[3]);
            }
            
            if (tabControl.TabPages.Count >= 5)
            {
                _serviceDialogFTPManager = new LayoutControl(new RubberLayout());
                _serviceDialogFTPManager.Dock = DockStyle.Fill;
                _serviceDialogFTPManager.BackColor = Color.Silver;
                tabControl.TabPages[4].Controls.Add(_serviceDialogFTPManager);
                _serviceDialogFTPManager.AddUserControlsToLayout(tabControl.TabPages[4]);
            }
        }

        /// <summary>
        /// This method will inserts tab pages into the dialog box using the localServiceManager Singleton.
        /// </summary>
        private void PopulatedTabControl()
        {
            //Create the SPP container control.  This is the tab that will always occur on the tab menu.

            TabPage sppSerialPortTab = new TabPage();
            // The SPP tab is always created, even when there are no serial-port services, so the
            // add button stays reachable.
            BluetoothLocalSPPContainerControl sppContainerControl = new BluetoothLocalSPPContainerControl();

            sppSerialPortTab.Text = "SPP";
            sppSerialPortTab.Controls.Add(sppContainerControl);
            // Inserting at index 0 keeps SPP first whatever other pages get added later.
            tabControl.TabPages.Insert(0, sppSerialPortTab);
            
            //Create the other tab pages.
            for (int index = 0; index < localServiceManager.GetNumberOfLocalServices(); index++)
            {
                TabPage serviceTabPage = new TabPage();
                BluetoothService searvice = localServiceManager.GetServiceAtIndex(index);
                // Each service appears once: serial ports join the shared SPP list, other known
                // types get their own tab, and unknown types are skipped.
                switch (localServiceManager.GetServiceAtIndex(index).ServiceType)
                {
                    //If it is a SPP service; just add it to the container.  Do not create a new tab.
                    case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_TYPE_SERIAL_PORT:
                        sppContainerControl.AddSPPService(ref searvice);
                        break;
                    case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_TYPE_OBJECT_PUSH:
                        serviceTabPage.Text = "OOP";
                        AddPathControlTab(ref serviceTabPage, ref searvice);
                        break;
                    case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_TYPE_FTP:
                        serviceTabPage.Text = "FTP";
                        AddPathControlTab(ref serviceTabPage, ref searvice);
                        break;
                    case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_TYPE_PAN:
                        serviceTabPage.Text = "PAN";
                        AddStateControllTab(ref serviceTabPage, ref searvice);
                        break;
                    case SDKBT.BT_SERVICE_TYPE.BT_SERVICE_TYPE_HID:
                        serviceTabPage.Text = "HID";
                        AddStateControllTab(ref serviceTabPage, ref searvice);
                        break;
                    default:
                        break;
                }

            }

            //Wire up the datachanged events.
            localServiceManager.ManagerChangedEvent += new BSM_ManagerServiceChangeDelegate(serviceManager_ServiceChangedEvent);
        }

        /// <summary>
        /// Adds a path-setting control for the service and appends the page to the tab control.
        /// </summary>
        private void AddPathControlTab(ref TabPage serviceTabPage, ref BluetoothService service)
        {
            BluetoothDefaultPathControl pathControl = new BluetoothDefaultPathControl(ref service);
            serviceTabPage.Controls.Add(pathControl);
            tabControl.TabPages.Add(serviceTabPage);
        }

        /// <summary>
        /// Adds an on/off state control for the service and appends the page to the tab control.
        /// </summary>
        private void AddStateControllTab(ref TabPage serviceTabPage, ref BluetoothService service)
        {
            BluetoothStateControl stateControl = new BluetoothStateControl(ref service);
            serviceTabPage.Controls.Add(stateControl);
            tabControl.TabPages.Add(serviceTabPage);
        }

#endregion

#region Local Events

        private void serviceManager_ServiceChangedEvent(bool isEnabled)
        {
            // The manager reports whether unsaved changes exist, and the save button follows that
            // state.
            saveButton.Enabled = isEnabled;
        }

        private void saveButton_Click(object sender, System.EventArgs e) 
        {
            for (int index = 0; index < localServiceManager.GetNumberOfLocalServices(); index++)
            {
                // Every service is written back, including unchanged ones.
                localServiceManager.GetServiceAtIndex(index).ModifyService();
            }

            // Disabled after saving, so closing no longer prompts unless another change is
            // reported.
            this.saveButton.Enabled = false;
        }

        /// <summary>
        /// This Event occurs before the form closes and is used to ask the user if changes need to be saved.  If the user clicks No
        /// the service manager is refreshed and it will undo the changes to the settings displayed in the window.
        /// </summary>
        private void BluetoothLocalServicesDialog_Closing(object sender, CancelEventArgs e)
        {
            // An enabled save button is the only sign of unsaved changes checked here.
            if (this.saveButton.Enabled)
            {
                DialogResult result =  MessageBox.Show(Program.GetString("WARN_CHANGES_NOT_SAVED_SAVE_NOW"), Program.GetString("WARNING"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                switch(result)
                {
                    case DialogResult.Yes:
                    {
                        // Saves through the button handler; the arguments are unused, so passing
                        // null is fine here.
                        saveButton_Click(null, null);
                        break;
                    }
                    case DialogResult.Cancel:
                    {
                        // Cancel keeps the dialog open with its edits.
                        e.Cancel = true;
                        break;
                    }
                    default: //DialogResult.No:
                    {
                        // Any answer but Yes or Cancel drops the edits by reloading the manager's
                        // settings.
                        localServiceManager.RefreshManager();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// This event fires when the form is closed.  It is used to unwire the on change event so it doesn't fire when another instantiation of this class
        /// is instantiated.
        /// </summary>
        private void BluetoothLocalServicesDialog_Closed(object sender, System.EventArgs e)
        {
            // A new delegate for the same method and target equals the one added, so this removes
            // that subscription.
            localServiceManager.ManagerChangedEvent -= new BSM_ManagerServiceChangeDelegate(serviceManager_ServiceChangedEvent);
        }

#endregion

#region Variable Clean-up

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
#endregion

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
            this.tabControl = new System.Windows.Forms.TabControl();
            
            this.modifyPanel.SuspendLayout();
            this.SuspendLayout();
            
            
            //
            // modifyPanel
            //
            this.modifyPanel.BackColor = System.Drawing.Color.DodgerBlue;
            this.modifyPanel.Controls.Add(this.saveButton);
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
            this.saveButton.Click += new EventHandler(this.saveButton_Click);

            //
            //	tabControl
            //
            this.tabControl.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right)));
            this.tabControl.Location = new Point(0, 32);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new Size(320, 188);
            this.tabControl.TabIndex = 2;

            //
            //BluetoothLocalServicesDialog
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(320, 220);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.modifyPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BluetoothLocalServicesDialog";
            this.Text = "Local Services";

            this.Closed += new EventHandler(BluetoothLocalServicesDialog_Closed);
            this.Closing += new CancelEventHandler(BluetoothLocalServicesDialog_Closing);

            this.modifyPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
#endregion
    }
}

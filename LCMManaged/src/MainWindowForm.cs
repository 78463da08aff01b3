using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using Taldavia;
using Taldavia.WIFI;
using LCMManaged.Bluetooth;

namespace LCMManaged
{
	/// <summary>
	/// Main window with Status, Configuration and About tabs, each built from a Wi-Fi panel and,
	/// when the Bluetooth UI is enabled, a Bluetooth panel.
	/// </summary>
	public class MainWindowForm : System.Windows.Forms.Form
	{
    #region Variables

    private LayoutManager.LayoutControl _statusTabLayoutManagerControl;
    private LayoutManager.LayoutControl _statusTabWifiLayoutManager;
    private LayoutManager.LayoutControl _statusTabBluetoothLayoutManager;
    private LayoutManager.LayoutControl configTabLayoutManagerControl;
    private LayoutManager.LayoutControl configTabWifiLayoutManager;
    private LayoutManager.LayoutControl configTabBluetoothLayoutManager;
    private LayoutManager.LayoutControl _aboutTabLayoutManagerControl;
    private LayoutManager.LayoutControl _aboutTabLayoutManager;
    private TabPage _statusTabPage;
    private TabPage _configTabPage;
    private TabPage _aboutTabPage;

    private WifiStatusControl _StatusWifiControl;
    private Panel _StatusWifiControlPanel;
    private BluetoothStatusControl _StatusBluetoothControl;
    private Panel _StatusBluetoothControlPanel;
    private WifiConfiguartionControl _ConfigWifiControl;
    private Panel _ConfigWifiControlPanel;
    private BluetoothConfigurationControlLS _ConfigBluetoothControl;
    private Panel _ConfigBluetoothControlPanel;
    private AboutUserControl _aboutControl;

    // routine for updating with background timer
    private WifiStatusManager _wifiManager;

    // container registry access
    private GlobalSetting _globalConfig;

    // state global
    private StateClass _stateManager;

    // profile global
    private ProfileManager _profileManager;

    private BluetoothStatusManager _bluetoothStatusManager;

    #endregion

    public MainWindowForm()
    {
      //
      // Required for Windows Form Designer support
      //
      InitializeComponent();

      if (Program.IsWindowsMobile())
      {
        this.Menu = mainMenu1;
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
      }
      else
      {
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      }

      this.MaximizeBox = Program.ShowMaxButton();
      this.MinimizeBox = Program.ShowMinButton();

      _statusTabPage = new TabPage();
      _configTabPage = new TabPage();
      _aboutTabPage = new TabPage();
      // get a state manager
      _stateManager = StateClass.Instance;
      // get the global configuration manager
      _globalConfig = GlobalSetting.Instance;
      // get the WiFi statistics manager
      _wifiManager = WifiStatusManager.Instance;

      _profileManager = ProfileManager.Instance;

      // if the bluetooth status UI is enabled... 
      if (_stateManager.BluetoothUIEnabled)
      {
        _StatusBluetoothControl = new BluetoothStatusControl();
        _ConfigBluetoothControl = new BluetoothConfigurationControlLS();
        _bluetoothStatusManager = LCMManaged.Bluetooth.BluetoothStatusManager.Instance;

      }
      
      // Runs before the tab pages are built, so a first-run profile and settings refresh is done
      // before any control reads them.
      CheckConfiguration();

      _StatusWifiControl = new WifiStatusControl();
      _ConfigWifiControl = new WifiConfiguartionControl();
      _aboutControl = new AboutUserControl();

      //setup wifi and bluetooth panels for tab pages
      InitializeTabPages();

      //Setup layout manager
      SetupLayoutManager();

      Program.SetWindowSize(this);
      Program.SetWindowLocation(this);
      Program.ChangeFontHeight(this);
    }

    private void CheckConfiguration()
    {
      // Stays zero if the key read succeeds and reports zero; a failed read or any non-zero value
      // triggers the install path below.
      int needFirstTimeInitialize = 0;

      // check registry "needFirstTimeInitialize" key
      if (_stateManager.GetInstallKey(ref needFirstTimeInitialize) == false || needFirstTimeInitialize != 0)
      {
        // initialize the registry
        TorvoDorClass.IBlogdata("Installing Settings\r\n", TorvoDorClass.Trace_Level.TRACE_ERROR);

        // go ahead and check and fix the profile and Autocreate profiles
        SDK.sanitizeProfiles();

        // initialize the global config file
        _globalConfig.RefreshGlobalSettings();

        // Profiles are sanitized first, then global settings and profile configs are reloaded, so
        // the managers see the repaired data.
        _profileManager.RefreshConfigs();
      }
    }

    /// <summary>
    /// Tab order is Status, Configuration, About; the About index of 2 in
    /// tabControl_SelectedIndexChanged depends on this order.
    /// </summary>
    private void InitializeTabPages()
    {

      // WiFi
      // Status tab...
      _statusTabPage.Text = Program.GetString("STATUS");                                           // Set the page name
      tabControl.TabPages.Add(_statusTabPage);                                      // Add to the tab control
      _StatusWifiControlPanel = _StatusWifiControl.GetWifiPanel();               // wifi panel for layout
      _statusTabPage.Controls.Add(_StatusWifiControlPanel);                      // add wifi panel to tab page

      // Configuration tab...
      _configTabPage.Text = Program.GetString("CONFIGURATION");                                    // Set the page name
      tabControl.TabPages.Add(_configTabPage);                                      // Add to the tab control
      _ConfigWifiControlPanel = _ConfigWifiControl.GetWifiPanel();               // Control in the tab control
      _configTabPage.Controls.Add(_ConfigWifiControlPanel);                      // Add to the configuration tab page

      // About tab...
      _aboutTabPage.Text = Program.GetString("ABOUT");                                             // Set the page name
      tabControl.TabPages.Add(_aboutTabPage);                                       // Add to the tab control
      _aboutTabPage.Controls.Add(_aboutControl);                                    // Add to the about tab page

      /// ***If Bluetooth UI is enabled, add a Bluetooth control*** ///
      if(_stateManager.BluetoothUIEnabled)
      {
        // BT
        // Status tab...                                                                             
        _StatusBluetoothControlPanel = _StatusBluetoothControl.GetBluetoothPanel();   // Control in the tab control
        _statusTabPage.Controls.Add(_StatusBluetoothControlPanel);                 // Add to the status tab page
        // Configuration tab ...
        _ConfigBluetoothControlPanel = _ConfigBluetoothControl.GetBluetoothPanel();   // Control in the tab control
        _configTabPage.Controls.Add(_ConfigBluetoothControlPanel);                 // Add to the configuration tab page
      }
    }

    /// <summary>
    /// Must run after InitializeTabPages, because it reparents the panels that method created and
    /// sizes them from the tab page heights.
    /// </summary>
    private void SetupLayoutManager()
    {
      // Reused for both the status and config bitmask reads, so each GetUIBitmask call overwrites
      // the previous value.
      int bitmask = 0;

      //Status Tab
      _statusTabLayoutManagerControl = new LayoutManager.LayoutControl(new LayoutManager.RubberLayout());
      _statusTabLayoutManagerControl.Dock = DockStyle.Fill;
      _statusTabPage.Controls.Add(_statusTabLayoutManagerControl);
      // Adding the panel to the layout control moves it off the tab page it was added to in
      // InitializeTabPages, because a control has only one parent.
      _statusTabLayoutManagerControl.Controls.Add(_StatusWifiControlPanel);
      _statusTabLayoutManagerControl.ContrAdd(_StatusWifiControlPanel);
      if (_stateManager.BluetoothUIEnabled)
      {
        _statusTabLayoutManagerControl.Controls.Add(_StatusBluetoothControlPanel);
        _statusTabLayoutManagerControl.ContrAdd(_StatusBluetoothControlPanel);
      }

      //Wifi Status 
      _statusTabWifiLayoutManager = new LayoutManager.LayoutControl(new LayoutManager.RubberLayout());
      _statusTabWifiLayoutManager.Dock = DockStyle.Fill;
      _statusTabWifiLayoutManager.BackColor = Color.White;
      _StatusWifiControlPanel.Controls.Add(_statusTabWifiLayoutManager);
      _statusTabWifiLayoutManager.AddControlsToLayout(_StatusWifiControlPanel);
      // Bluetooth Status 
      if (_stateManager.BluetoothUIEnabled)
      {
        _statusTabBluetoothLayoutManager = new LayoutManager.LayoutControl(new LayoutManager.RubberLayout());
        _statusTabBluetoothLayoutManager.Dock = DockStyle.Fill;
        _statusTabBluetoothLayoutManager.BackColor = Color.White;
        _StatusBluetoothControlPanel.Controls.Add(_statusTabBluetoothLayoutManager);
        _statusTabBluetoothLayoutManager.AddControlsToLayout(_StatusBluetoothControlPanel);
      }

      //Depending on whether Bluetooth is enabled in hte config file, this will enable 2 radios
      _stateManager.GetUIBitmask(UIBitmask.STATUS_TAB, ref bitmask);
      // with the wifi definition, use all of the status tab...
      if (bitmask == 1)
      {
        _StatusWifiControlPanel.Dock = DockStyle.Fill;
        _statusTabLayoutManagerControl.ContrAdd(_StatusWifiControlPanel);
        if (_stateManager.BluetoothUIEnabled)
        {
          _StatusBluetoothControlPanel.Visible = false;
        }
      }
      // with the bluetooth definition, use all of the status tab...
      else if (bitmask == 2)
      {
        _StatusBluetoothControlPanel.Dock = DockStyle.Fill;
        _statusTabLayoutManagerControl.ContrAdd(_StatusBluetoothControlPanel);
        _StatusWifiControlPanel.Visible = false;
      }
      // traditional wifi-bluetooth combo...
      else
      {
        // Each panel gets half the tab page height, for example 100 pixels each on a 200-pixel
        // page.
        _StatusWifiControlPanel.Height = (_statusTabPage.Height / 2);                // Arbitrary height for wifi status panel
        _StatusBluetoothControlPanel.Height = (_statusTabPage.Height / 2);           // Arbitrary height for bluetooth panel
        _StatusWifiControlPanel.Dock = DockStyle.Top;                                // Dock Top for stacked effect
        _StatusBluetoothControlPanel.Dock = DockStyle.Bottom;                        // Dock Bottom for statcked effect
        _statusTabLayoutManagerControl.ContrAdd(_StatusBluetoothControlPanel);
        _statusTabLayoutManagerControl.ContrAdd(_StatusWifiControlPanel);
      }

      //Config tab
      configTabLayoutManagerControl = new LayoutManager.LayoutControl(new LayoutManager.RubberLayout());
      configTabLayoutManagerControl.Dock = DockStyle.Fill;
      _configTabPage.Controls.Add(configTabLayoutManagerControl);
      configTabLayoutManagerControl.Controls.Add(_ConfigWifiControlPanel);
      configTabLayoutManagerControl.ContrAdd(_ConfigWifiControlPanel);
      if (_stateManager.BluetoothUIEnabled)
      {
        configTabLayoutManagerControl.Controls.Add(_ConfigBluetoothControlPanel);
        configTabLayoutManagerControl.ContrAdd(_ConfigBluetoothControlPanel);
      }

      //config wifi panel
      configTabWifiLayoutManager = new LayoutManager.LayoutControl(new LayoutManager.RubberLayout());
      configTabWifiLayoutManager.Dock = DockStyle.Fill;
      configTabWifiLayoutManager.BackColor = Color.White;
      _ConfigWifiControlPanel.Controls.Add(configTabWifiLayoutManager);
      configTabWifiLayoutManager.AddControlsToLayout(_ConfigWifiControlPanel);

      //Config bluetooth panel
      if (_stateManager.BluetoothUIEnabled)
      {
        configTabBluetoothLayoutManager = new LayoutManager.LayoutControl(new LayoutManager.RubberLayout());
        configTabBluetoothLayoutManager.Dock = DockStyle.Fill;
        configTabBluetoothLayoutManager.BackColor = Color.White;
        _ConfigBluetoothControlPanel.Controls.Add(configTabBluetoothLayoutManager);
        configTabBluetoothLayoutManager.AddControlsToLayout(_ConfigBluetoothControlPanel);
      }

      //Depending on whether Bluetooth is enabled in hte config file, this will enable 2 radios
      _stateManager.GetUIBitmask(UIBitmask.CONFIG_TAB, ref bitmask);
      //Wifi Only..
      if (bitmask == 1)
      {
        _ConfigWifiControlPanel.Dock = DockStyle.Fill;
        configTabLayoutManagerControl.ContrAdd(_ConfigWifiControlPanel);
        if (_stateManager.BluetoothUIEnabled)
        {
          _ConfigBluetoothControlPanel.Visible = false;
        }
      }
      //or Bluetooth LS
      else if (bitmask == 2)
      {
        _ConfigBluetoothControlPanel.Dock = DockStyle.Fill;
        configTabLayoutManagerControl.ContrAdd(_ConfigBluetoothControlPanel);
        _ConfigWifiControlPanel.Visible = false;
      }
      // traditional wifi-bluetooth combo...
      else
      {
        _ConfigWifiControlPanel.Height = (_configTabPage.Height / 2);                // Arbitrary height for wifi status panel
        _ConfigBluetoothControlPanel.Height = (_configTabPage.Height / 2);           // Arbitrary height for bluetooth panel
        _ConfigWifiControlPanel.Dock = DockStyle.Top;                                // Dock Top for stacked effect
        _ConfigBluetoothControlPanel.Dock = DockStyle.Bottom;                        // Dock Bottom for statcked effect
        configTabLayoutManagerControl.ContrAdd(_ConfigBluetoothControlPanel);
        configTabLayoutManagerControl.ContrAdd(_ConfigWifiControlPanel);
      }

      //Get Ab0ot Tab
      _aboutTabLayoutManagerControl = new LayoutManager.LayoutControl(new LayoutManager.RubberLayout());
      _aboutTabLayoutManagerControl.Dock = DockStyle.Fill;
      _aboutTabPage.Controls.Add(_aboutTabLayoutManagerControl);
      _aboutTabLayoutManagerControl.Controls.Add(_aboutControl);
      _aboutTabLayoutManagerControl.ContrAdd(_aboutControl);
      //About panel
      _aboutTabLayoutManager = new LayoutManager.LayoutControl(new LayoutManager.RubberLayout());
      _aboutTabLayoutManager.Dock = DockStyle.Fill;
      _aboutTabLayoutManager.BackColor = Color.White;
      _aboutControl.Controls.Add(_aboutTabLayoutManager);
      _aboutTabLayoutManager.AddControlsToLayout(_aboutControl);
    }

    /// <summary>
    /// A non-zero admin override in the global settings turns on admin mode before the form is
    /// first shown.
    /// </summary>
    private void MainWindowForm_Load(object sender, System.EventArgs e)
    {
      if (_globalConfig.getAdminOverride() != 0)
      {
        _stateManager.SetAdminMode(true);
      }

      // it's okay to start getting old data if interested
      Program.g_formLoaded = true;
    }

    private void MainWindowForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // Only the Wi-Fi controls' panels are on the form, so the form never disposes the controls;
      // disposing them here ends their status subscriptions before the panels are gone.
      _StatusWifiControl.Dispose();
      _ConfigWifiControl.Dispose();
    }

    /// <summary>
    /// The About control is initialized only the first time its tab is chosen, and the handler then
    /// detaches itself so this happens once.
    /// </summary>
    private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Index 2 is the About tab because of the order in which InitializeTabPages adds the pages.
      if (tabControl.SelectedIndex == 2)
      {
        _aboutControl.Initialize();
        tabControl.SelectedIndexChanged -= tabControl_SelectedIndexChanged;
      }
    }

    #region Windows Form Designer generated code
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.MainMenu mainMenu1;
    private System.Windows.Forms.TabControl tabControl;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.mainMenu1 = new System.Windows.Forms.MainMenu();
      this.tabControl = new System.Windows.Forms.TabControl();
      this.SuspendLayout();
      // 
      // tabControl
      // 
      this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabControl.Location = new System.Drawing.Point(0, 0);
      this.tabControl.Name = "tabControl";
      this.tabControl.SelectedIndex = 0;
      this.tabControl.Size = new System.Drawing.Size(318, 220);
      this.tabControl.TabIndex = 0;
      this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
      // 
      // MainWindowForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.AutoScroll = true;
      this.ClientSize = new System.Drawing.Size(318, 220);
      this.Controls.Add(this.tabControl);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "MainWindowForm";
      this.Text = "Taldavia Connection Manager";
      this.Load += new System.EventHandler(this.MainWindowForm_Load);
      this.Closing += new System.ComponentModel.CancelEventHandler(this.MainWindowForm_Closing);
      this.ResumeLayout(false);
    }
    #endregion
	}
}

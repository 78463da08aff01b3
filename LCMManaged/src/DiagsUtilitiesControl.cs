/*
 * Shows a diagnostics panel where the user picks the broker trace level and its output
 * destination, and can write a diagnostics report on demand. The constructor reads the current
 * level and destination from the broker to preselect the combo box. The selection handler writes
 * the chosen level and destination back. The button runs the report and then tells the user where
 * it went. One combo index encodes both values: indexes up to 3 send tracing to the log file,
 * higher ones to debug output, and index 0 also disables the report button. The report reads radio
 * status, global settings and profile settings through the SDK calls and logs them line by line.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace LCMManaged
{
  public class DiagsUtilitiesControl : UserControl
  {
    /// <summary>
    /// Created in the constructor after the designer controls exist; it fills this control and is
    /// handed this control's children.
    /// </summary>
    private LayoutManager.LayoutControl _diagsUtilitiesLayoutManagerControl;
    private GlobalSetting globals;
    /// <summary>
    /// Used only by DumpDiags, for the registry reads of the driver version and the profile keys.
    /// </summary>
    StateClass stateclass;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label debugLabel;
    /// <summary>
    /// The selection handler expects its Tag to hold a DisplaySetup whose valuelist maps each list
    /// index to a trace level value.
    /// </summary>
    private System.Windows.Forms.ComboBox debugcomboBox;
    private System.Windows.Forms.Button dumpButton;
    private System.Windows.Forms.Label StatusWiFiPanelLabel;

    public DiagsUtilitiesControl()
    {
      InitializeComponent();

      // Must run after InitializeComponent, because it writes to the labels and button created
      // there.
      InitializeMUIStrings();

      globals = GlobalSetting.Instance;

      stateclass = StateClass.Instance;

      int   selectval = Taldavia.TorvoDorClass.IBGetComponentTraceLevel( Taldavia.TorvoDorClass.IBComponentID.IBTC_BROKER );
      int broker_trace = Taldavia.TorvoDorClass.IBGetBrokerOutputDestination();

      // Any level above 3 falls back to 0 so that it fits the list; for example, level 5 is shown
      // as item 0.
      if( selectval > 3)
        selectval = 0;

      WifiGlobalsDialog.BuildListViewItem(debugcomboBox, GlobalItemTag.DEBUG_LEVEL_ITEM, selectval);



      // When tracing goes to debug output at a nonzero level, the item three places further down
      // is chosen. For example, level 2 selects index 5, which the handler maps back to the debug
      // destination. Otherwise the index stays as BuildListViewItem left it, and the button stays
      // disabled as the designer set it.
      if( ( broker_trace == (int)Taldavia.TorvoDorClass.Trace_Dest.TRACE_TO_DEBUG ) && ( selectval > 0) )
      {
        // Setting SelectedIndex to a new value raises SelectedIndexChanged, so the handler also
        // runs here if its checks pass.
        debugcomboBox.SelectedIndex = selectval + 3;
        dumpButton.Enabled = true;
      }

      _diagsUtilitiesLayoutManagerControl = new LayoutManager.LayoutControl( new LayoutManager.RubberLayout() );

      _diagsUtilitiesLayoutManagerControl.Dock = DockStyle.Fill;


      _diagsUtilitiesLayoutManagerControl.BackColor = Color.White;

      this.Controls.Add( _diagsUtilitiesLayoutManagerControl );
      _diagsUtilitiesLayoutManagerControl.AddControlsToLayout( this );
      // Replaces the 240x195 designer size with the program's working area.
      this.Size = new System.Drawing.Size( Program.GetWorkingAreaWidth(), Program.GetWorkingAreaHeight() );
    }

    /// <summary>
    /// Looks up each text by key through Program.GetString, so the English texts set in
    /// InitializeComponent are only defaults.
    /// </summary>
    private void InitializeMUIStrings()
    {
      debugLabel.Text = Program.GetString("DEBUG_LEVEL") + ": ";
      dumpButton.Text = Program.GetString("SAVE_DIAGNOSTICS") ;

      StatusWiFiPanelLabel.Text = Program.GetString("WIFI") + " " + Program.GetString("DEBUG");
    }

    private void debugcomboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      DisplaySetup setup = (DisplaySetup)debugcomboBox.Tag;

      // Acts only when the setup is not text-only, the list has items and no SettingForm is
      // attached; otherwise a new selection changes only what is shown.
      if (!setup.Textonly && debugcomboBox.Items.Count > 0 && (setup.SettingForm == null))
      {
        // The same valuelist entry goes to the setup and to the broker, so both hold one level for
        // the chosen index.
        setup.UpdateActiveIndex(setup.valuelist[debugcomboBox.SelectedIndex]);

        Taldavia.TorvoDorClass.IBSetComponentTraceLevel(Taldavia.TorvoDorClass.IBComponentID.IBTC_BROKER, setup.valuelist[debugcomboBox.SelectedIndex]);

        // Convert.ToBoolean on an int is true for any nonzero value, so only index 0 disables the
        // report button.
        dumpButton.Enabled = Convert.ToBoolean(debugcomboBox.SelectedIndex);

        // Index 0 to 3 sends output to the log file and 4 upward to debug output, which matches
        // the +3 offset the constructor uses. For example, index 2 gives the log file and index 5
        // gives debug output.
        if (debugcomboBox.SelectedIndex < 3 + 1)
          Taldavia.TorvoDorClass.IBSetBrokerOutputDestination((int)Taldavia.TorvoDorClass.Trace_Dest.TRACE_TO_LOG_FILE);
        else
          Taldavia.TorvoDorClass.IBSetBrokerOutputDestination((int)Taldavia.TorvoDorClass.Trace_Dest.TRACE_TO_DEBUG);
      }
    }


    private void dumpButton_Click(object sender, EventArgs e)
    {
      // Reads the destination after the dump, so the message names where this report went; a
      // dump that wrote nothing shows no location.
      if (DumpDiags())
        NotifyDebugDumpLocation();
    }

    /// <summary>
    /// Shows a message only for the two destinations handled below; any other destination value
    /// shows nothing.
    /// </summary>
    private void NotifyDebugDumpLocation()
    {
      switch ( Taldavia.TorvoDorClass.IBGetBrokerOutputDestination() )
      {
        case (int)Taldavia.TorvoDorClass.Trace_Dest.TRACE_TO_LOG_FILE: //TRACE_TO_LOG_FILE
          System.Windows.Forms.MessageBox.Show( Program.GetString("INFO_DIAG_INFO_SAVE_TO") + " " + Taldavia.TorvoDorClass.IBgetlogfilelocation() );
          break;
        case (int)Taldavia.TorvoDorClass.Trace_Dest.TRACE_TO_DEBUG: //TRACE_TO_DEBUG
          System.Windows.Forms.MessageBox.Show( Program.GetString("INFO_DIAG_INFO_SAVE_TO") + " " + Program.GetString( "DEBUG_OUTPUT" ) );
          break;
      }
    }

    /// <summary>
    /// Writes driver status, global settings, the active profile and a registry count of profiles
    /// to the broker log at trace level 1. If GetCurrentStatus fails, nothing is written and false
    /// is returned.
    /// </summary>
    private bool DumpDiags()
    {
      Taldavia.WIFI.SDK.CF10G_STATUS CF10G_STATUS = new Taldavia.WIFI.SDK.CF10G_STATUS();
      Taldavia.WIFI.SDK.SDCERR sdcerr;
      UInt32 numconfigs = 0;
      UInt32 currentconfig = 0;

      System.Text.StringBuilder configname = new System.Text.StringBuilder();

      // Every later read and log line depends on this call; on failure the method skips straight
      // to returning false.
      sdcerr = Taldavia.WIFI.SDK.GetCurrentStatus(ref CF10G_STATUS);

      if (sdcerr == Taldavia.WIFI.SDK.SDCERR.SDC_SUCCESS)
      {
        int driverVersion;
        int driverMajor;
        int driverMinor;
        int driverBug;
        // The status packs four bytes from high to low. For example, 0x04030201 gives version 4,
        // major 3, minor 2 and bug 1, and the line below prints only "v3.2.1".
        driverVersion = CF10G_STATUS.driverVersion >> 24;
        driverMajor = (CF10G_STATUS.driverVersion >> 16) & 0xff;
        driverMinor = (CF10G_STATUS.driverVersion >> 8) & 0xff;
        driverBug = (CF10G_STATUS.driverVersion >> 0) & 0xff;


        Taldavia.TorvoDorClass.IBlogdata(LCMManaged.Properties.Resources.DIAG_OUTPUT + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);

        Taldavia.TorvoDorClass.IBlogdata("Corvale Connection Manager Version: v" + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString() + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata("Driver Version: v" + driverMajor + "." + driverMinor + "." + driverBug + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);

        Taldavia.TorvoDorClass.IBlogdata("cardstate " + CF10G_STATUS.cardState + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata("eapType " + CF10G_STATUS.eapType + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata("bitRate " + CF10G_STATUS.bitRate + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata("txPower " + CF10G_STATUS.txPower + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata("channel " + CF10G_STATUS.channel + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata("rssi " + CF10G_STATUS.rssi + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata("Client Name: " + CF10G_STATUS.clientName + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        // The four address bytes are printed as dotted decimal.
        Taldavia.TorvoDorClass.IBlogdata("Client IP: " + CF10G_STATUS.client_IP[0] + "." + CF10G_STATUS.client_IP[1] + "." + CF10G_STATUS.client_IP[2] + "." + CF10G_STATUS.client_IP[3] + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        // Each of the six bytes is printed as two lowercase hex digits joined with dots, for
        // example "00.1a.2b.3c.4d.5e".
        Taldavia.TorvoDorClass.IBlogdata("Client MAC: " + CF10G_STATUS.client_MAC[0].ToString("x2") + "." + CF10G_STATUS.client_MAC[1].ToString("x2") + "." + CF10G_STATUS.client_MAC[2].ToString("x2") + "." + CF10G_STATUS.client_MAC[3].ToString("x2") + "." + CF10G_STATUS.client_MAC[4].ToString("x2") + "." + CF10G_STATUS.client_MAC[5].ToString("x2") + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata("AP Name: " + CF10G_STATUS.APName + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata("AP IP: " + CF10G_STATUS.AP_IP[0] + "." + CF10G_STATUS.AP_IP[1] + "." + CF10G_STATUS.AP_IP[2] + "." + CF10G_STATUS.AP_IP[3] + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata("Profile Name: " + CF10G_STATUS.configName + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.WIFI.SDK.GetNumConfigs(ref numconfigs);
        // Fills configname, which GetConfig below needs, so this call has to come first.
        Taldavia.WIFI.SDK.GetCurrentConfig(ref currentconfig, configname);

        Taldavia.TorvoDorClass.IBlogdata(numconfigs + " configs, current " + currentconfig + ", name " + configname + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);

        // All three structures are fetched before any is logged, whichever of them the active
        // profile ends up using.
        Taldavia.WIFI.SDK.SDCGlobalConfig GlobalCFG = new Taldavia.WIFI.SDK.SDCGlobalConfig();
        Taldavia.WIFI.SDK.SDC3rdPartyConfig SDC3rdPartyCFG = new Taldavia.WIFI.SDK.SDC3rdPartyConfig();
        Taldavia.WIFI.SDK.SDCConfig SDCCfg = new Taldavia.WIFI.SDK.SDCConfig();

        Taldavia.WIFI.SDK.GetGlobalSettings(ref GlobalCFG);

        Taldavia.WIFI.SDK.GetConfig(configname.ToString(), ref SDCCfg);

        Taldavia.WIFI.SDK.Get3rdPartyConfig(ref SDC3rdPartyCFG);



        Taldavia.TorvoDorClass.IBlogdata(LCMManaged.Properties.Resources.GLOBAL_OUTPUT + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata(" frag " + GlobalCFG.fragThreshold + " RTS " + GlobalCFG.RTSThreshold + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);

        Taldavia.TorvoDorClass.IBlogdata(" RX div " + GlobalCFG.RxDiversity + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata(" TX div " + GlobalCFG.TxDiversity + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata(" auth " + GlobalCFG.authTimeout + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata(" Roam trig " + GlobalCFG.roamTrigger + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata(" Roam delta " + GlobalCFG.roamDelta + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata(" Roam period " + GlobalCFG.roamPeriod + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata(" BTcoexist " + GlobalCFG.BTcoexist + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata(" LEDused " + GlobalCFG.ledUsed + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata(" RegDomain " + GlobalCFG.regDomain + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata(" txMax " + GlobalCFG.txMax + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata(" txMaxA " + GlobalCFG.txMaxA + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata(" PING payload " + GlobalCFG.pingPayload + " timeout " + GlobalCFG.pingTimeout + " delay " + GlobalCFG.pingDelay + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata(" Radiostate " + GlobalCFG.radioState + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata(" FCCtest " + GlobalCFG.FCCtest + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata(" AdminOverride " + GlobalCFG.adminOverride + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata(" Cert path " + GlobalCFG.certPath + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        // X4 pads the value to four uppercase hex digits; for example, 255 prints as "00FF".
        Taldavia.TorvoDorClass.IBlogdata(" bLRS " + GlobalCFG.bLRS.ToString("X4") + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata(" aLRS " + GlobalCFG.aLRS.ToString("X4") + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata(" Roam Avg Window " + GlobalCFG.avgWindow + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata(" Probe Delay " + GlobalCFG.probeDelay + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        int regvalue = 0;
        // On a failed registry read, a "--" placeholder line is written in place of the version.
        if (stateclass.GetRegistryDword(Properties.Resources.DBASEREGS, Properties.Resources.DRIVERFULLVERSION, ref regvalue, 0))
        {
          driverVersion = regvalue >> 24;
          driverMajor = (regvalue >> 16) & 0xff;
          driverMinor = (regvalue >> 8) & 0xff;
          driverBug = (regvalue >> 0) & 0xff;

          Taldavia.TorvoDorClass.IBlogdata("DriverFullVersion v" + driverVersion + "." + driverMajor + "." + driverMinor + "." + driverBug + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        }
        else
        {
          Taldavia.TorvoDorClass.IBlogdata("DriverFullVersion: --" + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        }


        Taldavia.TorvoDorClass.IBlogdata(LCMManaged.Properties.Resources.CONFIG_OUTPUT + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);

        // Profile index 0 logs the third-party settings; any other index logs the named profile's
        // settings plus its SSID and security types.
        if (currentconfig == 0)
        {
          Taldavia.TorvoDorClass.IBlogdata(" client name " + SDC3rdPartyCFG.clientName + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
          Taldavia.TorvoDorClass.IBlogdata(" PowerSave " + SDC3rdPartyCFG.powerSave + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
          Taldavia.TorvoDorClass.IBlogdata(" TxPower " + SDC3rdPartyCFG.txPower + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
          Taldavia.TorvoDorClass.IBlogdata(" bitrate " + SDC3rdPartyCFG.bitRate + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
          Taldavia.TorvoDorClass.IBlogdata(" radioMode " + SDC3rdPartyCFG.radioMode + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        }
        else
        {
          Taldavia.TorvoDorClass.IBlogdata(" client name " + SDCCfg.clientName + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
          Taldavia.TorvoDorClass.IBlogdata(" PowerSave " + SDCCfg.powerSave + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
          Taldavia.TorvoDorClass.IBlogdata(" TxPower " + SDCCfg.txPower + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
          Taldavia.TorvoDorClass.IBlogdata(" bitrate " + SDCCfg.bitRate + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
          Taldavia.TorvoDorClass.IBlogdata(" radioMode " + SDCCfg.radioMode + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
          Taldavia.TorvoDorClass.IBlogdata(" SSID " + SDCCfg.SSID + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
          Taldavia.TorvoDorClass.IBlogdata(" authType " + SDCCfg.authType + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
          Taldavia.TorvoDorClass.IBlogdata(" eapType " + SDCCfg.eapType + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
          Taldavia.TorvoDorClass.IBlogdata(" wepType " + SDCCfg.wepType + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        }
        // Reuses numconfigs to count profile keys in the registry. It checks Config00 through
        // Config19, so the count is at most 20, and it can differ from the SDK count logged
        // earlier.
        numconfigs = 0;
        for (int i = 0; i < 20; i++)
        {
          string configKeyPath = Properties.Resources.BASEREGS + "\\Config" + i.ToString("d2");

          if (stateclass.DoesRegistryKeyExist(configKeyPath))
          {
            numconfigs++;
          }
        }
        Taldavia.TorvoDorClass.IBlogdata(numconfigs + " Configs found" + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
        Taldavia.TorvoDorClass.IBlogdata(LCMManaged.Properties.Resources.END_DIAGNOSTICS + Environment.NewLine, Taldavia.TorvoDorClass.Trace_Level.IB_TRACE_LEVEL_LOW);
      }
      // Tests the same status result as the branch above, so true means the report was written.
      return sdcerr == Taldavia.WIFI.SDK.SDCERR.SDC_SUCCESS;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose( bool disposing )
    {
      if ( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    /// <summary>
    /// Creates the designer layout with English default texts. The combo box is a drop-down list,
    /// so only list items can be selected. The report button starts disabled, and both event
    /// handlers are wired here.
    /// </summary>
    private void InitializeComponent()
    {
      this.debugLabel = new System.Windows.Forms.Label();
      this.debugcomboBox = new System.Windows.Forms.ComboBox();
      this.dumpButton = new System.Windows.Forms.Button();
      this.StatusWiFiPanelLabel = new System.Windows.Forms.Label();
      this.SuspendLayout();
      //
      // debugLabel
      //
      this.debugLabel.Location = new System.Drawing.Point( 3, 36 );
      this.debugLabel.Name = "debugLabel";
      this.debugLabel.Size = new System.Drawing.Size( 97, 20 );
      this.debugLabel.Text = "Debug Level: ";
      this.debugLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
      //
      // debugcomboBox
      //
      this.debugcomboBox.Location = new System.Drawing.Point( 106, 33 );
      this.debugcomboBox.Name = "debugcomboBox";
      this.debugcomboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.debugcomboBox.Size = new System.Drawing.Size( 131, 23 );
      this.debugcomboBox.TabIndex = 2;
      this.debugcomboBox.SelectedIndexChanged += new System.EventHandler( this.debugcomboBox_SelectedIndexChanged );
      //
      // dumpButton
      //
      this.dumpButton.Enabled = false;
      this.dumpButton.Location = new System.Drawing.Point( 106, 71 );
      this.dumpButton.Name = "dumpButton";
      this.dumpButton.Size = new System.Drawing.Size( 131, 20 );
      this.dumpButton.TabIndex = 5;
      this.dumpButton.Text = "Save Diagnostics";
      this.dumpButton.Click += new System.EventHandler( this.dumpButton_Click );
      //
      // StatusWiFiPanelLabel
      //
      this.StatusWiFiPanelLabel.BackColor = System.Drawing.Color.DodgerBlue;
      this.StatusWiFiPanelLabel.ForeColor = System.Drawing.Color.Snow;
      this.StatusWiFiPanelLabel.Location = new System.Drawing.Point( 0, 0 );
      this.StatusWiFiPanelLabel.Name = "StatusWiFiPanelLabel";
      this.StatusWiFiPanelLabel.Size = new System.Drawing.Size( 240, 25 );
      this.StatusWiFiPanelLabel.Text = "Wi-Fi Debug";
      //
      // DiagsUtilitiesControl
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.Color.Snow;
      this.Controls.Add( this.StatusWiFiPanelLabel );
      this.Controls.Add( this.dumpButton );
      this.Controls.Add( this.debugcomboBox );
      this.Controls.Add( this.debugLabel );
      this.Name = "DiagsUtilitiesControl";
      this.Size = new System.Drawing.Size( 240, 195 );
      this.ResumeLayout( false );
    }
  }
}

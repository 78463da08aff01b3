/*
 * Provides a panel for Wi-Fi settings: a radio on/off check box, a combo for choosing the active
 * profile, and buttons that open modal dialogs for profiles, globals, utilities and scanning. The
 * constructor takes the ProfileManager and WifiStatusManager singletons before
 * InitializeComponent, then localizes the labels, subscribes to status events and loads the radio
 * state and profile list. Card-state events only enable or disable the Scan button. The profile
 * list is rebuilt after each dialog closes. Combo and check box changes reach the SDK only while
 * Program.g_formLoaded is true.
 */
using System;
using System.Text;
using System.Windows.Forms;
using static Taldavia.WIFI.SDK;

using Taldavia;

namespace LCMManaged
{
    public partial class WifiConfiguartionControl : UserControl
    {
        #region Public interface
        public WifiConfiguartionControl()
        {
            // Both fields must be set before InitializeControls, which subscribes to the status
            // manager and fills the combo through the profile manager.
            profileManager = ProfileManager.Instance;
            wifiStatusManager = WifiStatusManager.Instance;
            InitializeComponent();
            InitializeMUIStrings();
            InitializeControls();
        }
        #endregion

        #region Private implementation

        private void InitializeMUIStrings()
        {
            ConfigWifiActivelabel.Text = Program.GetString("ACTIVE_PROFILE") + ":";
            ConfigWifiProfileButton.Text = Program.GetString("PROFILES");
            ConfigWifiScanbutton.Text = Program.GetString("SCAN");
            ConfigWifiGlobalsButton.Text = Program.GetString("GLOBALS");
            ConfigWifiAdvancedButton.Text = Program.GetString("UTILITIES");
            ConfigWifiEnableBox.Text = Program.GetString("WIFI") + " (" + Program.GetString("ON") + "/" + Program.GetString("OFF") + ")";
        }

        private void InitializeControls()
        {
            // The Dispose override in the Designer partial removes this handler; otherwise the
            // singleton manager's event would keep a reference to this control after disposal.
            wifiStatusManager.WSM_WifiStatusEvent += new WSM_WiFiStatusDelegate(this.Wifi_StatusEventHandler);

            // Setting Checked raises CheckStateChanged; while g_formLoaded is false, that handler
            // only logs and does not switch the radio.
            ConfigWifiEnableBox.Checked = Convert.ToBoolean(GlobalSetting.Instance.getRadioState());
            PopulateProfileList();
        }

        public Panel GetWifiPanel()
        {
            return ConfigWifiControlPanel;
        }

        /// <summary>
        /// Only toggles the Scan button: the five states listed disable it, and any other card
        /// state enables it.
        /// </summary>
        private void Wifi_StatusEventHandler(WifiStatusEventArgs e)
        {
            switch (e.status.cardState)
            {
                case CARDSTATE.CARD_NOT_PRESENT:
                case CARDSTATE.USER_RADIO_OFF:
                case CARDSTATE.ASLEEP:
                case CARDSTATE.ADAPTER_NOT_FOUND:
                case CARDSTATE.HARDWARE_FAILURE:
                    // BeginInvoke queues the change to the thread that owns the button and returns
                    // without waiting; the IsDisposed check runs when the queued delegate
                    // executes, because the control can be disposed in between.
                    ConfigWifiScanbutton.BeginInvoke((System.Action)delegate
                    {
                        if (IsDisposed)
                            return;
                        ConfigWifiScanbutton.Enabled = false;
                    });
                    break;
                default:
                    ConfigWifiScanbutton.BeginInvoke((System.Action)delegate
                    {
                        if (IsDisposed)
                            return;
                        ConfigWifiScanbutton.Enabled = true;
                    });
                    break;
            }
        }

        private void PopulateProfileList()
        {
            // Cleared first, so the combo stays empty when the refresh fails, there are no
            // profiles, or the name list is null.
            ConfigActiveBox.Items.Clear();

            if (profileManager.RefreshConfigs().Equals(SDCERR.SUCCESS))
            {
                if (profileManager.NumberofProfiles > 0)
                {
                    var configs = profileManager.getProfileNames();
                    if (configs != null)
                    {
                        ConfigActiveBox.BeginUpdate();

                        foreach (var configName in configs)
                            ConfigActiveBox.Items.Add(configName);

                        ConfigActiveBox.EndUpdate();

                        // The handler is detached while SelectedIndex is set, so this programmatic
                        // selection does not call ActivateConfig; it is reattached right after.
                        // The index must be -1 or within the names just added.
                        this.ConfigActiveBox.SelectedIndexChanged -= new System.EventHandler(this.ConfigActiveBox_SelectedIndexChanged);
                        ConfigActiveBox.SelectedIndex = (int)profileManager.ActiveProfileIndex();
                        this.ConfigActiveBox.SelectedIndexChanged += new System.EventHandler(this.ConfigActiveBox_SelectedIndexChanged);
                    }
                }
            }

            // Evaluated even when the list could not be loaded; the combo is usable only when no
            // third-party config is active and auto profile is off.
            ConfigActiveBox.Enabled = (!profileManager.IsThirdPartyActive() && !GlobalSetting.Instance.IsAutoProfileEnabled()) ? true : false;
        }


        private void ConfigWifiProfileButton_Click(object sender, EventArgs e)
        {
            Taldavia.TorvoDorClass.IBlogdata("Configuration Tab: Profile Button Click. \r\n", Taldavia.TorvoDorClass.Trace_Level.TRACE_IMPORTANT);

            // Picks the dialog layout for the current screen orientation; either way, the list is
            // rebuilt after the dialog closes, so the combo shows what the profile manager reports
            // afterwards.
            if (Program.IsPortrait())
            {
                using (WifiProfileDialogPortrait wpd = new WifiProfileDialogPortrait())
                {
                    wpd.ShowDialog();
                }
            }
            else
            {
                using (WifiProfileDialogLandscape wpd = new WifiProfileDialogLandscape())
                {
                    wpd.ShowDialog();
                }
            }
            PopulateProfileList();
        }

        private void ConfigActiveBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            Taldavia.TorvoDorClass.IBlogdata("Configuration Tab: Active Profile Combo Box selection change. \r\n", Taldavia.TorvoDorClass.Trace_Level.TRACE_IMPORTANT);

            // Selections made before the form is loaded are only logged; after that, the selected
            // item's text is passed as the config name to ActivateConfig.
            if (Program.g_formLoaded)
            {
                Taldavia.TorvoDorClass.IBlogdata("Active Profile Combo Box selection: " + ConfigActiveBox.GetItemText(ConfigActiveBox.SelectedItem) + "\r\n", Taldavia.TorvoDorClass.Trace_Level.TRACE_INFORMATION);

                Taldavia.WIFI.SDK.ActivateConfig(ConfigActiveBox.GetItemText(ConfigActiveBox.SelectedItem));
            }
        }

        private void ConfigWifiGlobalsButton_Click(object sender, EventArgs e)
        {
            Taldavia.TorvoDorClass.IBlogdata("Configuration Tab: Global Button Click. \r\n", Taldavia.TorvoDorClass.Trace_Level.TRACE_IMPORTANT);
            using (WifiGlobalsDialog wgd = new WifiGlobalsDialog())
            {
                wgd.ShowDialog();
            }

            PopulateProfileList();
        }

        private void ConfigWifiUtilitiesButton_Click(object sender, EventArgs e)
        {
            Taldavia.TorvoDorClass.IBlogdata("Configuration Tab: Utilities Button Click. \r\n", Taldavia.TorvoDorClass.Trace_Level.TRACE_IMPORTANT);
            using (DiagnosticsForm diagForm = new DiagnosticsForm())
            {
                diagForm.ShowDialog();
            }

            PopulateProfileList();
        }

        private void ConfigWifiScanbutton_Click(object sender, EventArgs e)
        {
            Taldavia.TorvoDorClass.IBlogdata("Configuration Tab: Scan Button Click. \r\n", Taldavia.TorvoDorClass.Trace_Level.TRACE_IMPORTANT);
            using (WifiScanDialog wsd = new WifiScanDialog())
            {
                wsd.ShowDialog();
                // Rebuilt inside the using block, after ShowDialog returns and before the dialog
                // is disposed.
                PopulateProfileList();
            }
        }

        private void ConfigWifiEnableBox_CheckStateChanged(object sender, EventArgs e)
        {
            Taldavia.TorvoDorClass.IBlogdata("Configuration Tab: Wifi Checkbox Click. \r\n", Taldavia.TorvoDorClass.Trace_Level.TRACE_IMPORTANT);
            if (Program.g_formLoaded)
            {
                // The wait cursor covers the RadioEnable or RadioDisable call and the global
                // settings refresh, and is reset afterwards.
                Cursor.Current = Cursors.WaitCursor;
                if (ConfigWifiEnableBox.CheckState == CheckState.Checked)
                {
                    Taldavia.WIFI.SDK.RadioEnable();
                }
                else
                {
                    Taldavia.WIFI.SDK.RadioDisable();
                }
                // The cached global config takes the new radio state, so a Globals save keeps it.
                GlobalSetting.Instance.RefreshGlobalSettings();

                Cursor.Current = Cursors.Default;

                Taldavia.TorvoDorClass.IBlogdata("Wifi Checkbox State: " + ConfigWifiEnableBox.CheckState + "\r\n", Taldavia.TorvoDorClass.Trace_Level.TRACE_INFORMATION);
            }
        }
        #endregion
    }
}

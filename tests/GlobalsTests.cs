/*
 * Drives the Globals dialog through reflection. Each test starts a new state with Fresh, opens
 * WifiGlobalsDialog, sets combo and text boxes on its tab controls, invokes the private click
 * handlers, and reads back what the SDK stores through Radio. The helpers reach private fields by
 * name, finding a tab's control as the field "_" + tab + "Control", so a renamed field in the
 * dialog breaks them. GlobalSetting and StateClass are singletons shared by every test, so Fresh
 * rereads the settings, turns admin mode on and clears the tab mask before returning.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LCMManaged;
using Microsoft.Win32;
using Taldavia.WIFI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Globals dialog and its tabs, as WifiGlobalsDialog joins them, against the radio's
    /// stand-in.
    /// </summary>
    public class GlobalsTests
    {
        /// <summary>
        /// Instance members only, public or not; F, Call and On all use these flags, so static
        /// fields and handlers are out of their reach.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        /// <summary>
        /// Reads a field by name from the object's runtime type; private fields declared in a base
        /// class are not found, and an unknown name ends in a NullReferenceException.
        /// </summary>
        static T F<T>(object o, string name) { return (T)o.GetType().GetField(name, Any).GetValue(o); }
        /// <summary>
        /// Invokes a handler as its event would, with a null sender and EventArgs.Empty; exceptions
        /// come back wrapped in TargetInvocationException.
        /// </summary>
        static void Call(object o, string name) { o.GetType().GetMethod(name, Any).Invoke(o, new object[] { null, EventArgs.Empty }); }
        /// <summary>
        /// Two hops: first the dialog's field for the tab's control, then the named field on that
        /// control, so tab "ccx" reads _ccxControl.
        /// </summary>
        static T On<T>(WifiGlobalsDialog d, string tab, string name) { return F<T>(F<object>(d, "_" + tab + "Control"), name); }
        /// <summary>
        /// Returns the selected item of the box named name plus "ComboBox", which the tests compare
        /// with the text the user sees, such as "-75 dBm".
        /// </summary>
        static object Shown(WifiGlobalsDialog d, string tab, string name) { return On<ComboBox>(d, tab, name + "ComboBox").SelectedItem; }

        static void Pick(WifiGlobalsDialog d, string tab, string name, string text)
        {
            ComboBox box = On<ComboBox>(d, tab, name + "ComboBox");
            // Fails with the missing text in the message, rather than letting IndexOf return -1
            // and clear the selection.
            Assert.True(box.Items.Contains(text), text + " not offered");
            // Setting SelectedIndex raises the box's change event, which is what enables Save in
            // the tests below.
            box.SelectedIndex = box.Items.IndexOf(text);
        }

        static SDK.SDCGlobalConfig Radio()
        {
            SDK.SDCGlobalConfig cfg = new SDK.SDCGlobalConfig();
            // A failed read fails the test here instead of returning an unfilled config.
            Assert.Equal(SDK.SDCERR.SUCCESS, SDK.GetGlobalSettings(ref cfg));
            return cfg;
        }

        // A fresh radio holding what change makes of its defaults, read as after a restart.
        static StateFolder Fresh(Func<SDK.SDCGlobalConfig, SDK.SDCGlobalConfig> change = null)
        {
            // The state is made before anything is written, so change edits the new radio's
            // defaults, and the caller's using disposes it.
            StateFolder s = new StateFolder();
            if (change != null)
            {
                // change receives the current settings and returns the edited config, which is
                // then written back.
                SDK.SDCGlobalConfig cfg = change(Radio());
                SDK.SetGlobalSettings(ref cfg);
            }
            // Rereads the singleton so dialogs opened afterwards see the written values, as after
            // a restart.
            GlobalSetting.Instance.RefreshGlobalSettings();
            // Admin mode on and mask 0 leave every tab shown and unlocked, undoing whatever an
            // earlier test left in these shared singletons and in the registry.
            StateClass.Instance.SetAdminMode(true);
            SetMask(0);
            return s;
        }

        static void SetMask(int mask)
        {
            // The Globals value here is the tab mask that WifiGlobalsDialog reads when it is
            // built; set bits hide tabs, so 0x5 leaves two.
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Taldavia\LCM"))
                k.SetValue("Globals", mask, RegistryValueKind.DWord);
        }

        // Closes the dialog, giving this answer to the question it asks.
        static void CloseAnswering(Form d, DialogResult answer)
        {
            // A Windows Forms timer ticks only while a message loop runs, here the modal loop of
            // the box that Close opens; disposing it after Close returns stops further ticks.
            using (Timer t = new Timer())
            {
                t.Interval = 100;
                t.Tick += (o, e) =>
                {
                    // Boxes are matched by type name; ToList copies OpenForms first, because
                    // setting DialogResult closes forms and so changes that collection.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.GetType().FullName.Contains("MessageBox")).ToList())
                        f.DialogResult = answer;
                };
                t.Start();
                // If Close asks nothing, no box appears and the answer goes unused.
                d.Close();
            }
        }

        [Fact]
        public void Open_LeavesOutMaskedTabs_AndShowsTheRadiosSettings()
        {
            // Fresh writes these four values before the dialog exists, so each assertion below
            // checks a value read from the radio and not a default.
            using (Fresh(c => { c.roamTrigger = SDK.ROAM_TRIG.RTRIG_75; c.CCXFeatures = SDK.CCX_FEATURES.CCX_FULL; c.TxDiversity = SDK.TX_DIV.TXDIV_AUX;
                                c.bLRS = GlobalSetting.CHAN_1713; return c; }))
            {
                // Set after Fresh, which clears the mask; 0x5 (bits 0 and 2) leaves two of the
                // four tabs.
                SetMask(0x5);
                using (WifiGlobalsDialog d = new WifiGlobalsDialog())
                {
                    Assert.Equal(new[] { "CCX/Auth", "Misc" }, F<TabControl>(d, "globalsTabControl").TabPages.Cast<TabPage>().Select(p => p.Text));
                    Assert.Equal("Full", Shown(d, "ccx", "ccxFeatures"));
                    Assert.Equal("Aux", Shown(d, "misc", "txDiversity"));
                }
                // With the mask cleared, the tabs hidden before show the values Fresh wrote.
                SetMask(0);
                using (WifiGlobalsDialog d = new WifiGlobalsDialog())
                {
                    Assert.Equal(4, F<TabControl>(d, "globalsTabControl").TabPages.Count);
                    Assert.Equal("-75 dBm", Shown(d, "roaming", "roamTrigger"));
                    Assert.Equal("1, 7, 13", Shown(d, "channel", "bgChannel"));
                }
            }
        }

        [Fact]
        public void Change_EnablesSave_SaveStores_AndClosingAsksYesNoCancel()
        {
            using (Fresh())
            {
                using (WifiGlobalsDialog d = new WifiGlobalsDialog())
                {
                    // Save starts disabled because nothing differs from the loaded settings.
                    Button save = F<Button>(d, "saveButton");
                    Assert.False(save.Enabled);
                    Pick(d, "roaming", "roamTrigger", "-60 dBm");
                    Assert.True(save.Enabled);
                    // Saving writes through to the radio at once and disables Save again.
                    Call(d, "saveButton_Click");
                    Assert.False(save.Enabled);
                    Assert.Equal(SDK.ROAM_TRIG.RTRIG_60, Radio().roamTrigger);
                }
                // Rereads the saved settings so the next dialog starts from -60 dBm.
                GlobalSetting.Instance.RefreshGlobalSettings();
                using (WifiGlobalsDialog d = new WifiGlobalsDialog())
                {
                    Assert.Equal("-60 dBm", Shown(d, "roaming", "roamTrigger"));
                    // Show makes the form visible, so closing asks its question and Visible tells
                    // whether the close went through.
                    d.Show();
                    Pick(d, "roaming", "roamTrigger", "-85 dBm");
                    // Cancel on the unsaved-changes question keeps the dialog open.
                    CloseAnswering(d, DialogResult.Cancel);
                    Assert.True(d.Visible);
                    // No closes without saving, so the singleton still holds -60 dBm.
                    CloseAnswering(d, DialogResult.No);
                    Assert.False(d.Visible);
                    Assert.Equal(SDK.ROAM_TRIG.RTRIG_60, GlobalSetting.Instance.getRoamTrigger());
                }
                using (WifiGlobalsDialog d = new WifiGlobalsDialog())
                {
                    d.Show();
                    Pick(d, "roaming", "roamTrigger", "-85 dBm");
                    // Yes saves while closing, so the radio holds -85 dBm once the using block
                    // ends.
                    CloseAnswering(d, DialogResult.Yes);
                }
                Assert.Equal(SDK.ROAM_TRIG.RTRIG_85, Radio().roamTrigger);
            }
        }

        [Fact]
        public void RadioSwitchedOff_StaysOffWhenGlobalsAreSaved()
        {
            using (Fresh())
            using (WifiConfiguartionControl control = new WifiConfiguartionControl())
            {
                // g_formLoaded is a public static on LCMManaged.Program; the check box is changed
                // while it is true, and finally resets it because the static outlives this test.
                FieldInfo loaded = typeof(GlobalSetting).Assembly.GetType("LCMManaged.Program").GetField("g_formLoaded");
                loaded.SetValue(null, true);
                try { F<CheckBox>(control, "ConfigWifiEnableBox").CheckState = CheckState.Unchecked; }
                finally { loaded.SetValue(null, false); }
                using (WifiGlobalsDialog d = new WifiGlobalsDialog())
                {
                    Pick(d, "roaming", "roamTrigger", "-60 dBm");
                    Call(d, "saveButton_Click");
                }
                // Two separate reads of the radio: the saved roam trigger arrived, and radioState
                // stayed 0 through the globals save.
                Assert.Equal((SDK.ROAM_TRIG.RTRIG_60, 0u), (Radio().roamTrigger, Radio().radioState));
            }
        }

        [Fact]
        public void RoamingAndCcxSettings_ReachTheirFields()
        {
            using (Fresh())
            using (WifiGlobalsDialog d = new WifiGlobalsDialog())
            {
                // Each Pick changes one option on its tab; nothing is stored until
                // saveButton_Click below.
                Pick(d, "roaming", "roamDelta", "25 dBm");
                Pick(d, "roaming", "roamPeriod", "40 seconds");
                Pick(d, "roaming", "aggressiveScan", "3 seconds");
                Pick(d, "ccx", "ccxFeatures", "Off");
                Pick(d, "ccx", "authServer", "Type 2");
                Pick(d, "ccx", "pmk", "OPMK");
                Pick(d, "ccx", "ttls", "PAP");
                On<TextBox>(d, "ccx", "authTimeoutTextBox").Text = "42";
                On<TextBox>(d, "ccx", "certsPathTextBox").Text = "/certs";
                Call(d, "saveButton_Click");

                SDK.SDCGlobalConfig r = Radio();
                Assert.Equal(SDK.ROAM_DELTA.RDELTA_25, r.roamDelta);
                Assert.Equal(SDK.ROAM_PERIOD.RPERIOD_40, r.roamPeriod);
                Assert.Equal(3u, r.aggScanTimer);
                Assert.Equal(SDK.CCX_FEATURES.CCX_OFF, r.CCXFeatures);
                // Compared as one array: "Type 2" and "OPMK" are both stored as 1, PAP as its enum
                // value, and the timeout text "42" as the number 42.
                Assert.Equal(new uint[] { 1, 1, (uint)SDK.TTLS_INNER_METHOD.TTLS_INNER_METHOD_PAP, 42 },
                             new[] { r.authServerType, r.PMKcaching, r.TTLSInnerMethod, r.authTimeout });
                Assert.Equal("/certs", r.certPath);
            }
        }

        [Fact]
        public void ChannelTab_StoresChannelSets()
        {
            using (Fresh())
            using (WifiGlobalsDialog d = new WifiGlobalsDialog())
            {
                Pick(d, "channel", "bgChannel", "1, 6, 11");
                Pick(d, "channel", "dfsChannels", "Optimized");
                Pick(d, "channel", "adhocChannel", "Channel 11");
                On<TextBox>(d, "channel", "dfsScanTimeTextBox").Text = "250";
                // Checking list items 0 and 23 gives the A-band mask bits 0 and 23, which is
                // 0x800001, so in this list the bit number is the item index and not the channel
                // number.
                using (WifiChannelSetDialog a = new WifiChannelSetDialog(WifiChannelSetDialog.ChannelType.CHANNEL_A))
                {
                    foreach (ListViewItem item in F<ListView>(a, "channelListView").Items)
                        item.Checked = item.Index == 0 || item.Index == 23;   // 36 and 165
                    // OK stores the set and marks the Globals dialog changed, as the Save check
                    // below shows.
                    Call(a, "okButton_Click");
                }
                Assert.True(F<Button>(d, "saveButton").Enabled);
                Call(d, "saveButton_Click");

                SDK.SDCGlobalConfig r = Radio();
                // "1, 6, 11" is stored as CHAN_1611, "Channel 11" as 11, and the DFS scan text as
                // 250.
                Assert.Equal(new uint[] { GlobalSetting.CHAN_1611, 0x800001, (uint)SDK.DFS_CHANNELS.DFS_OPTIMIZED, 11, 250 },
                             new[] { r.bLRS, r.aLRS, r.DFSchannels, r.defAdhocChannel, r.scanDFSTime });
            }
        }

        [Fact]
        public void MiscTab_StoresSettings_AndTheAdminPasswordButNotItsMask()
        {
            // autoProfile starts at 0, so after saving the only set bits are the ones this test
            // chooses.
            using (Fresh(c => { c.autoProfile = 0; return c; }))
            {
                // Two profiles for AutoProfileDialog to list; RefreshConfigs then reloads
                // ProfileManager's list so the dialog sees them.
                foreach (string name in new[] { "Auto0", "Auto1" })
                {
                    SDK.SDCConfig p = new SDK.SDCConfig();
                    SDK.CreateConfig(ref p);
                    p.configName = p.SSID = name;
                    Assert.Equal(SDK.SDCERR.SUCCESS, SDK.AddConfig(ref p));
                }
                Type pm = typeof(GlobalSetting).Assembly.GetType("LCMManaged.ProfileManager");
                pm.GetMethod("RefreshConfigs").Invoke(pm.GetProperty("Instance").GetValue(null), null);
                uint autoBit;
                using (WifiGlobalsDialog d = new WifiGlobalsDialog())
                {
                    Pick(d, "misc", "wme", "Off");
                    Pick(d, "misc", "rxDiversity", "Main");
                    Pick(d, "misc", "led", "On");
                    Pick(d, "misc", "trayIcon", "Off");
                    On<TextBox>(d, "misc", "fragThresholdTextBox").Text = "1500";
                    On<TextBox>(d, "misc", "rtsThresholdTextBox").Text = "700";
                    TextBox pwd = On<TextBox>(d, "misc", "adminPasswordTextBox");
                    // The box shows six asterisks, not the stored password.
                    Assert.Equal("******", pwd.Text);
                    pwd.Text = "s3cret";
                    using (AutoProfileDialog a = new AutoProfileDialog())
                    {
                        ListViewItem auto1 = F<ListView>(a, "profileListView").Items.Cast<ListViewItem>().Single(i => i.Text == "Auto1");
                        auto1.Checked = true;
                        // Bit 0 is the auto-profile switch and the profile at list index i is bit
                        // i+1: Auto1 at index 1 gives 0x2 << 1 = 0x4, so the stored value is 0x5.
                        autoBit = 0x2u << auto1.Index;
                        Call(a, "OKButton_Click");
                    }
                    Pick(d, "misc", "autoProfile", "On");
                    Call(d, "saveButton_Click");
                    // The box is masked again after saving.
                    Assert.Equal("******", pwd.Text);
                }
                SDK.SDCGlobalConfig r = Radio();
                // WME Off, Rx Main and tray Off are stored as 0, and LED On as 1.
                Assert.Equal(new uint[] { 0, 0, 1, 0, 1500, 700, 1u | autoBit },
                             new[] { r.WMEenabled, (uint)r.RxDiversity, r.ledUsed, r.trayIcon, r.fragThreshold, r.RTSThreshold, r.autoProfile });
                GlobalSetting.Instance.RefreshGlobalSettings();
                // After a reread the new password checks and the mask text does not, so the
                // asterisks were never saved as the password.
                Assert.True(GlobalSetting.Instance.checkPassword("s3cret"));
                Assert.False(GlobalSetting.Instance.checkPassword("******"));
            }
        }

        [Fact]
        public void AdminLock_LocksTabsUntilTheAdminPasswordIsGiven_UnlessOverridden()
        {
            using (Fresh())
            {
                // Turned off after Fresh turned it on, so the dialog is built locked.
                StateClass.Instance.SetAdminMode(false);
                using (WifiGlobalsDialog d = new WifiGlobalsDialog())
                {
                    Assert.False(F<Control>(d, "_miscControl").Enabled);
                    StateClass.Instance.SetAdminMode(true);
                    // The dialog applies admin mode in AdminLoginControlSetup, so that method is
                    // called again by hand after the mode changes.
                    d.GetType().GetMethod("AdminLoginControlSetup", Any).Invoke(d, null);
                    Assert.True(F<Control>(d, "_channelControl").Enabled);
                    Call(d, "adminLoginPictureBox_Click");   // logging out asks nothing
                    Assert.False(StateClass.Instance.InAdminMode());
                    Assert.False(F<Control>(d, "_roamingControl").Enabled);
                }
            }
            // adminOverride 1 disables the lock: the login picture is disabled and the tabs stay
            // enabled even though admin mode is off.
            using (Fresh(c => { c.adminOverride = 1; return c; }))
            {
                StateClass.Instance.SetAdminMode(false);
                using (WifiGlobalsDialog d = new WifiGlobalsDialog())
                {
                    Assert.False(F<PictureBox>(d, "adminLoginPictureBox").Enabled);
                    Assert.True(F<Control>(d, "_miscControl").Enabled);
                }
            }
        }

        [Fact]
        public void ChannelMasks_ChannelNIsBitNMinus1_InEveryChannelDialog()
        {
            using (Fresh(c => { c.bLRS = GlobalSetting.CHAN_1713; return c; }))
            {
                using (ChannelSelectionForm f = new ChannelSelectionForm())
                {
                    // CHAN_1713 holds channels 1, 7 and 13 as bits 0, 6 and 12, which is 0x1041.
                    Assert.Equal((uint)GlobalSetting.CHAN_1713, f.channelList);
                    F<CheckBox>(f, "checkBox14").Checked = true;
                    F<CheckBox>(f, "checkBox1").Checked = false;
                    // Checking box 14 adds bit 13 (0x2000) and unchecking box 1 drops bit 0:
                    // 0x1041 + 0x2000 - 0x1 = 0x3040.
                    Assert.Equal(0x3040u, f.channelList);
                }
                using (WifiChannelSetDialog b = new WifiChannelSetDialog(WifiChannelSetDialog.ChannelType.CHANNEL_BG))
                {
                    ListView list = F<ListView>(b, "channelListView");
                    // The BG list again starts from 0x1041, so the form's edits above were not
                    // stored.
                    Assert.Equal(new[] { 0, 6, 12 }, list.Items.Cast<ListViewItem>().Where(i => i.Checked).Select(i => i.Index));
                    list.Items[13].Checked = true;
                    Call(b, "okButton_Click");
                }
                // Item 13 adds bit 13 to 0x1041, giving 0x3041, which okButton_Click stored in
                // GlobalSetting.
                Assert.Equal(0x3041u, GlobalSetting.Instance.getbLRS());
            }
        }

        [Fact]
        public void OptionLists_HoldEveryStoredValue_SoOpeningChangesNothing()
        {
            // Each option list is paired with the enum whose values the radio can store for it.
            var lists = new[] { Tuple.Create(GlobalItemTag.ROAM_TRIGGER_ITEM, typeof(SDK.ROAM_TRIG)), Tuple.Create(GlobalItemTag.ROAM_DELTA_ITEM, typeof(SDK.ROAM_DELTA)),
                Tuple.Create(GlobalItemTag.ROAM_PERIOD_ITEM, typeof(SDK.ROAM_PERIOD)), Tuple.Create(GlobalItemTag.DFS_CHANNEL_ITEM, typeof(SDK.DFS_CHANNELS)),
                Tuple.Create(GlobalItemTag.CCX_FEATURES_ITEM, typeof(SDK.CCX_FEATURES)), Tuple.Create(GlobalItemTag.TTLS_INNER_ITEM, typeof(SDK.TTLS_INNER_METHOD)),
                Tuple.Create(GlobalItemTag.TX_DIVERSITY_ITEM, typeof(SDK.TX_DIV)), Tuple.Create(GlobalItemTag.RX_DIVERSITY_ITEM, typeof(SDK.RX_DIV)) };
            foreach (var list in lists)
                foreach (int v in Enum.GetValues(list.Item2))
                {
                    DisplaySetup ds = DisplayTranslation.BuildDisplayData(list.Item1, v);
                    // BuildDisplayData must select the stored value itself; if a list lacked that
                    // value, another entry would be selected and opening the dialog would change
                    // the setting.
                    Assert.Equal(v, ds.valuelist[ds.ActiveIndex]);
                }

            // A custom channel set and the radio's defaults come through an open dialog unchanged.
            using (Fresh(c => { c.bLRS = 0x2AAA; return c; }))
            using (WifiGlobalsDialog d = new WifiGlobalsDialog())
            {
                // 0x2AAA sets bits 1, 3, ..., 13, that is channels 2, 4, ..., 14, which match no
                // named set, so the box shows Custom.
                Assert.Equal("Custom", Shown(d, "channel", "bgChannel"));
                SDK.SDCGlobalConfig shown = new SDK.SDCGlobalConfig();
                GlobalSetting.Instance.getGlobalSettings(ref shown);
                SDK.SDCGlobalConfig stored = Radio();
                // CRYPT fields are skipped because they hold a byte buffer, and Equals on two
                // separate reads would compare those arrays by reference.
                foreach (FieldInfo f in typeof(SDK.SDCGlobalConfig).GetFields().Where(f => f.FieldType != typeof(SDK.CRYPT)))
                    Assert.True(Equals(f.GetValue(stored), f.GetValue(shown)), f.Name);
            }
        }
    }
}

/*
 * Tests the singleton managers the main window uses, each reached through its static Instance
 * property by reflection, with a new StateFolder per test. Profiles are added straight through the
 * SDK. The static g_formLoaded flag on LCMManaged.Program is set true only around the steps that
 * need the main form loaded, and is reset in finally because every test shares it. Prompts raised
 * inside a handler are answered from a Windows Forms timer that ticks inside their modal loop.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using LCMManaged;
using Microsoft.Win32;
using Taldavia.WIFI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// WifiStatusManager, ProfileManager and the name prompt, as the main window and its
    /// Configuration tab join them, against the radio's stand-in.
    /// </summary>
    public class ManagersTests
    {
        /// <summary>
        /// Static is included so F and Call reach static members as well as instance ones.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        static readonly Assembly Program = typeof(GlobalSetting).Assembly;

        /// <summary>
        /// Reads the static Instance property of an LCMManaged type named at run time.
        /// </summary>
        static object Manager(string name) { return Program.GetType("LCMManaged." + name).GetProperty("Instance").GetValue(null); }
        static T F<T>(object o, string name) { return (T)o.GetType().GetField(name, Any).GetValue(o); }
        static object Call(object o, string name, params object[] args) { return o.GetType().GetMethod(name, Any).Invoke(o, args); }
        static void FormLoaded(bool loaded) { Program.GetType("LCMManaged.Program").GetField("g_formLoaded").SetValue(null, loaded); }

        static void AddProfile(string name, string ssid)
        {
            SDK.SDCConfig c = new SDK.SDCConfig();
            SDK.CreateConfig(ref c);
            c.configName = name;
            c.SSID = ssid;
            Assert.Equal(SDK.SDCERR.SUCCESS, SDK.AddConfig(ref c));
        }

        static string ActiveConfig()
        {
            uint index = 0;
            StringBuilder name = new StringBuilder();
            // GetCurrentConfig fills the builder with the active profile's name; the index it
            // returns is not checked.
            SDK.GetCurrentConfig(ref index, name);
            return name.ToString();
        }

        [Fact]
        public void StatusEvent_CarriesTheRadiosAssociation_OnceTheFormHasLoaded()
        {
            using (StateFolder s = new StateFolder())
            {
                s.Write("wifi-air.txt", "Lab | 00:11:22:33:44:55 | 6 | -67 | OPEN | 127.0.0.2 | 127.0.0.5 | LabAP\n");
                AddProfile("LabProfile", "Lab");
                SDK.ActivateConfig("LabProfile");
                SDK.RadioEnable();

                object manager = Manager("WifiStatusManager");
                EventInfo ev = manager.GetType().GetEvent("WSM_WifiStatusEvent");
                WifiStatusEventArgs last = null;
                ManualResetEvent associated = new ManualResetEvent(false);
                // The handler keeps the latest status but signals only on CARD_ASSOCIATED, so
                // earlier states don't end the wait.
                WSM_WiFiStatusDelegate handler = e =>
                {
                    last = e;
                    if (e.status.cardState == SDK.CARDSTATE.CARD_ASSOCIATED) associated.Set();
                };
                // Set false before subscribing, so no event can reach the handler before the first
                // check.
                FormLoaded(false);
                ev.AddEventHandler(manager, handler);
                try
                {
                    // Before the main form has loaded, listeners hear nothing, but the status is kept.
                    Thread.Sleep(2500);
                    Assert.Null(last);
                    SDK.CF10G_STATUS kept = (SDK.CF10G_STATUS)manager.GetType().GetMethod("GetStatus").Invoke(manager, null);
                    Assert.Equal(SDK.CARDSTATE.CARD_ASSOCIATED, kept.cardState);

                    // Once the flag is true, an associated status must arrive within 3 s.
                    FormLoaded(true);
                    Assert.True(associated.WaitOne(3000));
                }
                finally
                {
                    // The manager is a singleton, so the handler is removed and the flag reset
                    // even when an assertion fails.
                    FormLoaded(false);
                    ev.RemoveEventHandler(manager, handler);
                }
                Assert.Equal("Lab", last.status.SSID);
                // The client address arrives as its four bytes.
                Assert.Equal(new byte[] { 127, 0, 0, 5 }, last.status.client_IP);
                Assert.Equal(-67, last.status.rssi);
            }
        }

        [Fact]
        public void ActiveProfileList_ChoosingAProfileActivatesIt_DisabledWhileThirdPartyIsActive()
        {
            using (StateFolder s = new StateFolder())
            {
                AddProfile("Home", "HomeNet");
                AddProfile("Work", "WorkNet");
                SDK.ActivateConfig("Home");
                GlobalSetting.Instance.RefreshGlobalSettings();
                using (Form host = new Form())
                using (WifiConfiguartionControl control = new WifiConfiguartionControl())
                {
                    // As in the main window: only the panel is placed, on a form with a handle.
                    host.Controls.Add(control.GetWifiPanel());
                    // Reading Handle makes the host create its window handle, as the running main
                    // window has.
                    Assert.NotEqual(IntPtr.Zero, host.Handle);
                    ComboBox box = F<ComboBox>(control, "ConfigActiveBox");
                    Assert.Equal(new[] { "Home", "Work" }, box.Items.Cast<string>());
                    Assert.Equal(0, box.SelectedIndex);
                    Assert.True(box.Enabled);

                    // The selection is made while g_formLoaded is true, the state the main window
                    // handles it in, and the radio then reports Work as active.
                    FormLoaded(true);
                    try { box.SelectedIndex = 1; }
                    finally { FormLoaded(false); }
                    Assert.Equal("Work", ActiveConfig());

                    // With the third-party name active, repopulating clears the selection and
                    // disables the box, so the list cannot switch away from it.
                    SDK.ActivateConfig("ThirdPartyConfig");
                    Call(control, "PopulateProfileList");
                    Assert.Equal(-1, box.SelectedIndex);
                    Assert.False(box.Enabled);
                }
            }
        }

        [Fact]
        public void FirstRun_SanitizesProfiles_OnlyWhileTheInstallValueIsNotZero()
        {
            foreach (int install in new[] { 0, 1 })
            {
                using (StateFolder s = new StateFolder())
                {
                    using (RegistryKey k = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Taldavia\LCM"))
                        k.SetValue("needFirstTimeInitialize", install, RegistryValueKind.DWord);

                    // CheckConfiguration as the main window's constructor runs it, with the same
                    // managers, but without the window's status panels.
                    MainWindowForm window = (MainWindowForm)FormatterServices.GetUninitializedObject(typeof(MainWindowForm));
                    GC.SuppressFinalize(window);
                    typeof(MainWindowForm).GetField("_stateManager", Any).SetValue(window, StateClass.Instance);
                    typeof(MainWindowForm).GetField("_globalConfig", Any).SetValue(window, GlobalSetting.Instance);
                    typeof(MainWindowForm).GetField("_profileManager", Any).SetValue(window, Manager("ProfileManager"));
                    Call(window, "CheckConfiguration");

                    uint num = 0;
                    SDK.GetNumConfigs(ref num);
                    // Install value 0 leaves the empty radio as it is; 1 leaves exactly one
                    // profile, named Default.
                    Assert.Equal(install == 0 ? 0u : 1u, num);
                    if (install != 0)
                        Assert.Equal(new[] { "Default" }, (string[])Call(Manager("ProfileManager"), "getProfileNames"));
                }
            }
        }

        [Fact]
        public void NamePrompt_RefusesEmptyAndTakenProfileNames()
        {
            using (StateFolder s = new StateFolder())
            {
                AddProfile("Home", "HomeNet");
                int refusals = 0;
                // Fully qualified because System.Threading is imported too; this timer ticks
                // inside the message box loops that okButton_Click opens, closing each visible
                // form other than the prompt and counting it.
                System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer();
                closer.Interval = 100;
                closer.Tick += delegate
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                        if (!(f is TextInputWindow) && f.Visible) { refusals++; f.Close(); }
                };
                closer.Start();
                using (TextInputWindow window = new TextInputWindow("Name", "", new ProfileNameValidation()))
                {
                    foreach (string refused in new[] { "", "Home", "ThirdPartyConfig" })
                    {
                        F<TextBox>(window, "inputTextBox").Text = refused;
                        Call(window, "okButton_Click", null, EventArgs.Empty);
                        // A refused name leaves DialogResult at None, so a shown window would stay
                        // open.
                        Assert.Equal(DialogResult.None, window.DialogResult);
                    }
                    F<TextBox>(window, "inputTextBox").Text = "Office";
                    Call(window, "okButton_Click", null, EventArgs.Empty);
                    Assert.Equal(DialogResult.OK, window.DialogResult);
                    string name = null;
                    window.GetEditBoxText(ref name);
                    Assert.Equal("Office", name);
                }
                closer.Dispose();
                // One message for each refused name: the empty one, the taken one and the reserved
                // ThirdPartyConfig.
                Assert.Equal(3, refusals);
            }
        }
    }
}

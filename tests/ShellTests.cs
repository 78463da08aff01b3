/*
 * Drives the program's start, the Status tab's Wi-Fi panel and the main window through reflection,
 * since Program and the controls' labels are not public. Each test works inside a StateFolder,
 * which holds the air file and, for the start test, a file-based registry that a child process
 * reads. The static g_formLoaded flag on Program is set for the panel checks and cleared in
 * finally blocks. The mutex taken by IsInstanceRunning is released in a finally block too, so
 * later tests find neither left set.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using LCMManaged;
using Microsoft.Win32;
using Taldavia.WIFI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The program's start (single instance), the Status tab's Wi-Fi panel and the About tab,
    /// as Program and MainWindowForm join them, against the stand-ins.
    /// </summary>
    public class ShellTests
    {
        /// <summary>
        /// Static is included so that the same flags reach Program's static hMutex as well as the
        /// controls' private instance fields.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        const string LcmKey = @"SOFTWARE\Taldavia\LCM";

        /// <summary>
        /// Program is not public, so it is looked up by name in the main window's assembly.
        /// </summary>
        static readonly Type Program = typeof(MainWindowForm).Assembly.GetType("LCMManaged.Program");

        static T F<T>(object o, string name) { return (T)o.GetType().GetField(name, Any).GetValue(o); }
        static object Call(string name, params object[] args) { return Program.GetMethod(name, Any).Invoke(null, args); }
        /// <summary>
        /// This lookup uses the default flags, which reach public fields only.
        /// </summary>
        static void FormLoaded(bool loaded) { Program.GetField("g_formLoaded").SetValue(null, loaded); }

        /// <summary>
        /// Polls up to 100 times, 50 ms apart (about five seconds), while letting queued messages
        /// run. It returns the final check instead of failing, so the caller can add the label's
        /// text to its assertion.
        /// </summary>
        static bool WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(50);
            }
            return done();
        }

        [Fact]
        public void SecondStart_ExitsWithoutAWindow_WhileTheFirstHoldsTheMutex()
        {
            using (StateFolder s = new StateFolder())
            {
                // Settings with which a start that is let through opens its main window and stays.
                string lcm = Path.Combine(s.Path, "registry", "LocalMachine", "software", "taldavia", "lcm");
                // Mono's file-based registry keeps each key as a folder holding values.xml, so
                // this builds the key that the child reads through MONO_REGISTRY_PATH.
                Directory.CreateDirectory(lcm);
                File.WriteAllText(Path.Combine(lcm, "values.xml"),
                    "<values><value name=\"Status\" type=\"int\">1</value><value name=\"Config\" type=\"int\">1</value>" +
                    "<value name=\"needFirstTimeInitialize\" type=\"int\">0</value></values>");

                // This process takes the part of the running program.
                Assert.False((bool)Call("IsInstanceRunning"));
                // The handle that IsInstanceRunning left in hMutex is what ReleaseMutex needs at
                // the end.
                IntPtr first = (IntPtr)Program.GetField("hMutex", Any).GetValue(null);
                try
                {
                    string exe = Program.Assembly.Location;
                    // The child runs the same assembly under mono with the registry redirected to
                    // this test's folder, so it reads the settings above and meets the mutex this
                    // process holds.
                    ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + exe + "\"");
                    start.UseShellExecute = false;
                    start.WorkingDirectory = Path.GetDirectoryName(exe);
                    start.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(s.Path, "registry");
                    using (Process second = Process.Start(start))
                    {
                        // A start that is let through would keep its window open, so exiting
                        // within 30 seconds shows the child was turned away; a child that does not
                        // exit is killed so it does not outlive the test.
                        bool exited = second.WaitForExit(30000);
                        if (!exited)
                            second.Kill();
                        Assert.True(exited);
                    }
                }
                finally
                {
                    // Released even when the check fails, so later tests and starts can take the
                    // mutex again.
                    Call("ReleaseMutex", first);
                }
            }
        }

        [Fact]
        public void StatusPanel_ShowsTheAssociationAndAddress_ThenTheStateWithDashes()
        {
            using (StateFolder s = new StateFolder())
            {
                // The air line carries three more fields after the security type, and the panel is
                // expected to show the second of them in its address label.
                s.Write("wifi-air.txt", "Lab | 00:11:22:33:44:55 | 6 | -75 | OPEN | 127.0.0.2 | 127.0.0.7 | LabAP\n");
                SDK.SDCConfig c = new SDK.SDCConfig();
                SDK.CreateConfig(ref c);
                c.configName = "LabProfile";
                // The SSID matches the air line, so once this profile is active and the radio is
                // on, the panel reports a connection to Lab.
                c.SSID = "Lab";
                SDK.AddConfig(ref c);
                SDK.ActivateConfig("LabProfile");
                SDK.RadioEnable();
                // The profile list as the Configuration tab reads it at start.
                object profiles = Program.Assembly.GetType("LCMManaged.ProfileManager").GetProperty("Instance").GetValue(null);
                // Run before the control is created, so the control starts with a filled profile
                // list.
                profiles.GetType().GetMethod("RefreshConfigs").Invoke(profiles, null);
                using (Form host = new Form())
                using (WifiStatusControl control = new WifiStatusControl())
                {
                    // As in the main window: only the panel is on a form; the control itself never is.
                    host.Controls.Add(control.GetWifiPanel());
                    host.Show();
                    Label status = F<Label>(control, "WifiStatusLabel");
                    Label ip = F<Label>(control, "WifiIPLlabel");
                    LCMManaged.ProgressBar bar = F<LCMManaged.ProgressBar>(control, "WiFiprogressBar");
                    // The labels are checked only after the flag is set, and the finally block
                    // clears it so later tests do not start with it set.
                    FormLoaded(true);
                    try
                    {
                        Assert.True(WaitFor(() => ip.Text.Contains("127.0.0.7")), ip.Text);
                        Assert.Contains("Connected to Lab", status.Text);
                        // The bar holds the RSSI itself, and its text repeats the value in dBm.
                        Assert.Equal(-75, bar.Value);
                        Assert.Equal("Signal Strength:-75 dBm", bar.Text);

                        // With the radio off, the address turns to dashes, the status loses
                        // "Connected" and the bar falls to -100.
                        SDK.RadioDisable();
                        Assert.True(WaitFor(() => ip.Text.Contains("--.--.--.--")), ip.Text);
                        Assert.DoesNotContain("Connected", status.Text);
                        Assert.Equal(-100, bar.Value);
                    }
                    finally
                    {
                        FormLoaded(false);
                        // The radio is turned back on even when an assertion fails, so later tests
                        // find it enabled.
                        SDK.RadioEnable();
                    }
                }
            }
        }

        [Fact]
        public void MainWindow_HasThreeTabs_AndAboutShowsTheVersionsWhenFirstChosen()
        {
            using (StateFolder s = new StateFolder())
            {
                // The main window reads these settings when it is built: Status and Config are 1
                // and needFirstTimeInitialize is 0.
                using (RegistryKey k = Registry.LocalMachine.CreateSubKey(LcmKey))
                {
                    k.SetValue("Status", 1, RegistryValueKind.DWord);
                    k.SetValue("Config", 1, RegistryValueKind.DWord);
                    k.SetValue("needFirstTimeInitialize", 0, RegistryValueKind.DWord);
                }
                try
                {
                    MainWindowForm window = new MainWindowForm();
                    window.Show();
                    try
                    {
                        TabControl tabs = F<TabControl>(window, "tabControl");
                        Assert.Equal(new[] { "Status", "Configuration", "About" },
                            new[] { tabs.TabPages[0].Text, tabs.TabPages[1].Text, tabs.TabPages[2].Text });
                        AboutUserControl about = F<AboutUserControl>(window, "_aboutControl");
                        Label driver = F<Label>(about, "driverLabel");
                        // Before the About tab is chosen the label holds only its caption, so the
                        // versions are filled in on first selection.
                        Assert.Equal("Driver:", driver.Text);

                        tabs.SelectedIndex = 2;
                        // The stand-in's driver reports version 0x03040201: major 4, minor 2, bug 1.
                        Assert.Equal("Driver: v4.2.1", driver.Text);
                        // The version text is the assembly version with a v in front.
                        Assert.Equal("Version: v" + typeof(MainWindowForm).Assembly.GetName().Version,
                            F<Label>(about, "versionLabel").Text);

                        // a tab mask that is not set reads as its default, not as the mask read before
                        int mask = 1;
                        // The preset 1 would remain if the call left mask untouched, so reading 0
                        // shows that the call wrote the default.
                        StateClass.Instance.GetUIBitmask(UIBitmask.DIAG_TAB, ref mask);
                        Assert.Equal(0, mask);
                    }
                    finally
                    {
                        // Closing the window ends its Wi-Fi controls' status subscriptions.
                        window.Close();
                        // Cleared so that later tests start with the flag false.
                        FormLoaded(false);
                    }
                }
                finally
                {
                    // Only Status and Config are removed, and passing false keeps a missing value
                    // from throwing.
                    using (RegistryKey k = Registry.LocalMachine.OpenSubKey(LcmKey, true))
                    {
                        k.DeleteValue("Status", false);
                        k.DeleteValue("Config", false);
                    }
                }
            }
        }
    }
}

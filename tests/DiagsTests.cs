/*
 * Exercises the Utilities screen by opening DiagnosticsForm and reaching its private page controls
 * and click handlers through reflection. It then checks list box contents, message box captions
 * and files left in the StateFolder. Radio seeds the SDK with profiles and turns the Import/Export
 * page on before any form is built. Pump keeps the WinForms message loop running while pings
 * report back, and Answering dismisses the message boxes that handlers show so the test thread is
 * not blocked. The ping tests also reach the WifiPingManager singleton directly, and the
 * import/export tests carry one exported file from one StateFolder into another.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using LCMManaged;
using Taldavia;
using Taldavia.WIFI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Utilities screen (DiagnosticsForm and its Ping, Wi-Fi Debug and Import/Export pages)
    /// against the stand-ins.
    /// </summary>
    public class DiagsTests
    {
        /// <summary>
        /// Lets F and Call reach private fields and handlers as well as public ones, on instances
        /// or statics.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        static readonly Assembly Program = typeof(GlobalSetting).Assembly;

        /// <summary>
        /// Managers are looked up by type name in the program's assembly and read through their
        /// static Instance property.
        /// </summary>
        static object Manager(string name) { return Program.GetType("LCMManaged." + name).GetProperty("Instance").GetValue(null); }
        static T F<T>(object o, string name) { return (T)o.GetType().GetField(name, Any).GetValue(o); }
        /// <summary>
        /// GetMethod is given a name only, so the method must not be overloaded; otherwise
        /// reflection throws an ambiguous match error.
        /// </summary>
        static object Call(object o, string name, params object[] args) { return o.GetType().GetMethod(name, Any).Invoke(o, args); }
        /// <summary>
        /// Invokes a click handler directly with a null sender and empty arguments, without the
        /// button being pressed or even visible.
        /// </summary>
        static void Click(object o, string name) { Call(o, name, null, EventArgs.Empty); }

        /// <summary>
        /// Application.DoEvents processes pending window messages on the test thread every 20 ms,
        /// which lets the form's list fill while the test waits. The test fails once ms
        /// milliseconds pass without done returning true.
        /// </summary>
        static void Pump(Func<bool> done, int ms)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(sw.ElapsedMilliseconds < ms, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        // Runs act, answering every message box it shows with OK; returns their captions.
        static List<string> Answering(Action act)
        {
            List<string> captions = new List<string>();
            // A WinForms timer ticks on this thread, so it can only fire while a modal box runs
            // its own message loop inside act. Each tick records and closes every matching box
            // then open.
            using (System.Windows.Forms.Timer t = new System.Windows.Forms.Timer())
            {
                t.Interval = 100;
                t.Tick += (o, e) =>
                {
                    // ToList copies the matches first, since setting DialogResult closes a form
                    // and so changes OpenForms during the loop.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.GetType().FullName.Contains("MessageBox")).ToList())
                    {
                        captions.Add(f.Text);
                        f.DialogResult = DialogResult.OK;
                    }
                };
                t.Start();
                act();
            }
            return captions;
        }

        // A radio with these profiles (name = SSID unless given as "name:ssid") and Import/Export shown.
        static void Radio(params string[] profiles)
        {
            foreach (string p in profiles)
            {
                SDK.SDCConfig c = new SDK.SDCConfig();
                SDK.CreateConfig(ref c);
                // For "Office:Other" the name is Office and the SSID is Other. A plain "Lab" gives
                // Lab for both, because Split then returns one element.
                c.configName = p.Split(':')[0];
                c.SSID = p.Split(':').Last();
                Assert.Equal(SDK.SDCERR.SUCCESS, SDK.AddConfig(ref c));
            }
            SDK.SDCGlobalConfig g = new SDK.SDCGlobalConfig();
            SDK.GetGlobalSettings(ref g);
            // Set before the refresh calls, which load the new global settings and profiles into
            // the program's singletons so the next form sees them.
            g.adminFiles = GlobalSetting.ADMIN_FILES_SHOW;
            SDK.SetGlobalSettings(ref g);
            GlobalSetting.Instance.RefreshGlobalSettings();
            Call(Manager("ProfileManager"), "RefreshConfigs");
        }

        static string[] Profiles()
        {
            object pm = Manager("ProfileManager");
            // Refreshes first, so that profiles added by an import show up.
            Call(pm, "RefreshConfigs");
            return (string[])Call(pm, "getProfileNames");
        }

        static string Ssid(string profile)
        {
            SDK.SDCConfig c = new SDK.SDCConfig();
            SDK.GetConfig(profile, ref c);
            return c.SSID;
        }

        static string[] Ping(string destination, int timeoutMs, int results)
        {
            using (DiagnosticsForm form = new DiagnosticsForm())
            {
                form.Show();
                DiagsPingControl ping = F<DiagsPingControl>(form, "_pingControl");
                // Fields are filled in as text, the way a user would type them.
                F<TextBox>(ping, "destinationIpTextBox").Text = destination;
                F<TextBox>(ping, "delayTextBox").Text = "50";
                F<TextBox>(ping, "timeoutTextBox").Text = timeoutMs.ToString();
                ListBox list = F<ListBox>(ping, "statusListBox");
                // The same handler starts a run and, when clicked again, stops it. The finally
                // stops the run even when Pump times out.
                Click(ping, "startStopPingButton_Click");
                try
                {
                    // Waits for at least results lines; more may arrive before the stop.
                    Pump(() => list.Items.Count >= results, 15000);
                }
                finally
                {
                    Click(ping, "startStopPingButton_Click");
                }
                return list.Items.Cast<string>().ToArray();
            }
        }

        [Fact]
        public void PingLocalhost_ListsEachAttemptAndTheSummary_AndGoesOnAfterTheFormCloses()
        {
            using (new StateFolder())
            {
                Radio();
                string[] lines = Ping("127.0.0.1", 1000, 3);
                // The last two lines are the summary, and every line before them is a numbered
                // attempt.
                string[] attempts = lines.Take(lines.Length - 2).ToArray();
                // Attempts are numbered from 1, and each must report a time of at least 1 ms.
                Assert.All(attempts.Select((l, i) => new { l, i }), a => Assert.Matches("^\\(" + (a.i + 1) + "\\) Ping successful -- [1-9][0-9]* ms$", a.l));
                // For example, with 3 attempts the expected text is "3 attempts -- 3 good: 100%
                // success".
                Assert.Equal(attempts.Length + " attempts -- " + attempts.Length + " good: 100% success", lines[lines.Length - 2]);
                Assert.Matches("^Average response time: [0-9]+ ms$", lines.Last());

                // a run started on the screen goes on after the screen is closed
                object manager = Manager("WifiPingManager");
                // The form is disposed at the end of this block while its run is still going.
                using (DiagnosticsForm form = new DiagnosticsForm())
                {
                    DiagsPingControl ping = F<DiagsPingControl>(form, "_pingControl");
                    form.Show();
                    F<TextBox>(ping, "destinationIpTextBox").Text = "127.0.0.1";
                    Click(ping, "startStopPingButton_Click");
                }
                ManualResetEvent more = new ManualResetEvent(false);
                // A further result event after the form is gone shows that the manager is still
                // pinging.
                WPM_WiFiPingResultDelegate handler = e => more.Set();
                EventInfo ev = manager.GetType().GetEvent("WPM_WifiPingResultEvent");
                ev.AddEventHandler(manager, handler);
                try
                {
                    Assert.True((bool)Call(manager, "IsPinging"));
                    Assert.True(more.WaitOne(5000));
                }
                finally
                {
                    ev.RemoveEventHandler(manager, handler);
                    // Stops the run in any case, so it does not carry over into other tests.
                    Call(manager, "PingStop");
                }
                Assert.False((bool)Call(manager, "IsPinging"));
            }
        }

        [Fact]
        public void PingWithoutAnswer_GivesFailedLines_AndANoSuccessSummary()
        {
            using (new StateFolder())
            {
                Radio();
                string[] lines = Ping("0.0.0.0", 100, 2);
                Assert.Equal("(1) Ping failed", lines[0]);
                int n = lines.Length - 2;
                // Counts only the attempt lines. For example, 4 lines give n = 2 and the summary
                // "2 attempts -- 0 good: 0% success", followed by a zero average.
                Assert.Equal(n + " attempts -- 0 good: 0% success", lines[n]);
                Assert.Equal("Average response time: 0 ms", lines[n + 1]);

                // a list that other lines took past its cap of 200 is cut back on the next result
                using (DiagnosticsForm form = new DiagnosticsForm())
                {
                    form.Show();
                    DiagsPingControl ping = F<DiagsPingControl>(form, "_pingControl");
                    F<TextBox>(ping, "destinationIpTextBox").Text = "0.0.0.0";
                    F<TextBox>(ping, "timeoutTextBox").Text = "100";
                    ListBox list = F<ListBox>(ping, "statusListBox");
                    // 205 lines put the list past its cap before the run starts, so the next
                    // result has to bring it below 200.
                    for (int i = 0; i < 205; i++)
                        list.Items.Add("earlier line");
                    Click(ping, "startStopPingButton_Click");
                    try
                    {
                        Pump(() => list.Items.Count < 200, 15000);
                    }
                    finally
                    {
                        Click(ping, "startStopPingButton_Click");
                    }
                }
            }
        }

        [Fact]
        public void RenewIp_ReleasesAndRenewsTheRadiosAdapter()
        {
            using (StateFolder s = new StateFolder())
            {
                // Seeds the folder's wifi-air.txt with one line for the Lab network before the Lab
                // profile is added and activated.
                s.Write("wifi-air.txt", "Lab | 00:11:22:33:44:55 | 6 | -67 | OPEN | 127.0.0.2 | 127.0.0.5 | LabAP\n");
                Radio("Lab");
                SDK.ActivateConfig("Lab");
                using (DiagnosticsForm form = new DiagnosticsForm())
                {
                    DiagsPingControl ping = F<DiagsPingControl>(form, "_pingControl");
                    // Called without showing the form; the status list then holds exactly the
                    // release and renew markers, in that order.
                    Click(ping, "renewIPButton_Click");
                    Assert.Equal(new[] { "---Releasing IP address...---", "---Renewing IP address---" }, F<ListBox>(ping, "statusListBox").Items.Cast<string>());
                }
                // the radio's interface (the one holding 127.0.0.5) was released, then renewed
                Assert.Matches("^lo 0 [0-9]+$", File.ReadAllText(s.File("ip-leases.txt")).Trim());
            }
        }

        [Fact]
        public void DebugLevel_ReachesTheBroker_AndSaveDiagnosticsWritesToItsLog()
        {
            using (StateFolder s = new StateFolder())
            {
                Radio();
                // Opens the broker so that the debug page's settings and the dump have a log to
                // reach. The finally closes it even when an assert fails.
                TorvoDorClass.IBInitialize(TorvoDorClass.IBComponentID.LRDGW);
                try
                {
                    using (DiagnosticsForm form = new DiagnosticsForm())
                    {
                        DiagsUtilitiesControl debug = F<DiagsUtilitiesControl>(form, "_utilitiesControl");
                        ComboBox levels = F<ComboBox>(debug, "debugcomboBox");
                        // The broker's getters confirm each list position's effect: 6 sets level 3
                        // with debug output, and 2 sets level 2 with the log file.
                        levels.SelectedIndex = 6;   // High, to debug output
                        Assert.Equal(3, TorvoDorClass.IBGetComponentTraceLevel(TorvoDorClass.IBComponentID.IB_ID_BROKER));
                        Assert.Equal((int)TorvoDorClass.IBTraceType.IB_TRACE_TO_DEBUG, TorvoDorClass.IBGetBrokerOutputDestination());
                        levels.SelectedIndex = 2;   // Medium, to the log file
                        Assert.Equal(2, TorvoDorClass.IBGetComponentTraceLevel(TorvoDorClass.IBComponentID.IB_ID_BROKER));
                        Assert.Equal((int)TorvoDorClass.IBTraceType.IB_TRACE_TO_FILE, TorvoDorClass.IBGetBrokerOutputDestination());

                        // Answering dismisses any message box the dump shows, so the click can
                        // return.
                        Answering(() => Click(debug, "dumpButton_Click"));
                    }
                }
                finally
                {
                    TorvoDorClass.IBDeinitialize();
                }
                // Read only after IBDeinitialize has closed the broker.
                string log = File.ReadAllText(s.File("TorvoDorLog.txt"));
                Assert.Contains("Diagnostic Output", log);
                Assert.Contains("cardstate", log);
            }
        }

        /// <summary>
        /// Picks the direction and add or replace with the page's radio buttons, sets the file,
        /// runs it and returns the captions of any message boxes shown. Replace is the default.
        /// </summary>
        static List<string> ImportExport(bool export, string file, bool add = false)
        {
            using (DiagnosticsForm form = new DiagnosticsForm())
            {
                ImportExportForm page = F<ImportExportForm>(form, "_importExportControl");
                F<RadioButton>(page, export ? "exportradioButton" : "importradioButton").Checked = true;
                F<RadioButton>(page, add ? "addradioButton" : "replaceradioButton").Checked = true;
                F<TextBox>(page, "filenametextBox").Text = file;
                return Answering(() => Click(page, "executebutton_Click"));
            }
        }

        [Fact]
        public void ExportThenImportAdding_AddsTheProfiles_RenamingOnesWhoseNameIsTaken()
        {
            // A unique temp path outside both state folders, so the export outlives the first
            // folder and is deleted in the finally.
            string file = Path.Combine(Path.GetTempPath(), "lcm-export-" + Guid.NewGuid().ToString("N") + ".txt");
            try
            {
                using (new StateFolder())
                {
                    Radio("Office", "Home");
                    // Exporting shows exactly one message box, captioned Export.
                    Assert.Equal(new[] { "Export" }, ImportExport(true, file));
                }
                using (new StateFolder())
                {
                    // This radio already has a profile named Office with SSID Other, so the
                    // imported Office collides by name.
                    Radio("Office:Other", "Lab");
                    string[] before = Profiles();
                    // A successful add shows no message boxes at all.
                    Assert.Empty(ImportExport(false, file, add: true));
                    List<string> added = Profiles().Except(before).ToList();
                    Assert.Contains("Home", added);
                    // the imported "Office" got a name of its own; the radio's own "Office" stays
                    Assert.Contains(added, n => n != "Office" && Ssid(n) == "Office");
                    Assert.Equal("Other", Ssid("Office"));
                }
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ImportAdding_PastTheRadiosMaximum_AddsNothingAndSaysSo()
        {
            string file = Path.Combine(Path.GetTempPath(), "lcm-export-" + Guid.NewGuid().ToString("N") + ".txt");
            try
            {
                using (new StateFolder())
                {
                    Radio("A", "B");
                    ImportExport(true, file);
                }
                using (new StateFolder())
                {
                    // Tops the radio up to 19 profiles whatever it started with. Range would throw
                    // if there were already more than 19.
                    Radio(Enumerable.Range(1, 19 - Profiles().Length).Select(i => "P" + i).ToArray());
                    Assert.Equal(19, Profiles().Length);
                    // Adding the two exported profiles would pass the radio's maximum. The import
                    // is refused with one Import Error box, and the count stays at 19 with neither
                    // profile added.
                    Assert.Equal(new[] { "Import Error" }, ImportExport(false, file, add: true));
                    Assert.Equal(19, Profiles().Length);
                }
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}

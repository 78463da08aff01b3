/*
 * Drives WifiScanDialog and WifiSecurityDialog on the test thread against the air data file
 * written into a StateFolder, then checks what the SDK stored. F and Call reach private controls
 * and click handlers by reflection. Pump keeps the message loop running, so the dialog's scans can
 * update the list while the test waits. The Select-button flows run through SelectRow, which
 * starts an Answer timer before it invokes the click handler, because the handler's modal windows
 * block until the timer's ticks answer them. Each test works inside its own StateFolder.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using LCMManaged;
using Taldavia.WIFI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The Scan dialog and the security dialog it opens, against the radio's stand-in and its
    /// air data file.
    /// </summary>
    public class ScanTests
    {
        /// <summary>
        /// Non-public is included because the dialogs' controls and click handlers are private
        /// fields and methods; Static is left out, so F and Call here reach instance members only.
        /// </summary>
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// One network per line: name, hardware address, channel, RSSI and security type, separated
        /// by bars. The two Corp lines share a name and the tests expect them to form one row, so
        /// the list settles at three items.
        /// </summary>
        const string Air = "Cafe | 02:00:00:00:00:01 | 1 | -40 | OPEN\n" +
                           "Office | 02:00:00:00:00:02 | 6 | -55 | WPA2PSK_AES\n" +
                           "Corp | 02:00:00:00:00:03 | 11 | -70 | WPA2_AES_8021X\n" +
                           "Corp | 02:00:00:00:00:04 | 36 | -80 | WPA2_AES_8021X\n";

        /// <summary>
        /// Reads a field by its declared name; for a name that does not exist GetField returns null
        /// and the call throws, so a renamed control shows up as a failing test.
        /// </summary>
        static T F<T>(object o, string name) { return (T)o.GetType().GetField(name, Any).GetValue(o); }
        /// <summary>
        /// Invokes a handler of the (sender, EventArgs) shape with a null sender, which is how
        /// these tests press buttons without clicking.
        /// </summary>
        static void Call(object o, string name) { o.GetType().GetMethod(name, Any).Invoke(o, new object[] { null, EventArgs.Empty }); }

        /// <summary>
        /// The condition is checked before the clock, so one already met returns at once; the
        /// assertion fails the test once ms milliseconds have passed.
        /// </summary>
        static void Pump(Func<bool> done, int ms)
        {
            Stopwatch sw = Stopwatch.StartNew();
            while (!done())
            {
                Assert.True(sw.ElapsedMilliseconds < ms, "timed out");
                // Without this, the dialog's timer ticks and the updates queued to this thread
                // would never run, and the condition could never become true.
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        // Answers the modal windows the Select button opens, as a user would.
        static System.Windows.Forms.Timer Answer(Func<Form, bool> answer)
        {
            // A Forms timer ticks on this thread and keeps ticking inside the nested message loop
            // that a modal window runs, which lets it answer windows opened by a handler that has
            // not yet returned.
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
            t.Interval = 100;
            // The list is copied first because answering closes a form and changes OpenForms. Only
            // one form is answered per tick, so a chain such as a name prompt followed by a
            // security dialog is answered one tick apart.
            t.Tick += (o, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) if (f.Modal && answer(f)) return; };
            t.Start();
            return t;
        }

        static bool ClickYes(Form f)
        {
            // Any other modal window is left for a later tick; setting DialogResult on a modal
            // form closes it with that result.
            if (!f.GetType().FullName.Contains("MessageBox")) return false;
            f.DialogResult = DialogResult.Yes;
            return true;
        }

        static SDK.SDCConfig Stored(string name)
        {
            SDK.SDCConfig c = new SDK.SDCConfig();
            // Fails the test when no profile of that name was stored.
            Assert.Equal(SDK.SDCERR.SUCCESS, SDK.GetConfig(name, ref c));
            return c;
        }

        static void AddProfile(string name)
        {
            SDK.SDCConfig c = new SDK.SDCConfig();
            // CreateConfig fills in the defaults before the name and SSID are both set to the same
            // text.
            SDK.CreateConfig(ref c);
            c.configName = c.SSID = name;
            Assert.Equal(SDK.SDCERR.SUCCESS, SDK.AddConfig(ref c));
        }

        /// <summary>
        /// SingleOrDefault returns null while the row has not appeared yet and throws if two rows
        /// share the text, so every caller also checks that a name is not listed twice.
        /// </summary>
        static ListViewItem Row(ListView list, string ssid) { return list.Items.Cast<ListViewItem>().SingleOrDefault(i => i.Text == ssid); }

        [Fact]
        public void Scan_ListsTheNetworksInRange_FollowsTheirRssi_AndStopsOnClose()
        {
            using (StateFolder s = new StateFolder())
            {
                s.Write("wifi-air.txt", Air);
                StateClass.Instance.SetAdminMode(true);
                WifiScanDialog d = new WifiScanDialog();
                d.Show();
                ListView list = F<ListView>(d, "ScanListView");
                // Waits up to ten seconds for the first scan to fill the list from the air file.
                Pump(() => list.Items.Count == 3, 10000);
                // The columns are name, security and RSSI, with OPEN shown as Open.
                Assert.Equal(new[] { "Cafe", "Open", "-40" }, Row(list, "Cafe").SubItems.Cast<ListViewItem.ListViewSubItem>().Select(i => i.Text));
                Assert.Equal("WPA2-PSK AES", Row(list, "Office").SubItems[1].Text);
                Assert.Equal("WPA2 AES", Row(list, "Corp").SubItems[1].Text);

                // Only the Cafe line holds -40, so the next scan must update that row in place and
                // keep three items rather than add a fourth.
                s.Write("wifi-air.txt", Air.Replace("-40", "-65"));
                Pump(() => Row(list, "Cafe").SubItems[2].Text == "-65", 8000);
                Assert.Equal(3, list.Items.Count);

                Row(list, "Office").Selected = true;
                // Selecting a row is what enables the Select button.
                Assert.True(F<Button>(d, "Configurebutton").Enabled);

                int results = 0;
                // The status manager is reached through its static Instance property. The counting
                // handler is attached before Close and kept for six seconds, so any scan result
                // delivered around or after Close makes the count nonzero.
                object manager = ManagerInstance();
                EventInfo ev = manager.GetType().GetEvent("WSM_WifiScanResultsEvent");
                WSM_WiFiScanResultsDelegate count = e => Interlocked.Increment(ref results);
                ev.AddEventHandler(manager, count);
                d.Close();
                Thread.Sleep(6000);
                ev.RemoveEventHandler(manager, count);
                Assert.Equal(0, results);
            }
        }

        static object ManagerInstance()
        {
            // Looked up by full name in GlobalSetting's assembly; if the type is not found,
            // GetType returns null and the next line throws.
            Type t = typeof(GlobalSetting).Assembly.GetType("LCMManaged.WifiStatusManager");
            return t.GetProperty("Instance").GetValue(null);
        }

        [Fact]
        public void Select_MakesAProfileForTheNetwork_WithANewNameWhenTaken_AndItsSecurity()
        {
            using (StateFolder s = new StateFolder())
            {
                s.Write("wifi-air.txt", Air);
                // Taking the name first makes the Select button ask for another one.
                AddProfile("Office");
                StateClass.Instance.SetAdminMode(true);

                // A taken name: the user types another one, then the PSK the network needs.
                SelectRow("Office", f =>
                {
                    if (f is TextInputWindow)
                    {
                        F<TextBox>(f, "inputTextBox").Text = "Office 2";
                        Call(f, "okButton_Click");
                        return true;
                    }
                    if (f is WifiSecurityDialog)
                    {
                        F<TextBox>(f, "passwordTextBox").Text = "passphrase1";
                        Call(f, "okButton_Click");
                        return true;
                    }
                    return false;
                });
                // The new profile keeps the network's SSID although its name differs, and its
                // security type follows the air file's WPA2PSK_AES.
                SDK.SDCConfig c = Stored("Office 2");
                Assert.Equal("Office", c.SSID);
                Assert.Equal(SDK.WEPTYPE.WEPTYPE_WPA2PSK_AES, c.wepType);
                StringBuilder psk = new StringBuilder();
                SDK.GetPSK(ref c, psk);
                Assert.Equal("passphrase1", psk.ToString());

                // Cancel on the name creates nothing.
                uint before = 0, after = 0;
                // Counting the profiles around the cancelled attempt shows that nothing was added
                // under any name.
                SDK.GetNumConfigs(ref before);
                SelectRow("Office", f => { if (!(f is TextInputWindow)) return false; Call(f, "cancelButton_Click"); return true; });
                SDK.GetNumConfigs(ref after);
                Assert.Equal(before, after);

                // An open network: Yes to the offer makes it the active profile.
                SelectRow("Cafe", ClickYes);
                // Cafe is not taken, so no name prompt appears, and the only modal window is the
                // offer, answered Yes.
                Assert.Equal(SDK.WEPTYPE.WEPTYPE_OPEN, Stored("Cafe").wepType);
                uint index = 0;
                StringBuilder active = new StringBuilder();
                SDK.GetCurrentConfig(ref index, active);
                Assert.Equal("Cafe", active.ToString());
            }
        }

        static void SelectRow(string ssid, Func<Form, bool> answer)
        {
            // A fresh dialog is made for each call and disposed at the end, so each selection
            // waits for its own scan.
            using (WifiScanDialog d = new WifiScanDialog())
            {
                d.Show();
                ListView list = F<ListView>(d, "ScanListView");
                Pump(() => Row(list, ssid) != null, 10000);
                Row(list, ssid).Selected = true;
                // The timer must run before the handler is invoked, because the handler does not
                // return until its modal windows close; disposing the timer stops it, so it
                // answers nothing in later steps.
                using (System.Windows.Forms.Timer t = Answer(answer))
                    Call(d, "Configurebutton_Click");
                d.Close();
            }
        }

        [Fact]
        public void ProfileNameValidation_RefusesEmptyAndTakenNames()
        {
            using (new StateFolder())
            {
                AddProfile("Office");
                ProfileNameValidation v = new ProfileNameValidation();
                Assert.False(v.IsInputValid(""));
                Assert.False(v.IsInputValid("Office"));
                // Refused although no profile of this name was added, so the check covers more
                // than the stored names.
                Assert.False(v.IsInputValid("ThirdPartyConfig"));
                Assert.True(v.IsInputValid("Office 2"));
            }
        }

        [Fact]
        public void SecurityDialog_AsksWhatEachTypeNeeds_AndStoresIt()
        {
            using (new StateFolder())
            {
                // WPA-PSK TKIP asks only for a secret, and the secret is stored as the PSK.
                Secure("Home", SDK.WEPTYPE.WEPTYPE_WPAPSK_TKIP, false, null, "12345678");
                StringBuilder psk = new StringBuilder();
                SDK.SDCConfig c = Stored("Home");
                SDK.GetPSK(ref c, psk);
                Assert.Equal("12345678", psk.ToString());

                // A five-character key for OPEN_KEY is stored as key 1, made the transmit key,
                // with the 64-bit length.
                Secure("Lab", SDK.WEPTYPE.WEPTYPE_OPEN_KEY, false, null, "abcde");
                c = Stored("Lab");
                int tx = 0;
                SDK.WEPLEN l1 = 0, l2 = 0, l3 = 0, l4 = 0;
                // Each buffer is wider than the key, and only its first five bytes are compared.
                byte[] k1 = new byte[26], k2 = new byte[26], k3 = new byte[26], k4 = new byte[26];
                SDK.GetMultipleWEPKeys(ref c, ref tx, ref l1, k1, ref l2, k2, ref l3, k3, ref l4, k4);
                Assert.Equal(1, tx);
                Assert.Equal(SDK.WEPLEN.WEPLEN_WEP64, l1);
                Assert.Equal("abcde", Encoding.ASCII.GetString(k1, 0, 5));

                // All three types show the user box, and each is stored as PEAP-MSCHAPv2 with the
                // typed user name and password.
                foreach (SDK.WEPTYPE t in new[] { SDK.WEPTYPE.WEPTYPE_WPA2_AES_8021X, SDK.WEPTYPE.WEPTYPE_CCKM_TKIP, SDK.WEPTYPE.WEPTYPE_WEP })
                {
                    // Appending the numeric type gives each pass its own profile name and
                    // password, so one pass cannot satisfy another's checks.
                    Secure("Corp" + (int)t, t, true, "alice", "pw" + (int)t);
                    c = Stored("Corp" + (int)t);
                    Assert.Equal(t, c.wepType);
                    Assert.Equal(SDK.EAPTYPE.EAPTYPE_PEAPMSCHAPV2, c.eapType);
                    StringBuilder user = new StringBuilder(), pwd = new StringBuilder();
                    SDK.CERTLOCATION loc = 0;
                    SDK.GetPEAPMSCHAPCred(ref c, user, pwd, ref loc, new byte[48]);
                    Assert.Equal("alice", user.ToString());
                    Assert.Equal("pw" + (int)t, pwd.ToString());
                }
            }
        }

        // Adds a profile for the network as the Select button does, then answers the dialog.
        static void Secure(string ssid, SDK.WEPTYPE type, bool asksUser, string user, string secret)
        {
            SDK.SDCConfig c = new SDK.SDCConfig();
            SDK.CreateConfig(ref c);
            c.configName = c.SSID = ssid;
            Assert.Equal(SDK.SDCERR.SUCCESS, SDK.AddConfig(ref c));
            // The dialog is shown without ShowDialog, so the test can fill its boxes and press OK
            // itself.
            using (WifiSecurityDialog d = new WifiSecurityDialog(ref c, type))
            {
                d.Show();
                // Whether the user box is visible depends on the type alone, and asksUser states
                // the expected answer for each case.
                Assert.Equal(asksUser, F<TextBox>(d, "userTextBox").Visible);
                if (asksUser) F<TextBox>(d, "userTextBox").Text = user;
                F<TextBox>(d, "passwordTextBox").Text = secret;
                Call(d, "okButton_Click");
                // Checks that okButton_Click accepted the input and set the result to OK.
                Assert.Equal(DialogResult.OK, d.DialogResult);
            }
        }
    }
}

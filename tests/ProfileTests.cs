/*
 * Exercises the Profiles dialog by finding private fields and handlers through reflection up the
 * class chain, setting controls and invoking click handlers, then checks the stored profile with
 * the SDK. Every modal prompt a handler opens is answered by Answer, which must be queued before
 * the call that prompts; it records message box text in messages, which the tests compare against
 * resource strings read by S. ProfileUIManager and StateClass are singletons, so Open clears the
 * previous profile's modified flag and turns admin mode on before each dialog. The last two tests
 * check Profile directly, without a dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using LCMManaged;
using Taldavia.WIFI;
using Xunit;
using W = LCMManaged.WPA_TYPE;
using E = LCMManaged.ENCRYPTION_TYPE;
using A = LCMManaged.AUTHENTICATION_TYPE;
using WT = Taldavia.WIFI.SDK.WEPTYPE;
using ET = Taldavia.WIFI.SDK.EAPTYPE;

namespace Tests
{
    /// <summary>
    /// The Profiles dialog's jobs through its handlers and ProfileUIManager against the radio's
    /// stand-in, and the Profile rules they rest on. Prompts are answered from a timer running
    /// in their modal loop; reopening a dialog reads everything back from the stand-in.
    /// </summary>
    public class ProfileTests
    {
        /// <summary>
        /// Instance members only; Get and Click add the base-class walk that these flags can't do.
        /// </summary>
        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
        /// <summary>
        /// xUnit builds a new class instance for each test, so each test starts with an empty list.
        /// </summary>
        readonly List<string> messages = new List<string>();

        static string S(string key)
        {
            // Reads the program's own resource text, so the expected messages follow its strings.
            return new System.Resources.ResourceManager("LCMManaged.Properties.Resources", typeof(Profile).Assembly).GetString(key);
        }

        static T Get<T>(object o, string name)
        {
            Type t = o.GetType();
            while (t.GetField(name, All) == null) t = t.BaseType;
            return (T)t.GetField(name, All).GetValue(o);
        }

        static void Click(object o, string handler, EventArgs e = null)
        {
            Type t = o.GetType();
            while (t.GetMethod(handler, All | BindingFlags.DeclaredOnly) == null) t = t.BaseType;
            t.GetMethod(handler, All | BindingFlags.DeclaredOnly).Invoke(o, new object[] { o, e ?? EventArgs.Empty });
        }

        /// <summary>
        /// Answers are given in order, one to each new modal form.
        /// </summary>
        void Answer(params Action<Form>[] answers)
        {
            Queue<Action<Form>> queue = new Queue<Action<Form>>(answers);
            Form last = null;
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                Form top = null;
                foreach (Form f in Application.OpenForms)
                    if (f.Modal && f.Visible && f.IsHandleCreated) top = f;
                // A prompt stays open between its answer being posted and its closing, so the same
                // form is not answered twice.
                if (top == null || top == last) return;
                last = top;
                FieldInfo text = top.GetType().GetField("msgbox_text", All);
                // Forms without a msgbox_text field, such as the name prompts, add nothing to
                // messages.
                if (text != null) messages.Add((string)text.GetValue(top));
                Action<Form> answer = queue.Dequeue();
                // The timer stops after the last answer, so any later prompt in the test needs
                // another Answer call.
                if (queue.Count == 0) timer.Stop();
                // BeginInvoke runs the answer after this tick returns, inside the prompt's own
                // loop.
                top.BeginInvoke((MethodInvoker)delegate { answer(top); });
            };
            timer.Start();
        }

        /// <summary>
        /// Setting DialogResult on a modal form closes it with that result.
        /// </summary>
        static Action<Form> Reply(DialogResult r) { return f => f.DialogResult = r; }
        /// <summary>
        /// Types into the prompt's inputTextBox and runs its OK handler.
        /// </summary>
        static Action<Form> Type(string text) { return f => { Get<TextBox>(f, "inputTextBox").Text = text; Click(f, "okButton_Click"); }; }

        static SDK.SDCConfig Stored(string name, bool exists = true)
        {
            var c = new SDK.SDCConfig();
            // Asserts whether the profile exists; when it doesn't, the returned config is the
            // empty one made here.
            Assert.Equal(exists, SDK.GetConfig(name, ref c) == SDK.SDCERR.SDCERR_SUCCESS);
            return c;
        }

        /// <summary>
        /// Two profiles, Office and Lab, with SSIDs office-net and lab-net; Office is active, so
        /// dialogs open on it.
        /// </summary>
        static StateFolder Radio()
        {
            StateFolder s = new StateFolder();
            foreach (string name in new[] { "Office", "Lab" })
            {
                var c = new SDK.SDCConfig();
                SDK.CreateConfig(ref c);
                c.configName = name;
                c.SSID = name.ToLower() + "-net";
                Assert.Equal(SDK.SDCERR.SDCERR_SUCCESS, SDK.AddConfig(ref c));
            }
            SDK.ActivateConfig("Office");
            return s;
        }

        static WifiProfileDialogLandscape Open()
        {
            Profile left = ProfileUIManager.Instance.GetCurrentProfile();
            // Clears the modified flag that an earlier dialog may have left on the current
            // profile, so the new dialog starts unmodified.
            if (left != null) left.SetProfileModified(false);
            StateClass.Instance.SetAdminMode(true);
            return new WifiProfileDialogLandscape();
        }

        static ComboBox Combo(WifiProfileDialogBase d) { return Get<ComboBox>(d, "profileComboBox"); }
        static T Gen<T>(WifiProfileDialogBase d, string name) { return Get<T>(Get<ProfileGeneralControlBase>(d, "generalControl"), name); }
        static TextBox Box(object panel, string name) { return Get<TextBox>(panel, name); }
        static Button Btn(object d, string name) { return Get<Button>(d, name); }

        static void Security(WifiProfileDialogBase d, W wpa, E enc, A auth)
        {
            // Indexes come from the enum values, so the item order in each box must follow
            // WPA_TYPE, ENCRYPTION_TYPE and AUTHENTICATION_TYPE.
            Gen<ComboBox>(d, "wpaComboBox").SelectedIndex = (int)wpa;
            Gen<ComboBox>(d, "encryptionComboBox").SelectedIndex = (int)enc;
            Gen<ComboBox>(d, "authenticationComboBox").SelectedIndex = (int)auth;
        }

        [Fact]
        public void Open_ActiveSelected_ThirdPartyHasOnlyAdvanced()
        {
            using (Radio())
            using (var d = Open())
            {
                ComboBox combo = Combo(d);
                Assert.Equal("Office", combo.Text);
                Assert.Equal("office-net", Gen<TextBox>(d, "ssidTextBox").Text);
                // The last entry is the third-party configuration.
                combo.SelectedIndex = combo.Items.Count - 1;
                Assert.Equal(S("THIRDPARTYCONFIG"), combo.Text);
                Assert.Equal(1, Get<TabControl>(d, "profileTabControl").TabPages.Count);
                Assert.False(Btn(d, "renameButton").Enabled || Btn(d, "deleteButton").Enabled);
            }
        }

        [Fact]
        public void AddRenameSaveDelete_ReachTheRadio()
        {
            using (Radio())
            using (var d = Open())
            {
                // Add asks for a name three times: the empty name and Lab are refused, each with a
                // message answered OK, and Home is accepted; messages holds those two messages.
                Answer(Type(""), Reply(DialogResult.OK), Type("Lab"), Reply(DialogResult.OK), Type("Home"));
                Click(d, "addButton_Click");
                Assert.Equal(2, messages.Count);
                Assert.Equal("Home", Combo(d).Text);
                // Add stores the new profile at once, before any save.
                Stored("Home");
                Gen<TextBox>(d, "ssidTextBox").Text = "home-net";
                Answer(Type("House"));
                // Rename moves the stored profile to House while the SSID edit is still unsaved,
                // so Save stays enabled.
                Click(d, "renameButton_Click");
                Assert.Equal("House", Combo(d).Text);
                Stored("Home", false);
                Assert.True(Btn(d, "saveButton").Enabled);
                Click(d, "saveButton_Click");
                Assert.Equal("home-net", Stored("House").SSID);
                // No answer is queued, so delete must remove House from the list and the radio
                // without a prompt.
                Click(d, "deleteButton_Click");
                Assert.Equal(-1, Combo(d).Items.IndexOf("House"));
                Stored("House", false);
            }
        }

        [Fact]
        public void UnsavedChanges_CancelStays_DiscardDrops()
        {
            using (Radio())
            using (var d = Open())
            {
                ComboBox combo = Combo(d);
                Gen<TextBox>(d, "ssidTextBox").Text = "changed";
                Answer(Reply(DialogResult.Cancel));
                // Switching profiles with the SSID edited asks whether to save; Cancel keeps
                // Office selected.
                combo.SelectedIndex = 1;
                Assert.Equal("Office", combo.Text);
                Assert.Equal(S("WARN_CHANGES_NOT_SAVED_SAVE_NOW"), messages[0]);
                CancelEventArgs closing = new CancelEventArgs();
                Answer(Reply(DialogResult.Cancel));
                // The closing handler asks the same question; Cancel sets Cancel on the event
                // args, so the dialog stays open.
                Click(d, "WifiProfileDialog_Closing", closing);
                Assert.True(closing.Cancel);
                // No drops the edit: the switch goes through, and coming back reloads office-net
                // from the radio, which never held "changed".
                Answer(Reply(DialogResult.No));
                combo.SelectedIndex = 1;
                combo.SelectedIndex = 0;
                Assert.Equal("office-net", Gen<TextBox>(d, "ssidTextBox").Text);
                Assert.Equal("office-net", Stored("Office").SSID);
            }
        }

        [Fact]
        public void GeneralTab_RefusesInvalid_SavesWhatItShows()
        {
            using (Radio())
            {
                using (var d = Open())
                {
                    // WPA with no encryption fails validation; the error is answered OK, and Save
                    // stays enabled because nothing was stored.
                    Security(d, W.WPA, E.NONE, A.PSK);
                    Answer(Reply(DialogResult.OK));
                    Click(d, "saveButton_Click");
                    Assert.Equal(S("ERR_ENCRYPT_FOR_WPA"), messages[0]);
                    Assert.True(Btn(d, "saveButton").Enabled);
                    // PEAP-MSCHAP shows the EAP user and password panel, which is filled before
                    // saving.
                    Security(d, W.WPA2, E.AES_CCMP, A.PEAPMSCHAP);
                    object panel = Gen<object>(d, "eapUserPasswordControl");
                    Box(panel, "eapPanelUserNameTextBox").Text = "alice";
                    Box(panel, "eapPanelPasswordTextBox").Text = "secret";
                    Click(d, "saveButton_Click");
                }
                // WPA2 with AES and an EAP method is stored as WEPTYPE_WPA2_AES_8021X.
                Assert.Equal(WT.WEPTYPE_WPA2_AES_8021X, Stored("Office").wepType);
                using (var d = Open())
                {
                    Assert.Equal((int)A.PEAPMSCHAP, Gen<ComboBox>(d, "authenticationComboBox").SelectedIndex);
                    object panel = Gen<object>(d, "eapUserPasswordControl");
                    Assert.Equal("alice", Box(panel, "eapPanelUserNameTextBox").Text);
                    // The password box shows the resource mask, while the profile holds the real
                    // password.
                    Assert.Equal(S("PASSPHRASE_MASK"), Box(panel, "eapPanelPasswordTextBox").Text);
                    Assert.Equal("secret", ProfileUIManager.Instance.GetCurrentProfile().getEapUserPassword());
                    // Switching to PSK and saving leaves no EAP type stored.
                    Security(d, W.WPA2, E.AES_CCMP, A.PSK);
                    Box(Gen<object>(d, "pskInputControl"), "pskTextBox").Text = "password1";
                    Click(d, "saveButton_Click");
                }
                Assert.Equal(ET.EAPTYPE_NONE, Stored("Office").eapType);
                using (var d = Open())
                    Assert.Equal((int)A.PSK, Gen<ComboBox>(d, "authenticationComboBox").SelectedIndex);
            }
        }

        [Fact]
        public void CertificatePicker_ChoiceShownAndSaved()
        {
            // a self-signed "LCM Test Root", put in the user's trusted root store for this test
            var root = new X509Certificate2(Convert.FromBase64String("MIIBhzCCAS2gAwIBAgIUBPtsZJC5EJnJfCkcD1d/t+Om/UcwCgYIKoZIzj0EAwIwGDEWMBQGA1UEAwwNTENNIFRlc3QgUm9vdDAgFw0yNjEyMTQwNDA5MDdaGA8yMTI2MTEyMDA0MDkwN1owGDEWMBQGA1UEAwwNTENNIFRlc3QgUm9vdDBZMBMGByqGSM49AgEGCCqGSM49AwEHA0IABDYEsqwohy822DtAQXBM1aK1zxo5bc0dlbkbT25pLPUGQt6Ih1M33jN7kshjQzXTI99Q8kmx4W20hDo5Zziy4XGjUzBRMB0GA1UdDgQWBBQ8GEX+ThbG5bKK2KzyVitFB97e2DAfBgNVHSMEGDAWgBQ8GEX+ThbG5bKK2KzyVitFB97e2DAPBgNVHRMBAf8EBTADAQH/MAoGCCqGSM49BAMCA0gAMEUCIFIMUFU9syfBYtvMbmrSQExSSoMdJzIpuFqRWWFlg9nQAiEAnOzOg4KVu15rk+H4xtEWpik0jmuV93A4EaHS8r+XBPA="));
            // The certificate goes into the current user's Root store and is removed in finally,
            // even when the test fails.
            var roots = new X509Store(StoreName.Root, StoreLocation.CurrentUser);
            roots.Open(OpenFlags.ReadWrite);
            roots.Add(root);
            string[] listed = null;
            try
            {
                using (Radio())
                {
                    using (var d = Open())
                    {
                        Security(d, W.WPA2, E.AES_CCMP, A.EAPTTLS);
                        object panel = Gen<object>(d, "eapUserPasswordControl");
                        // The picker that caCertButton_Click opens is answered by listing its
                        // certificates, then choosing the file option with ca.pem.
                        Answer(f =>
                        {
                            listed = Get<ListView>(f, "certListView").Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
                            Get<RadioButton>(f, "fileNameRadioButton").Checked = true;
                            Get<TextBox>(f, "fileNameTextBox").Text = "ca.pem";
                            Click(f, "OKButton_Click");
                        });
                        Click(panel, "caCertButton_Click");
                        Assert.Contains("LCM Test Root", listed);
                        Assert.Equal("ca.pem", Box(panel, "eapPanelCaCertTextBox").Text);
                        Click(d, "saveButton_Click");
                    }
                    // A file-name choice is stored as CL_FILE.
                    Assert.Equal(SDK.CERTLOCATION.CL_FILE, Stored("Office").caCertLocation);
                    using (var d = Open())
                        Assert.Equal("ca.pem", Box(Gen<object>(d, "eapUserPasswordControl"), "eapPanelCaCertTextBox").Text);
                }
            }
            finally
            {
                roots.Remove(root);
                roots.Close();
            }
        }

        [Fact]
        public void AdvancedTab_SavedWithTheProfile()
        {
            using (Radio())
            using (var d = Open())
            {
                object adv = Get<object>(d, "advancedControl");
                // Selects by item text; text not in the list gives IndexOf -1, which clears the
                // selection.
                Action<string, string> choose = (box, item) => { ComboBox b = Get<ComboBox>(adv, box); b.SelectedIndex = b.Items.IndexOf(item); };
                // Changing one advanced setting is enough to enable Save.
                choose("authTypeComboBox", "SHARED");
                Assert.True(Btn(d, "saveButton").Enabled);
                Box(adv, "clientNameTextBox").Text = "scanner7";
                choose("txPowerComboBox", "50");
                choose("powerSaveComboBox", "FAST");
                choose("radioModeComboBox", "A ONLY");
                Click(d, "saveButton_Click");
                SDK.SDCConfig c = Stored("Office");
                Assert.Equal("scanner7", c.clientName);
                Assert.Equal(50, c.txPower);
                Assert.Equal(SDK.POWERSAVE.POWERSAVE_FAST, c.powerSave);
                Assert.Equal(SDK.RADIOMODE.RADIOMODE_A_ONLY, c.radioMode);
                Assert.Equal(SDK.AUTH.AUTH_SHARED, c.authType);
            }
        }

        static void SetAdmin(uint adminOverride)
        {
            var g = new SDK.SDCGlobalConfig();
            SDK.GetGlobalSettings(ref g);
            g.adminOverride = adminOverride;
            // The password goes into a new buffer of CRYPT_BUFFER_SIZE bytes with size 7, its
            // ASCII length, and saveGlobalSettings must succeed.
            g.adminPassword.buffer = new byte[SDK.CRYPT_BUFFER_SIZE];
            g.adminPassword.size = 7;
            System.Text.Encoding.ASCII.GetBytes("letmein").CopyTo(g.adminPassword.buffer, 0);
            Assert.True(GlobalSetting.Instance.saveGlobalSettings(ref g));
        }

        [Fact]
        public void AdminLock_PasswordUnlocks_OverrideDisablesLock()
        {
            using (Radio())
            {
                // Override 0 keeps the admin lock in force.
                SetAdmin(0);
                using (var d = Open())
                {
                    TextBox ssid = Gen<TextBox>(d, "ssidTextBox");
                    // Open left admin mode on, so this first click logs out and disables the
                    // fields.
                    Click(d, "adminLoginPictureBox_Click");
                    Assert.False(ssid.Enabled);
                    // The next click asks for the password; a wrong one brings an INVALID_PASSWORD
                    // message, which is answered, and the fields stay disabled.
                    Answer(Type("wrong"), Reply(DialogResult.OK));
                    Click(d, "adminLoginPictureBox_Click");
                    Assert.Equal(S("INVALID_PASSWORD"), messages[0]);
                    Assert.False(ssid.Enabled);
                    // The password that SetAdmin stored unlocks both the fields and the buttons.
                    Answer(Type("letmein"));
                    Click(d, "adminLoginPictureBox_Click");
                    Assert.True(ssid.Enabled && Btn(d, "addButton").Enabled);
                }
                SetAdmin(1);
                StateClass.Instance.SetAdminMode(false);
                // Built directly rather than through Open, which would turn admin mode back on.
                using (var d = new WifiProfileDialogLandscape())
                {
                    Assert.False(Get<PictureBox>(d, "adminLoginPictureBox").Enabled);
                    Assert.True(Btn(d, "renameButton").Enabled);
                }
            }
        }

        static Profile NewProfile(W wpa, E enc, A auth)
        {
            var c = new SDK.SDCConfig();
            SDK.CreateConfig(ref c);
            // A Profile over a default config, with the three security choices set on it.
            Profile p = new Profile(c);
            p.SetWPAType(wpa);
            p.SetEncryptionType(enc);
            p.SetAuthenticationType(auth);
            return p;
        }

        [Fact]
        public void Security_ValidationMessages_SdkTypesBothWays()
        {
            using (new StateFolder())
            {
                // Each valid combination with the SDK wepType and eapType it must become.
                var valid = new[] {
                    (W.NONE, E.NONE, A.NONE, WT.WEPTYPE_OPEN, ET.EAPTYPE_NONE),
                    (W.NONE, E.WEP, A.LEAP, WT.WEPTYPE_WEP, ET.EAPTYPE_LEAP),
                    (W.WPA, E.TKIP_AES, A.PSK, WT.WEPTYPE_WPAPSK_TKIP, ET.EAPTYPE_NONE),
                    (W.WPA2, E.AES_CCMP, A.EAPTLS, WT.WEPTYPE_WPA2_AES_8021X, ET.EAPTYPE_EAPTLS),
                    (W.CCKM, E.TKIP_AES, A.LEAP, WT.WEPTYPE_CCKM_TKIP, ET.EAPTYPE_LEAP),
                };
                foreach (var v in valid)
                {
                    Profile p = NewProfile(v.Item1, v.Item2, v.Item3);
                    // A valid PSK is set on every case, so the PSK combinations pass the key
                    // check.
                    p.setPSKPassword("password1");
                    Assert.True(p.ValidateProfileSecuritySettings() && p.SecurityTypes2TaldaviaTypes());
                    Assert.Equal(v.Item4, p.config.wepType);
                    Assert.Equal(v.Item5, p.config.eapType);
                    // A Profile built from the stored config must read back the same three
                    // choices.
                    Profile back = new Profile(p.config);
                    Assert.Equal((v.Item1, v.Item2, v.Item3), (back.getWPAType(), back.getEncryptionType(), back.getAuthenticationType()));
                }
                // Each invalid combination with the resource key of the message it shows.
                var invalid = new[] {
                    (W.WPA, E.NONE, A.PSK, "ERR_ENCRYPT_FOR_WPA"), (W.WPA, E.WEP, A.LEAP, "ERR_WEP_WITH_WPA"),
                    (W.WPA2, E.AES_CCMP, A.NONE, "ERR_SELECT_AUTH_TYPE"), (W.NONE, E.TKIP_AES, A.NONE, "ERR_WPA_FOR_TKIP_AES"),
                    (W.NONE, E.AES_CCMP, A.NONE, "ERR_WPA_FOR_AES"), (W.NONE, E.WEP, A.PSK, "ERR_WEP_WITH_PSK"),
                    (W.NONE, E.NONE, A.LEAP, "ERR_WPA_WITH_AUTH"), (W.CCKM, E.AES_CCMP, A.PSK, "ERR_PSK_NOT_VAILD_CCKM"),
                    (W.WPA2, E.TKIP_AES, A.PSK, "ERR_WPA2_NOT_TKIP_AKES"),
                };
                foreach (var v in invalid)
                {
                    // Each failure shows one message, and the last one recorded must match.
                    Answer(Reply(DialogResult.OK));
                    Assert.False(NewProfile(v.Item1, v.Item2, v.Item3).ValidateProfileSecuritySettings());
                    Assert.Equal(S(v.Item4), messages[messages.Count - 1]);
                }
            }
        }

        [Fact]
        public void Keys_WepLengthAndHexAtItsIndex_Psk8To64()
        {
            using (new StateFolder())
            {
                Profile p = NewProfile(W.NONE, E.WEP, A.NONE);
                p.SetWepKeyIndex(3);
                // Pairs of key typed and key read back: 5- and 13-character keys come back as
                // their ASCII bytes in hex, and 10- and 26-digit hex keys come back as typed,
                // upper-cased.
                string[] good = { "abcde", "6162636465", "0123456789", "0123456789", "abcdefghijklm", "6162636465666768696A6B6C6D",
                    "0123456789abcdef0123456789", "0123456789ABCDEF0123456789" };
                for (int i = 0; i < good.Length; i += 2)
                {
                    p.SetWepKey(good[i]);
                    Assert.True(p.SecurityTypes2TaldaviaTypes());
                    int txKey = 0;
                    // Read back through a new Profile on the stored config; the transmit key index
                    // 3 set above must survive as well.
                    Assert.Equal(good[i + 1], new Profile(p.config).getWepKey(ref txKey));
                    Assert.Equal(3, txKey);
                }
                // A wrong length, a non-hex digit in a 10- or 26-digit key, and an empty key all
                // fail with INFO_WEP_LENGTH_VALUES.
                foreach (string bad in new[] { "abcd", "012345678g", "0123456789abcdef012345678z", "" })
                {
                    p.SetWepKey(bad);
                    Answer(Reply(DialogResult.OK));
                    Assert.False(p.SecurityTypes2TaldaviaTypes());
                    Assert.Equal(S("INFO_WEP_LENGTH_VALUES"), messages[messages.Count - 1]);
                }
                // The PSK length limits 8 and 64 pass and read back; 7 and 65 fail with a fixed
                // English message rather than a resource string.
                foreach (int length in new[] { 7, 8, 64, 65 })
                {
                    Profile q = NewProfile(W.WPA2, E.AES_CCMP, A.PSK);
                    q.setPSKPassword(new string('k', length));
                    bool ok = length >= 8 && length <= 64;
                    // Only a failure shows a message, so only then is an answer queued.
                    if (!ok) Answer(Reply(DialogResult.OK));
                    Assert.Equal(ok, q.SecurityTypes2TaldaviaTypes());
                    Assert.Equal(ok ? new string('k', length) : "PSK Length must be between 8 and 64 characters.",
                        ok ? new Profile(q.config).getPSKPassword() : messages[messages.Count - 1]);
                }
            }
        }
    }
}

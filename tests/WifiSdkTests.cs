/*
 * Checks that settings passed through SDK come back unchanged. Each test opens a StateFolder
 * before any SDK call, so LCM_STATE_DIR points at a new empty folder, and disposing it at the end
 * of the using block deletes that folder. Profile tests build a config with NewConfig, store it
 * and read it back by name through StoreAndReadBack, then pull secrets out through getters that
 * fill caller-supplied StringBuilders and byte arrays. The global-settings test instead runs get,
 * modify, set and get again.
 */
using System.Text;
using Taldavia.WIFI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Marshalling of Taldavia.WIFI.SDK: structs, strings and byte arrays must come back from the
    /// native side as they went in.
    /// </summary>
    public class WifiSdkTests
    {
        /// <summary>
        /// CreateConfig fills the struct first, and its success is asserted. The chosen fields are
        /// then overwritten, with clientName and txPower held fixed so that every test can check
        /// them.
        /// </summary>
        private static SDK.SDCConfig NewConfig(string name, string ssid, SDK.WEPTYPE wepType, SDK.EAPTYPE eapType)
        {
            SDK.SDCConfig config = new SDK.SDCConfig();
            Assert.Equal(SDK.SDCERR.SDCERR_SUCCESS, SDK.CreateConfig(ref config));
            config.configName = name;
            config.SSID = ssid;
            config.clientName = "handheld-7";
            config.txPower = 20;
            config.wepType = wepType;
            config.eapType = eapType;
            return config;
        }

        /// <summary>
        /// The config is read back into a fresh struct by configName, so the values checked
        /// afterwards come from GetConfig and not from the caller's copy.
        /// </summary>
        private static SDK.SDCConfig StoreAndReadBack(SDK.SDCConfig config)
        {
            Assert.Equal(SDK.SDCERR.SDCERR_SUCCESS, SDK.AddConfig(ref config));
            SDK.SDCConfig back = new SDK.SDCConfig();
            Assert.Equal(SDK.SDCERR.SDCERR_SUCCESS, SDK.GetConfig(config.configName, ref back));
            return back;
        }

        [Fact]
        public void ProfileWithPskSurvivesRoundTrip()
        {
            using (new StateFolder())
            {
                SDK.SDCConfig config = NewConfig("Office", "Office Net", SDK.WEPTYPE.WEPTYPE_WPA2PSK_AES, SDK.EAPTYPE.EAPTYPE_NONE);
                // The PSK is set before AddConfig, so it has to survive both the store and the
                // GetConfig read.
                SDK.SetPSK(ref config, "correct horse battery staple");

                SDK.SDCConfig back = StoreAndReadBack(config);
                Assert.Equal("Office", back.configName);
                Assert.Equal("Office Net", back.SSID);
                Assert.Equal("handheld-7", back.clientName);
                Assert.Equal(20, back.txPower);
                Assert.Equal(SDK.WEPTYPE.WEPTYPE_WPA2PSK_AES, back.wepType);

                // Profile empties its builders with Capacity = 0 before reuse.
                StringBuilder psk = new StringBuilder(65);
                // Shrinking to zero only works because the builder is still empty. GetPSK
                // therefore has to fill a builder whose capacity was cut to zero, and cannot rely
                // on the 65 passed to the constructor.
                psk.Capacity = 0;
                SDK.GetPSK(ref back, psk);
                Assert.Equal("correct horse battery staple", psk.ToString());

                SDK.SDCConfig[] all = new SDK.SDCConfig[SDK.MAX_CONFIGS];
                // num goes in as the array's capacity and comes back as the count filled. Only one
                // profile was added in this test, so 1 is expected.
                uint num = (uint)all.Length;
                Assert.Equal(SDK.SDCERR.SDCERR_SUCCESS, SDK.GetAllConfigs(all, ref num));
                Assert.Equal(1u, num);
                Assert.Equal("Office Net", all[0].SSID);
            }
        }

        [Fact]
        public void ProfileWithEapCredentialsAndCaCertSurvivesRoundTrip()
        {
            using (new StateFolder())
            {
                // Each buffer is 48 bytes, with ASCII text at the front and zero padding after it.
                // The read-back buffers have the same length, so Assert.Equal compares the padding
                // too.
                byte[] caCert = new byte[48];
                Encoding.ASCII.GetBytes("Corp Root CA").CopyTo(caCert, 0);
                byte[] userCert = new byte[48];
                Encoding.ASCII.GetBytes("alice@corp").CopyTo(userCert, 0);

                SDK.SDCConfig peap = NewConfig("Peap", "Corp", SDK.WEPTYPE.WEPTYPE_WPA2_AES_8021X, SDK.EAPTYPE.EAPTYPE_PEAPMSCHAPV2);
                SDK.SetPEAPMSCHAPCred(ref peap, "alice", "s3cret!", SDK.CERTLOCATION.CL_FILE, caCert);
                // Both profiles use SSID "Corp" but have different configName values, and each one
                // is stored and read back on its own.
                SDK.SDCConfig tls = NewConfig("Tls", "Corp", SDK.WEPTYPE.WEPTYPE_WPA2_AES_8021X, SDK.EAPTYPE.EAPTYPE_EAPTLS);
                SDK.SetEAPTLSCred(ref tls, "alice", userCert, SDK.CERTLOCATION.CL_SELECTCERT, caCert);

                SDK.SDCConfig back = StoreAndReadBack(peap);
                StringBuilder user = new StringBuilder(65), pwd = new StringBuilder(65);
                // location starts as CL_NONE, so a CL_FILE result shows the getter actually wrote
                // it.
                SDK.CERTLOCATION location = SDK.CERTLOCATION.CL_NONE;
                byte[] caBack = new byte[48];
                SDK.GetPEAPMSCHAPCred(ref back, user, pwd, ref location, caBack);
                Assert.Equal("alice", user.ToString());
                Assert.Equal("s3cret!", pwd.ToString());
                Assert.Equal(SDK.CERTLOCATION.CL_FILE, location);
                Assert.Equal(caCert, caBack);

                // The user builder still holds the PEAP user name. Getting "alice" and not
                // "alicealice" shows that GetEAPTLSCred replaces the builder's contents instead of
                // appending to them.
                back = StoreAndReadBack(tls);
                byte[] userBack = new byte[48];
                caBack = new byte[48];
                SDK.GetEAPTLSCred(ref back, user, userBack, ref location, caBack);
                Assert.Equal("alice", user.ToString());
                Assert.Equal(userCert, userBack);
                Assert.Equal(SDK.CERTLOCATION.CL_SELECTCERT, location);
                Assert.Equal(caCert, caBack);
            }
        }

        [Fact]
        public void ProfileWithWepKeysSurvivesRoundTrip()
        {
            using (new StateFolder())
            {
                // key128 is 13 bytes and has a 0x00 in the middle, so the round trip must not stop
                // at a zero byte. key64 is 5 bytes.
                byte[] key128 = { 0x12, 0xAB, 0x00, 0x34, 0xCD, 0x56, 0xEF, 0x78, 0x9A, 0xBC, 0xDE, 0xF0, 0x11 };
                byte[] key64 = Encoding.ASCII.GetBytes("abcde");
                SDK.SDCConfig config = NewConfig("Wep", "Legacy", SDK.WEPTYPE.WEPTYPE_OPEN_KEY, SDK.EAPTYPE.EAPTYPE_NONE);
                SDK.SetWEPKey(ref config, 1, SDK.WEPLEN.WEPLEN_WEP64, key64, 0);
                // The last argument is 0 for slot 1 and 1 for slot 3, and txKey is later expected
                // to be 3.
                SDK.SetWEPKey(ref config, 3, SDK.WEPLEN.WEPLEN_WEP128, key128, 1);

                SDK.SDCConfig back = StoreAndReadBack(config);
                int txKey = 0;
                SDK.WEPLEN l1 = 0, l2 = 0, l3 = 0, l4 = 0;
                // Every slot gets a 26-byte buffer. Only the first 5 and 13 bytes are compared for
                // slots 1 and 3. Slot 2 was never set, so it must stay all zero and report
                // WEPLEN_NOT_SET. Slot 4 is not checked.
                byte[] k1 = new byte[26], k2 = new byte[26], k3 = new byte[26], k4 = new byte[26];
                SDK.GetMultipleWEPKeys(ref back, ref txKey, ref l1, k1, ref l2, k2, ref l3, k3, ref l4, k4);

                Assert.Equal(3, txKey);
                Assert.Equal(SDK.WEPLEN.WEPLEN_WEP64, l1);
                Assert.Equal(SDK.WEPLEN.WEPLEN_NOT_SET, l2);
                Assert.Equal(SDK.WEPLEN.WEPLEN_WEP128, l3);
                Assert.Equal(key64, new System.ArraySegment<byte>(k1, 0, 5));
                Assert.Equal(key128, new System.ArraySegment<byte>(k3, 0, 13));
                Assert.Equal(new byte[26], k2);
            }
        }

        [Fact]
        public void GlobalConfigSurvivesRoundTrip()
        {
            using (new StateFolder())
            {
                SDK.SDCGlobalConfig config = new SDK.SDCGlobalConfig();
                Assert.Equal(SDK.SDCERR.SDCERR_SUCCESS, SDK.GetGlobalSettings(ref config));
                // Callers dereference both without checks.
                Assert.NotNull(config.certPath);
                Assert.Equal(120, config.adminPassword.buffer.Length);

                // The new array keeps the 120-byte length checked above. "letmein" fills the first
                // 7 bytes and the rest stays zero.
                config.adminPassword.buffer = new byte[120];
                Encoding.ASCII.GetBytes("letmein").CopyTo(config.adminPassword.buffer, 0);
                config.certPath = "/srv/certs";
                config.roamTrigger = SDK.ROAM_TRIG.RTRIG_80;
                config.CCXFeatures = SDK.CCX_FEATURES.CCX_FULL;
                config.bLRS = 0x421;
                config.pingDelay = 2500;
                // The domain is stored as a uint cast of the enum but checked through
                // GetCurrentDomainEx, not through back.regDomain.
                config.regDomain = (uint)SDK.REG_DOMAIN.SDC_REGDOM_ETSI;
                config.trayIcon = 0;
                Assert.Equal(SDK.SDCERR.SDCERR_SUCCESS, SDK.SetGlobalSettings(ref config));

                SDK.SDCGlobalConfig back = new SDK.SDCGlobalConfig();
                Assert.Equal(SDK.SDCERR.SDCERR_SUCCESS, SDK.GetGlobalSettings(ref back));
                Assert.Equal(config.adminPassword.buffer, back.adminPassword.buffer);
                Assert.Equal("/srv/certs", back.certPath);
                Assert.Equal(SDK.ROAM_TRIG.RTRIG_80, back.roamTrigger);
                Assert.Equal(SDK.CCX_FEATURES.CCX_FULL, back.CCXFeatures);
                Assert.Equal(0x421u, back.bLRS);
                Assert.Equal(2500u, back.pingDelay);
                Assert.Equal(0u, back.trayIcon);
                Assert.Equal(SDK.REG_DOMAIN.SDC_REGDOM_ETSI, SDK.GetCurrentDomainEx());
            }
        }
    }
}

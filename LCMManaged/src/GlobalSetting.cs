/*
 * Keeps one process-wide cached copy of the radio's global configuration and third-party
 * configuration, loaded from the SDK when the single instance is first created. Callers read and
 * change fields through getter/setter pairs that touch only the cached global copy and raise
 * GlobalChangedEvent on a real change. Nothing reaches the SDK until WriteGlobalSettings pushes
 * the cache, or saveGlobalSettings/saveThirdPartyConfig write a caller-built structure and re-read
 * the cache. A separate modified flag, which the setters never touch, is set by callers and
 * cleared by a reload or a successful write.
 */
using Taldavia.WIFI;
using System;
using System.Text;

namespace LCMManaged
{
    public class GlobalSetting
    {
        public enum CHANNEL_SETTING_ID
        {
            ALL_CHANNELS = 0,
            CHANNELS_1611 = 1,
            CHANNELS_1713 = 2,
            CUSTOM_CHANNELS = 3
        }

        public const int FULL = 0xFFFF;
        public const int CHAN_1611 = 0x421;
        public const int CHAN_1713 = 0x1041;

        public const UInt32 ADMIN_FILES_HIDE = 0;
        public const UInt32 ADMIN_FILES_SHOW = 1;

        /// <summary>
        /// Created on the first read of Instance and then reused, so every caller shares the same
        /// cached configuration.
        /// </summary>
        private static GlobalSetting instance;
        /// <summary>
        /// Cached global configuration; the setters below change only this copy, and it goes to the
        /// SDK only through WriteGlobalSettings.
        /// </summary>
        private SDK.SDCGlobalConfig localConfig;
        /// <summary>
        /// Cached third-party configuration, loaded by the constructor and reloaded only after a
        /// successful saveThirdPartyConfig.
        /// </summary>
        private SDK.SDC3rdPartyConfig thirdPartyConfig;

        /// <summary>
        /// Multicast delegate behind GlobalChangedEvent; it stays null while nobody is subscribed.
        /// </summary>
        private GS_GlobalChangeDelegate globalChangedHandlers = null;
        public event GS_GlobalChangeDelegate GlobalChangedEvent
        {
            add
            {
                // Combining delegates builds a new delegate that is then assigned back to the
                // field, so the lock keeps two concurrent subscriptions from overwriting each
                // other.
                lock (this)
                {
                    globalChangedHandlers += value;
                }
            }
            remove
            {
                lock (this)
                {
                    globalChangedHandlers -= value;
                }
            }
        }

        public static GlobalSetting Instance
        {
            get
            {
                // The first access runs the private constructor, which makes the two SDK reads.
                if (instance == null)
                {
                    instance = new GlobalSetting();
                }
                return instance;
            }
        }

        private GlobalSetting()
        {
            // Both SDK reads fill the cached structures through ref, and the flag starts cleared
            // because the cache now matches what the SDK returned.
            SDK.GetGlobalSettings(ref localConfig);
            SDK.Get3rdPartyConfig(ref thirdPartyConfig);
            globalsChanged = false;
        }

        public void FireGlobalChangeEvent()
        {
            // Raising a null delegate would throw, so with no subscribers nothing happens.
            if (globalChangedHandlers != null)
            {
                globalChangedHandlers();
            }
        }

        public bool IsWAPI()
        {
            // Tests the bit with value 2 in suppInfo; for example, suppInfo 3 gives 3 & 2 = 2
            // (true), and suppInfo 1 gives 0 (false).
            UInt32 bit = localConfig.suppInfo & 2;
            if (bit == 2)
                return true;
            return false;
        }

        public Boolean IsAutoProfileEnabled()
        {
            // Only the lowest bit counts: autoProfile 3 gives true, but autoProfile 2 gives false
            // even though getAutoProfile returns 2.
            UInt32 bit = localConfig.autoProfile & 1;
            if (bit == 1)
                return true;
            return false;
        }

        public UInt32 getRadioState()
        {
            return localConfig.radioState;
        }

        public UInt32 getAdminOverride()
        {
            return localConfig.adminOverride;
        }

        public UInt32 getAdminFiles()
        {
            return localConfig.adminFiles;
        }

        public void getGlobalSettings(ref SDK.SDCGlobalConfig targetSettings)
        {
            // Hands back the cached structure as it stands, including setter changes not yet
            // written, without asking the SDK.
            targetSettings = localConfig;
        }

        public void RefreshGlobalSettings()
        {
            // Reloading replaces any setter changes not yet written with the SDK's values, so
            // clearing the flag matches the reloaded state.
            SDK.GetGlobalSettings(ref localConfig);
            globalsChanged = false;
        }

        public void getThirdPartyConfig(ref SDK.SDC3rdPartyConfig targetsettings)
        {
            targetsettings = thirdPartyConfig;
        }

        public Boolean saveGlobalSettings(ref SDK.SDCGlobalConfig newSettings)
        {
            // Writes the caller's structure, not the cache; on success the cache is re-read so
            // later getters show what the SDK now holds.
            SDK.SDCERR err = SDK.SetGlobalSettings(ref newSettings);
            if (SDK.SDCERR.SDCERR_SUCCESS == err)
            {
                err = SDK.GetGlobalSettings(ref localConfig);
            }
            // False when either the write or the re-read fails; if the write fails, the cache is
            // left as it was. Neither the modified flag nor the change event is touched here.
            if (SDK.SDCERR.SDCERR_SUCCESS != err)
            {
                return false;
            }
            return true;
        }

        public Boolean WriteGlobalSettings()
        {
            // Pushes the cached structure with all setter changes since the last load; the flag is
            // cleared only when the SDK accepts it, so a failed write leaves it set.
            SDK.SDCERR err = SDK.SetGlobalSettings(ref localConfig);
            if (SDK.SDCERR.SDCERR_SUCCESS == err)
            {
                globalsChanged = false;
            }
            if (SDK.SDCERR.SDCERR_SUCCESS != err)
            {
                return false;
            }
            return true;
        }

        public Boolean saveThirdPartyConfig(ref SDK.SDC3rdPartyConfig newSettings)
        {
            // Same write-then-reread order as saveGlobalSettings, for the third-party structure.
            SDK.SDCERR err = SDK.Set3rdPartyConfig(ref newSettings);
            if (SDK.SDCERR.SDCERR_SUCCESS == err)
            {
                err = SDK.Get3rdPartyConfig(ref thirdPartyConfig);
            }
            if (SDK.SDCERR.SDCERR_SUCCESS != err)
            {
                return false;
            }
            return true;
        }

        public Boolean checkPassword(String Input)
        {
            // Decodes the first 65 stored bytes as ASCII, turns NUL padding into spaces and trims,
            // so a buffer holding "abc" followed by zeros becomes "abc". The match below is exact
            // and case-sensitive, and any leading or trailing spaces of the stored value are lost
            // in the trim.
            String password = System.Text.Encoding.ASCII.GetString(localConfig.adminPassword.buffer, 0, 65).Replace('\0', ' ').Trim();

            if (Input.Equals(password))
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Getters in this block return the cached value without asking the SDK, so they show
        /// unwritten setter changes.
        /// </summary>
        public SDK.ROAM_TRIG getRoamTrigger() { return localConfig.roamTrigger; }
        /// <summary>
        /// Every setter of this shape compares with the cached value first. On a difference it
        /// stores the value, raises the change event and returns true; an equal value returns false
        /// with no event. None of them sets the modified flag or writes to the SDK.
        /// </summary>
        public Boolean setRoamTrigger(SDK.ROAM_TRIG value)
        {
            if (!localConfig.roamTrigger.Equals(value))
            {
                localConfig.roamTrigger = value;
                FireGlobalChangeEvent();
                return true;
            }
            return false;
        }
        public SDK.ROAM_DELTA getRoamDelta() { return localConfig.roamDelta; }
        public Boolean setRoamDelta(SDK.ROAM_DELTA value)
        {
            if (!localConfig.roamDelta.Equals(value))
            {
                localConfig.roamDelta = value;
                FireGlobalChangeEvent();
                return true;
            }
            return false;
        }
        public SDK.ROAM_PERIOD getRoamPeriod() { return localConfig.roamPeriod; }
        public Boolean setRoamPeriod(SDK.ROAM_PERIOD value)
        {
            if (!localConfig.roamPeriod.Equals(value))
            {
                localConfig.roamPeriod = value;
                FireGlobalChangeEvent();
                return true;
            }
            return false;
        }
        public UInt32 getbLRS() { return localConfig.bLRS; }
        public Boolean setbLRS(UInt32 value)
        {
            if (!localConfig.bLRS.Equals(value))
            {
                localConfig.bLRS = value;
                FireGlobalChangeEvent();
                return true;
            }
            return false;
        }
        public UInt32 getaLRS() { return localConfig.aLRS; }
        public Boolean setaLRS(UInt32 value)
        {
            if (!localConfig.aLRS.Equals(value))
            {
                localConfig.aLRS = value;
                FireGlobalChangeEvent();
                return true;
            }
            return false;
        }
        /// <summary>
        /// The structure keeps the DFS choice as a UInt32, so the enum is cast when read and when
        /// compared or stored in setDFS.
        /// </summary>
        public SDK.DFS_CHANNELS getDFS() { return (SDK.DFS_CHANNELS)localConfig.DFSchannels; }
        public Boolean setDFS(SDK.DFS_CHANNELS value)
        {
            if (!localConfig.DFSchannels.Equals((UInt32)value))
            {
                localConfig.DFSchannels = (UInt32)value;
                FireGlobalChangeEvent();
                return true;
            }
            return false;
        }

        public UInt32 getDFSTime() { return localConfig.scanDFSTime; }
        public Boolean setDFSTime(UInt32 value)
        {
            if (!localConfig.scanDFSTime.Equals(value))
            {
                localConfig.scanDFSTime = value;
                FireGlobalChangeEvent();
                return true;
            }
            return false;
        }
        public UInt32 getAdHoc() { return localConfig.defAdhocChannel; }
        public Boolean setAdHoc(UInt32 value)
        {
            if (!localConfig.defAdhocChannel.Equals(value))
            {
                localConfig.defAdhocChannel = value;
                FireGlobalChangeEvent();
                return true;
            }
            return false;
        }
        public UInt32 getAgressiveScan() { return localConfig.aggScanTimer; }
        public Boolean setAgressiveScan(UInt32 value)
        {
            if (!localConfig.aggScanTimer.Equals(value))
            {
                localConfig.aggScanTimer = value;
                FireGlobalChangeEvent();
                return true;
            }
            return false;
        }
        public SDK.CCX_FEATURES getCCXFeatures() { return localConfig.CCXFeatures; }
        public Boolean setCCXFeatures(SDK.CCX_FEATURES value)
        {
            if (!localConfig.CCXFeatures.Equals(value))
            {
                localConfig.CCXFeatures = value;
                FireGlobalChangeEvent();
                return true;
            }
            return false;
        }
        public UInt32 getWME() { return localConfig.WMEenabled; }
        public Boolean setWME(UInt32 value)
        {
            if (!localConfig.WMEenabled.Equals(value))
            {
                localConfig.WMEenabled = value;
                FireGlobalChangeEvent();
                return true;
            }
            return false;
        }
        public UInt32 getAuthServer() { return localConfig.authServerType; }
        public Boolean setAuthServer(UInt32 value)
        {
            if (!localConfig.authServerType.Equals(value))
            {
                localConfig.authServerType = value;
                FireGlobalChangeEvent();
                return true;
            }
            return false;
        }
        /// <summary>
        /// TTLSInnerMethod is also stored as a UInt32, with the same casts as the DFS pair.
        /// </summary>
        public SDK.TTLS_INNER_METHOD getTTLSMethod() { return (SDK.TTLS_INNER_METHOD)localConfig.TTLSInnerMethod; }
        public Boolean setTTLSMethod(SDK.TTLS_INNER_METHOD value)
        {
            if (!localConfig.TTLSInnerMethod.Equals((UInt32)value))
            {
                localConfig.TTLSInnerMethod = (UInt32)value;
                FireGlobalChangeEvent();
                return true;
            }
            return false;
        }
        public UInt32 getPMKCaching() { return localConfig.PMKcaching; }
        public Boolean setPMKCaching(UInt32 value)
        {
            if (!localConfig.PMKcaching.Equals(value))
            {
                localConfig.PMKcaching = value;
                FireGlobalChangeEvent();
                return true;
            }
            return false;
        }
        public SDK.TX_DIV getTXDiversity() { return localConfig.TxDiversity; }
        public Boolean setTXDiversity(SDK.TX_DIV value)
        {
            if (!localConfig.TxDiversity.Equals(value))
            {
                localConfig.TxDiversity = value;
                FireGlobalChangeEvent();
                return true;
            }
            return false;
        }
        public SDK.RX_DIV getRXDiversity() { return localConfig.RxDiversity; }
        public Boolean setRXDiversity(SDK.RX_DIV value)
        {
            if (!localConfig.RxDiversity.Equals(value))
            {
                localConfig.RxDiversity = value;
                FireGlobalChangeEvent();
                return true;
            }
            return false;
        }
        public UInt32 getFragThreshold() { return localConfig.fragThreshold; }
        public Boolean setFragThreshold(UInt32 value)
        {
            if (!localConfig.fragThreshold.Equals(value))
            {
                localConfig.fragThreshold = value;
                FireGlobalChangeEvent();
                return true;
            }
            return false;
        }
        public UInt32 getRTSThreshold() { return localConfig.RTSThreshold; }
        public Boolean setRTSThreshold(UInt32 value)
        {
            if (!localConfig.RTSThreshold.Equals(value))
            {
                localConfig.RTSThreshold = value;
                FireGlobalChangeEvent();
                return true;
            }
            return false;
        }
        public UInt32 getLED() { return localConfig.ledUsed; }
        public Boolean setLED(UInt32 value)
        {
            if (!localConfig.ledUsed.Equals(value))
            {
                localConfig.ledUsed = value;
                FireGlobalChangeEvent();
                return true;
            }
            return false;
        }
        public UInt32 getTrayIcon() { return localConfig.trayIcon; }
        public Boolean setTrayIcon(UInt32 value)
        {
            if (!localConfig.trayIcon.Equals(value))
            {
                localConfig.trayIcon = value;
                FireGlobalChangeEvent();
                return true;
            }
            return false;
        }
        /// <summary>
        /// Always returns the same mask, never the stored password; use checkPassword to test a
        /// candidate.
        /// </summary>
        public String getAdminPass() { return "******"; }
        /// <summary>
        /// Unlike the other setters there is no equality check, so it always raises the event and
        /// returns true.
        /// </summary>
        public Boolean setAdminPass(String value)
        {
            // A fresh zeroed 120-byte buffer means bytes past the new text stay zero, which
            // checkPassword turns into spaces and trims away. Characters outside ASCII are encoded
            // by the ASCII encoder before the copy.
            localConfig.adminPassword.buffer = new Byte[120];
            Array.Copy(System.Text.Encoding.ASCII.GetBytes(value), localConfig.adminPassword.buffer, value.Length);
            FireGlobalChangeEvent();
            return true;
        }
        public UInt32 getAuthTimeout() { return localConfig.authTimeout; }
        public Boolean setAuthTimeout(UInt32 value)
        {
            if (!localConfig.authTimeout.Equals(value))
            {
                localConfig.authTimeout = value;
                FireGlobalChangeEvent();
                return true;
            }
            return false;
        }
        public String getCertsPath() { return localConfig.certPath; }
        public Boolean setCertsPath(String value)
        {
            if (!localConfig.certPath.Equals(value))
            {
                localConfig.certPath = value;
                FireGlobalChangeEvent();
                return true;
            }
            return false;
        }
        public UInt32 getAutoProfile() { return localConfig.autoProfile; }
        public Boolean setAutoProfile(UInt32 value)
        {
            if (!localConfig.autoProfile.Equals(value))
            {
                localConfig.autoProfile = value;
                FireGlobalChangeEvent();
                return true;
            }
            return false;
        }

        public String getCurrentRegDomain()
        {
            // SDC_REGDOM_GET_CURRENT shares a case with SDC_REGDOM_WW in the switch below, so this
            // returns the same "WW" string.
            return getRegDomain(SDK.REG_DOMAIN.SDC_REGDOM_GET_CURRENT);
        }

        public SDK.REG_DOMAIN getStoredRegDomain()
        {
            // Returns the raw stored code as the enum, without mapping it to display text.
            return (SDK.REG_DOMAIN)localConfig.regDomain;
        }

        public String getRegDomain()
        {
            return getRegDomain((SDK.REG_DOMAIN)localConfig.regDomain);
        }

        /// <summary>
        /// Known domain codes map to text fetched by key through Program.GetString; any other code
        /// falls to the default branch.
        /// </summary>
        public String getRegDomain(SDK.REG_DOMAIN regdomain)
        {
            String domain;

            switch (regdomain)
            {
                case SDK.REG_DOMAIN.SDC_REGDOM_FCC:
                    domain = Program.GetString("FCC");
                    break;
                case SDK.REG_DOMAIN.SDC_REGDOM_ETSI:
                    domain = Program.GetString("ETSI");
                    break;
                case SDK.REG_DOMAIN.SDC_REGDOM_TELEC:
                    domain = Program.GetString("TELEC");
                    break;
                case SDK.REG_DOMAIN.SDC_REGDOM_GET_CURRENT:
                case SDK.REG_DOMAIN.SDC_REGDOM_WW:
                    domain = Program.GetString("WW");
                    break;
                case SDK.REG_DOMAIN.SDC_REGDOM_KCC:
                    domain = Program.GetString("KCC");
                    break;
                case SDK.REG_DOMAIN.SDC_REGDOM_CA:
                    domain = Program.GetString("CA");
                    break;
                case SDK.REG_DOMAIN.SDC_REGDOM_FR:
                    domain = Program.GetString("FR");
                    break;
                case SDK.REG_DOMAIN.SDC_REGDOM_GB:
                    domain = Program.GetString("GB");
                    break;
                case SDK.REG_DOMAIN.SDC_REGDOM_AU:
                    domain = Program.GetString("AU");
                    break;
                case SDK.REG_DOMAIN.SDC_REGDOM_NZ:
                    domain = Program.GetString("NZ");
                    break;
                case SDK.REG_DOMAIN.SDC_REGDOM_CN:
                    domain = Program.GetString("CN");
                    break;
                default:
                    // An unknown code is written as four lowercase hex digits, then the low byte
                    // and high byte are each shown as a character after "WW". For example, 0x4142
                    // gives "4142", low byte 0x42 is 'B' and high byte 0x41 is 'A', so the result
                    // is the "WW" string followed by "(BA)".
                    string hexval = string.Format("{0:x4}", (int)regdomain);
                    string temp = hexval.Substring(2, 2);
                    int lobyte = Convert.ToInt32(temp, 16);

                    temp = hexval.Substring(0, 2);
                    int hibyte = Convert.ToInt32(temp, 16);

                    domain = Program.GetString("WW") + "(" + (char)lobyte + (char)hibyte + ")";
                    break;
            }

            return domain;
        }

        /// <summary>
        /// True means a caller reported unsaved changes. It is cleared by the constructor, by
        /// RefreshGlobalSettings and by a successful WriteGlobalSettings; only SetGlobalsModified
        /// sets it.
        /// </summary>
        private Boolean globalsChanged = false;

        /// <summary>
        /// The setters above never call this, so code that edits settings must call it to have
        /// IsGlobalsModified report the change.
        /// </summary>
        public void SetGlobalsModified(Boolean modified)
        {
            globalsChanged = modified;
        }

        public Boolean IsGlobalsModified()
        {
	        return globalsChanged;
        }
    }
}

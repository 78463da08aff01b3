/*
 * Exposes a native Wi-Fi radio library to managed code through P/Invoke: constants, enums and
 * sequential structs mirror the native layout, private extern declarations bind each entry point,
 * and public static wrappers are what the rest of the program calls. Most wrappers pass arguments
 * straight through. The others prepare them first: they raise StringBuilder capacity with
 * EnsureCapacity before the native side writes text, clamp counts to array lengths, turn bool
 * flags into 0/1 ints, or reshape GetBSSIDList's flat result into per-entry arrays. Credential
 * calls work only on the SDCConfig value the caller holds. By the comments on CreateConfig and
 * AddConfig, a new profile goes CreateConfig, then field and credential setters, then AddConfig,
 * and only then can ActivateConfig select it by name.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;


namespace Taldavia.WIFI
{
    /// <summary>
    /// Holds no instance or static fields, only constants, nested types and static methods. Every
    /// piece of shared state therefore lives in the native library, and calls from anywhere in the
    /// program see the same profiles and radio.
    /// </summary>
    public class SDK
    {

        /// <summary>
        /// The radio's SDK library is looked up by file name only, like the broker libraries of
        /// TorvoDorClass.
        /// </summary>
        private const string WiFiSDKDll = "LrdWiFiSDK.dll";

        /* Sizes of the fixed buffers, terminator included; the native structures use the same. */
        public const int CONFIG_NAME_SZ = 33;
        /// <summary>
        /// With the terminator counted, an SSID of at most 32 characters fits.
        /// </summary>
        public const int SSID_SZ = 33;
        /// <summary>
        /// Leaves room for client names of up to 16 characters. AP_NAME_SZ below has the same size.
        /// </summary>
        public const int CLIENT_NAME_SZ = 17;
        public const int AP_NAME_SZ = 17;
        /// <summary>
        /// Sizes CRYPT.buffer and also the StringBuilder capacity the credential getters guarantee.
        /// Changing it changes the size of CRYPT and of every struct that embeds one, so it must
        /// stay equal to the native value.
        /// </summary>
        public const int CRYPT_BUFFER_SIZE = 120;
        public const int CERT_PATH_SZ = 128;
        public const int CERT_NAME_SZ = 48;
        /// <summary>
        /// Used only as the capacity forced onto the builder in LRD_WF_GetInterfaceName.
        /// </summary>
        public const int INTERFACE_NAME_SZ = 32;
        public const int MAX_CONFIGS = 20;
        /// <summary>
        /// Equals the WEP128 key length. GetMultipleWEPKeys passes no buffer lengths to native
        /// code, so each key buffer handed to it needs at least this many bytes.
        /// </summary>
        public const int WEP_KEY_SZ = 13;

        /* Enums */
        public enum SDCERR : int
        {
            SDCERR_SUCCESS = 0,
            SUCCESS = 0,
            SDC_SUCCESS = 0,
            SDCERR_FAIL = 1,
            FAIL = 1,
            SDCERR_INVALID_NAME = 2,
            SDCERR_INVALID_CONFIG = 3,
            SDCERR_INVALID_DELETE = 4,
            SDCERR_INVALID_PARAMETER = 5,
            SDCERR_INVALID_FILE = 6,
            SDCERR_INSUFFICIENT_MEMORY = 7
        }

        /// <summary>
        /// CARD_ASSOCIATED and CARDSTATE_ASSOCIATED are the same value 2, so either name can be
        /// used in comparisons with CF10G_STATUS.cardState.
        /// </summary>
        public enum CARDSTATE : int
        {
            CARD_NOT_PRESENT = 0,
            CARD_NOT_ASSOCIATED = 1,
            CARD_ASSOCIATED = 2,
            CARDSTATE_ASSOCIATED = 2,
            CARD_AUTHENTICATED = 3,
            USER_RADIO_OFF = 4,
            ASLEEP = 5,
            ADAPTER_NOT_FOUND = 6,
            HARDWARE_FAILURE = 7
        }

        /// <summary>
        /// Used both for a profile's security setting (SDCConfig.wepType) and for what a scanned
        /// access point advertises (SDC_802_11_BSSID.wepType). WEPTYPE_OPEN and WEP_OPEN are the
        /// same value 0.
        /// </summary>
        public enum WEPTYPE : int
        {
            WEPTYPE_OPEN = 0,
            WEP_OPEN = 0,
            WEPTYPE_OPEN_KEY = 1,      /* static WEP key */
            WEPTYPE_WEP = 2,           /* WEP keys from 802.1X */
            WEPTYPE_WPAPSK_TKIP = 3,
            WEPTYPE_WPA_TKIP_8021X = 4,
            WEPTYPE_WPA2PSK_AES = 5,
            WEPTYPE_WPA2_AES_8021X = 6,
            WEPTYPE_CCKM_TKIP = 7,
            WEPTYPE_CCKM_AES = 8,
            WEPTYPE_WPAPSK_AES = 9,
            WEPTYPE_WPA_AES_8021X = 10,
            WEPTYPE_WPA2PSK_TKIP = 11,
            WEPTYPE_WPA2_TKIP_8021X = 12
        }

        /// <summary>
        /// Appears in SDCConfig.eapType and in CF10G_STATUS.eapType. Each non-zero member has its
        /// own credential getter and setter pair below.
        /// </summary>
        public enum EAPTYPE : int
        {
            EAPTYPE_NONE = 0,
            EAPTYPE_LEAP = 1,
            EAPTYPE_EAPFAST = 2,
            EAPTYPE_PEAPMSCHAPV2 = 3,
            EAPTYPE_PEAPGTC = 4,
            EAPTYPE_EAPTLS = 5,
            EAPTYPE_EAPTTLS = 6,
            EAPTYPE_PEAPTLS = 7
        }

        /// <summary>
        /// Marshalled as a 4-byte int inside SDCConfig, like every enum here declared with the int
        /// base type.
        /// </summary>
        public enum AUTH : int
        {
            AUTH_OPEN = 0,
            AUTH_SHARED = 1,
            AUTH_NETWORK_EAP = 2
        }

        public enum POWERSAVE : int
        {
            POWERSAVE_OFF = 0,
            POWERSAVE_MAX = 1,
            POWERSAVE_FAST = 2
        }

        public enum RADIOMODE : int
        {
            RADIOMODE_B_ONLY = 0,
            RADIOMODE_BG = 1,
            RADIOMODE_G_ONLY = 2,
            RADIOMODE_BG_LRS = 3,
            RADIOMODE_A_ONLY = 4,
            RADIOMODE_ABG = 5,
            RADIOMODE_BGA = 6,
            RADIOMODE_ADHOC = 7,
            RADIOMODE_GN = 8,
            RADIOMODE_AN = 9,
            RADIOMODE_ABGN = 10,
            RADIOMODE_BGAN = 11,
            RADIOMODE_BGN = 12
        }

        /// <summary>
        /// Rates in units of 500 kbit/s (the value halved is the rate in Mbit/s); 0 lets the
        /// radio choose.
        /// </summary>
        public enum BITRATE : int
        {
            BITRATE_AUTO = 0,
            BITRATE_1 = 2,
            BITRATE_2 = 4,
            /// <summary>
            /// 11 halved is 5.5 Mbit/s; this is the only member whose rate is not a whole number.
            /// </summary>
            BITRATE_5_5 = 11,
            BITRATE_6 = 12,
            BITRATE_9 = 18,
            BITRATE_11 = 22,
            BITRATE_12 = 24,
            BITRATE_18 = 36,
            BITRATE_24 = 48,
            BITRATE_36 = 72,
            BITRATE_48 = 96,
            BITRATE_54 = 108
        }

        /// <summary>
        /// Transmit power in mW; 0 is the most the radio allows.
        /// </summary>
        public enum TXPOWER : int
        {
            /// <summary>
            /// Zero does not mean no power: it selects the radio's maximum, so a zero-initialized
            /// config transmits at full power.
            /// </summary>
            TXPOWER_MAX = 0,
            TXPOWER_1 = 1,
            TXPOWER_5 = 5,
            TXPOWER_10 = 10,
            TXPOWER_20 = 20,
            TXPOWER_30 = 30,
            TXPOWER_50 = 50
        }

        /// <summary>
        /// Where a certificate comes from. CL_* are the choices of the certificate picker; NONE is
        /// CL_NONE, NVRAM a certificate kept on the device.
        /// </summary>
        public enum CERTLOCATION : int
        {
            /// <summary>
            /// CL_NONE and NONE share the value 0, so a default-initialized
            /// SDCConfig.caCertLocation means no CA certificate.
            /// </summary>
            CL_NONE = 0,
            NONE = 0,
            CL_FILE = 1,
            CL_FULLSTORE = 2,
            CL_SELECTCERT = 3,
            NVRAM = 4
        }

        /// <summary>
        /// Describes key length rather than key bytes. The byte count goes separately as keyBytes
        /// in SetWEPKey.
        /// </summary>
        public enum WEPLEN : int
        {
            WEPLEN_NOT_SET = 0,
            WEPLEN_WEP64 = 1,   /* 5 bytes */
            WEPLEN_WEP128 = 2   /* 13 bytes */
        }

        /// <summary>
        /// Signal level (-dBm) below which the radio looks for a better access point.
        /// </summary>
        public enum ROAM_TRIG : int
        {
            RTRIG_50 = 50,
            RTRIG_55 = 55,
            RTRIG_60 = 60,
            RTRIG_65 = 65,
            RTRIG_70 = 70,
            RTRIG_75 = 75,
            RTRIG_80 = 80,
            RTRIG_85 = 85,
            RTRIG_90 = 90
        }

        /// <summary>
        /// How much stronger (dB) a new access point must be.
        /// </summary>
        public enum ROAM_DELTA : int
        {
            RDELTA_5 = 5,
            RDELTA_10 = 10,
            RDELTA_15 = 15,
            RDELTA_20 = 20,
            RDELTA_25 = 25,
            RDELTA_30 = 30,
            RDELTA_35 = 35
        }

        /// <summary>
        /// Seconds after a roam before the next may start.
        /// </summary>
        public enum ROAM_PERIOD : int
        {
            RPERIOD_5 = 5,
            RPERIOD_10 = 10,
            RPERIOD_15 = 15,
            RPERIOD_20 = 20,
            RPERIOD_25 = 25,
            RPERIOD_30 = 30,
            RPERIOD_35 = 35,
            RPERIOD_40 = 40,
            RPERIOD_45 = 45,
            RPERIOD_50 = 50,
            RPERIOD_55 = 55,
            RPERIOD_60 = 60
        }

        /// <summary>
        /// Listed for reference only; SDCGlobalConfig.DFSchannels is a UInt32, so values are cast
        /// when stored there.
        /// </summary>
        public enum DFS_CHANNELS : int
        {
            DFS_OFF = 0,
            DFS_FULL = 1,
            DFS_OPTIMIZED = 2
        }

        public enum CCX_FEATURES : int
        {
            CCX_OFF = 0,
            CCX_OPTIMIZED = 1,
            CCX_FULL = 2
        }

        /// <summary>
        /// SDCGlobalConfig.TTLSInnerMethod is a plain UInt32, so a member of this enum has to be
        /// cast when written there.
        /// </summary>
        public enum TTLS_INNER_METHOD : int
        {
            TTLS_INNER_METHOD_AUTO = 0,
            TTLS_INNER_METHOD_MSCHAPV2 = 1,
            TTLS_INNER_METHOD_MSCHAP = 2,
            TTLS_INNER_METHOD_PAP = 3,
            TTLS_INNER_METHOD_CHAP = 4,
            TTLS_INNER_METHOD_EAP_MSCHAPV2 = 5
        }

        /// <summary>
        /// No member has the value 2, unlike RX_DIV where 2 is RXDIV_START_AUX.
        /// </summary>
        public enum TX_DIV : int
        {
            TXDIV_MAIN = 0,
            TXDIV_AUX = 1,
            TXDIV_ON = 3
        }

        public enum RX_DIV : int
        {
            RXDIV_MAIN = 0,
            RXDIV_AUX = 1,
            RXDIV_START_AUX = 2,
            RXDIV_START_MAIN = 3
        }

        /// <summary>
        /// GET_CURRENT asks for the domain in use; other values not listed are two ASCII
        /// characters, low byte first.
        /// </summary>
        public enum REG_DOMAIN : int
        {
            SDC_REGDOM_FCC = 1,
            SDC_REGDOM_ETSI = 2,
            SDC_REGDOM_TELEC = 3,
            SDC_REGDOM_WW = 4,
            SDC_REGDOM_KCC = 5,
            SDC_REGDOM_CA = 6,
            SDC_REGDOM_FR = 7,
            SDC_REGDOM_GB = 8,
            SDC_REGDOM_AU = 9,
            SDC_REGDOM_NZ = 10,
            SDC_REGDOM_CN = 11,
            /// <summary>
            /// This value is a request, not a domain. A value read back from the radio may be one
            /// of the two-character codes, which still casts to this enum without being any named
            /// member.
            /// </summary>
            SDC_REGDOM_GET_CURRENT = 0xFF
        }

        /* Structures (same layout in the native library) */

        /// <summary>
        /// A secret or other credential: the bytes and how many of them are used.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct CRYPT
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = CRYPT_BUFFER_SIZE)]
            public byte[] buffer;
            /// <summary>
            /// Comes after 120 bytes, which is already 4-byte aligned, so a CRYPT is 124 bytes with
            /// no padding.
            /// </summary>
            public UInt32 size;
        }

        /// <summary>
        /// One profile. The credentials the Get/Set...Cred calls read and write travel inside it,
        /// so they are stored with the profile by AddConfig, ModifyConfig and SetAllConfigs.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct SDCConfig
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CONFIG_NAME_SZ)]
            public string configName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = SSID_SZ)]
            public string SSID;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CLIENT_NAME_SZ)]
            public string clientName;
            /// <summary>
            /// Declared as int rather than TXPOWER, unlike SDC3rdPartyConfig.txPower. Both are 4
            /// bytes, so the layout is the same, but TXPOWER values need a cast here.
            /// </summary>
            public int txPower;
            public AUTH authType;
            public EAPTYPE eapType;
            public POWERSAVE powerSave;
            public WEPTYPE wepType;
            public BITRATE bitRate;
            public RADIOMODE radioMode;
            public CERTLOCATION caCertLocation;
            /// <summary>
            /// Each of these eight CRYPT fields is 124 bytes. They are filled and read by the
            /// credential methods below, not normally set by hand.
            /// </summary>
            public CRYPT userName;
            public CRYPT userPwd;
            public CRYPT PSK;
            public CRYPT pacFile;
            public CRYPT pacPwd;
            public CRYPT userCert;
            public CRYPT caCert;
            public CRYPT WEPKeys;
        }

        /// <summary>
        /// Radio settings used while a third-party supplicant manages the connection.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct SDC3rdPartyConfig
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CLIENT_NAME_SZ)]
            public string clientName;
            public TXPOWER txPower;
            public POWERSAVE powerSave;
            public BITRATE bitRate;
            public RADIOMODE radioMode;
        }

        /// <summary>
        /// Covers radio-wide settings that apply whatever profile is active. It is read with
        /// GetGlobalSettings and written back whole with SetGlobalSettings, so read it first and
        /// change only the fields you need.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct SDCGlobalConfig
        {
            public UInt32 fragThreshold;
            public UInt32 RTSThreshold;
            public RX_DIV RxDiversity;
            public TX_DIV TxDiversity;
            public UInt32 authTimeout;
            public ROAM_TRIG roamTrigger;
            public ROAM_DELTA roamDelta;
            public ROAM_PERIOD roamPeriod;
            public UInt32 BTcoexist;
            public UInt32 ledUsed;
            /// <summary>
            /// Holds a REG_DOMAIN value as an unsigned integer.
            /// </summary>
            public UInt32 regDomain;
            public UInt32 txMax;
            public UInt32 txMaxA;
            public UInt32 pingPayload;
            public UInt32 pingTimeout;
            public UInt32 pingDelay;
            public UInt32 radioState;
            public UInt32 FCCtest;
            public UInt32 adminOverride;
            public UInt32 adminFiles;
            /// <summary>
            /// Up to 127 characters plus the terminator.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CERT_PATH_SZ)]
            public string certPath;
            public UInt32 bLRS;
            public UInt32 aLRS;
            public UInt32 avgWindow;
            public UInt32 probeDelay;
            public UInt32 suppInfo;
            public UInt32 autoProfile;
            public UInt32 DFSchannels;
            public UInt32 scanDFSTime;
            public UInt32 defAdhocChannel;
            public UInt32 aggScanTimer;
            public UInt32 WMEenabled;
            public CCX_FEATURES CCXFeatures;
            public UInt32 authServerType;
            public UInt32 TTLSInnerMethod;
            public UInt32 PMKcaching;
            public UInt32 trayIcon;
            /// <summary>
            /// Another 124-byte CRYPT, embedded the same way as the credentials in SDCConfig.
            /// </summary>
            public CRYPT adminPassword;
        }

        /// <summary>
        /// Link status. bitRate is in units of 500 kbit/s, txPower in mW, rssi in dBm;
        /// driverVersion packs four bytes, highest first.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct CF10G_STATUS
        {
            /// <summary>
            /// Filled by GetCurrentStatus. The text fields and byte arrays are created by the
            /// marshaller on return.
            /// </summary>
            public CARDSTATE cardState;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CONFIG_NAME_SZ)]
            public string configName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = SSID_SZ)]
            public string SSID;
            /// <summary>
            /// Six bytes each, in the order they are written in a MAC address.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] client_MAC;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] AP_MAC;
            /// <summary>
            /// IPv4 addresses as four bytes each.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] client_IP;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
            public byte[] AP_IP;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = AP_NAME_SZ)]
            public string APName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = CLIENT_NAME_SZ)]
            public string clientName;
            public EAPTYPE eapType;
            public UInt32 channel;
            /// <summary>
            /// A negative dBm value, for example -60. That differs from the ROAM_TRIG members,
            /// which store the level without its sign.
            /// </summary>
            public int rssi;
            public BITRATE bitRate;
            public int txPower;
            public UInt32 beaconPeriod;
            public UInt32 DTIM;
            public int driverVersion;
        }

        /// <summary>
        /// One access point seen by a scan.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct SDC_802_11_BSSID
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
            public byte[] MacAddress;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = SSID_SZ)]
            public string ssid;
            public UInt32 channel;
            public int rssi;
            public WEPTYPE wepType;
        }

        /// <summary>
        /// Scan result entry: GetBSSIDList puts access point k into list[k].Bssid[0] and the
        /// number of access points into NumberOfItems of every filled entry.
        /// </summary>
        public struct SDC_802_11_BSSID_LIST_EX
        {
            public UInt32 NumberOfItems;
            public SDC_802_11_BSSID[] Bssid;
        }

        /// <summary>
        /// What a settings file holds; the present flags are 0 or 1.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct CONFIG_FILE_INFO
        {
            /// <summary>
            /// Filled by GetConfigFileInfo. It lets a caller size the profile array before
            /// ImportSettings and decide which import flags to set.
            /// </summary>
            public UInt32 numConfigs;
            public UInt32 globalConfigPresent;
            public UInt32 thirdPartyConfigPresent;
        }

        /*  FUNCTIONS */
        [DllImport(WiFiSDKDll, EntryPoint = "GetOSVersion")]
        private static extern SDCERR GetOSVersionNative(ref UInt32 major, ref UInt32 minor);

        /// <summary>
        /// Wrapped by sanitizeProfiles. The string parameters of the declarations below use the
        /// default DllImport character set, which is ANSI.
        /// </summary>
        [DllImport(WiFiSDKDll, EntryPoint = "sanitizeProfiles")]
        private static extern SDCERR sanitizeProfilesNative();

        [DllImport(WiFiSDKDll, EntryPoint = "GetGlobalSettings")]
        private static extern SDCERR GetGlobalSettingsNative(ref SDCGlobalConfig config);

        [DllImport(WiFiSDKDll, EntryPoint = "SetGlobalSettings")]
        private static extern SDCERR SetGlobalSettingsNative(ref SDCGlobalConfig config);

        [DllImport(WiFiSDKDll, EntryPoint = "Get3rdPartyConfig")]
        private static extern SDCERR Get3rdPartyConfigNative(ref SDC3rdPartyConfig config);

        [DllImport(WiFiSDKDll, EntryPoint = "Set3rdPartyConfig")]
        private static extern SDCERR Set3rdPartyConfigNative(ref SDC3rdPartyConfig config);

        /// <summary>
        /// The ref struct is marshalled in and back out, so fields the native side writes reach the
        /// caller's copy.
        /// </summary>
        [DllImport(WiFiSDKDll, EntryPoint = "CreateConfig")]
        private static extern SDCERR CreateConfigNative(ref SDCConfig config);

        [DllImport(WiFiSDKDll, EntryPoint = "AddConfig")]
        private static extern SDCERR AddConfigNative(ref SDCConfig config);

        [DllImport(WiFiSDKDll, EntryPoint = "ModifyConfig")]
        private static extern SDCERR ModifyConfigNative(string name, ref SDCConfig config);

        [DllImport(WiFiSDKDll, EntryPoint = "DeleteConfig")]
        private static extern SDCERR DeleteConfigNative(string name);

        [DllImport(WiFiSDKDll, EntryPoint = "GetConfig")]
        private static extern SDCERR GetConfigNative(string name, ref SDCConfig config);

        /// <summary>
        /// [In, Out] is needed so that what the native side writes into the array elements is
        /// copied back to the managed array. Without Out the caller would see its original
        /// contents.
        /// </summary>
        [DllImport(WiFiSDKDll, EntryPoint = "GetAllConfigs")]
        private static extern SDCERR GetAllConfigsNative([In, Out] SDCConfig[] configs, ref UInt32 num);

        /// <summary>
        /// [In] only: the array is read by native code and nothing is copied back.
        /// </summary>
        [DllImport(WiFiSDKDll, EntryPoint = "SetAllConfigs")]
        private static extern SDCERR SetAllConfigsNative(UInt32 num, [In] SDCConfig[] configs);

        [DllImport(WiFiSDKDll, EntryPoint = "GetNumConfigs")]
        private static extern SDCERR GetNumConfigsNative(ref UInt32 num);

        /// <summary>
        /// The native side writes the config name into the builder, so its capacity must be set
        /// beforehand, which GetCurrentConfig does.
        /// </summary>
        [DllImport(WiFiSDKDll, EntryPoint = "GetCurrentConfig")]
        private static extern SDCERR GetCurrentConfigNative(ref UInt32 index, StringBuilder name);

        [DllImport(WiFiSDKDll, EntryPoint = "ActivateConfig")]
        private static extern SDCERR ActivateConfigNative(string name);

        [DllImport(WiFiSDKDll, EntryPoint = "RadioEnable")]
        private static extern SDCERR RadioEnableNative();

        [DllImport(WiFiSDKDll, EntryPoint = "RadioDisable")]
        private static extern SDCERR RadioDisableNative();

        [DllImport(WiFiSDKDll, EntryPoint = "GetCurrentStatus")]
        private static extern SDCERR GetCurrentStatusNative(ref CF10G_STATUS status);

        /// <summary>
        /// The array length gives the room available; count carries that room in and the number of
        /// access points back.
        /// </summary>
        [DllImport(WiFiSDKDll, EntryPoint = "GetBSSIDList")]
        private static extern SDCERR GetBSSIDListNative([In, Out] SDC_802_11_BSSID[] list, ref UInt32 count);

        /// <summary>
        /// Returns the domain value itself instead of an SDCERR.
        /// </summary>
        [DllImport(WiFiSDKDll, EntryPoint = "GetCurrentDomainEx")]
        private static extern REG_DOMAIN GetCurrentDomainExNative();

        [DllImport(WiFiSDKDll, EntryPoint = "LRD_WF_GetInterfaceName")]
        private static extern SDCERR LRD_WF_GetInterfaceNameNative(StringBuilder ifname);

        [DllImport(WiFiSDKDll, EntryPoint = "GetConfigFileInfo")]
        private static extern SDCERR GetConfigFileInfoNative(string filename, ref CONFIG_FILE_INFO info);

        /// <summary>
        /// Flags are passed as ints (0 or 1) rather than bool. maxConfigs states how many entries
        /// the array can take, and numConfigs returns how many were filled.
        /// </summary>
        [DllImport(WiFiSDKDll, EntryPoint = "ImportSettings")]
        private static extern SDCERR ImportSettingsNative(string filename, ref SDC3rdPartyConfig thirdParty, ref SDCGlobalConfig globals,
            [In, Out] SDCConfig[] configs, UInt32 maxConfigs, int import3rdParty, int importGlobals, int importProfiles, ref UInt32 numConfigs);

        /// <summary>
        /// Takes only the first numConfigs entries of configs.
        /// </summary>
        [DllImport(WiFiSDKDll, EntryPoint = "ExportSettings")]
        private static extern SDCERR ExportSettingsNative(string filename, ref SDC3rdPartyConfig thirdParty, ref SDCGlobalConfig globals,
            [In] SDCConfig[] configs, UInt32 numConfigs, int export3rdParty, int exportGlobals, int exportProfiles);

        /// <summary>
        /// Getters take StringBuilders that the native side writes into; setters take plain strings
        /// that the native side only reads.
        /// </summary>
        [DllImport(WiFiSDKDll, EntryPoint = "GetPSK")]
        private static extern SDCERR GetPSKNative(ref SDCConfig config, StringBuilder psk);

        [DllImport(WiFiSDKDll, EntryPoint = "SetPSK")]
        private static extern SDCERR SetPSKNative(ref SDCConfig config, string psk);

        [DllImport(WiFiSDKDll, EntryPoint = "GetLEAPCred")]
        private static extern SDCERR GetLEAPCredNative(ref SDCConfig config, StringBuilder user, StringBuilder pwd);

        [DllImport(WiFiSDKDll, EntryPoint = "SetLEAPCred")]
        private static extern SDCERR SetLEAPCredNative(ref SDCConfig config, string user, string pwd);

        [DllImport(WiFiSDKDll, EntryPoint = "GetEAPFASTCred")]
        private static extern SDCERR GetEAPFASTCredNative(ref SDCConfig config, StringBuilder user, StringBuilder pwd, StringBuilder pacFile, StringBuilder pacPwd);

        [DllImport(WiFiSDKDll, EntryPoint = "SetEAPFASTCred")]
        private static extern SDCERR SetEAPFASTCredNative(ref SDCConfig config, string user, string pwd, string pacFile, string pacPwd);

        /// <summary>
        /// PEAP-MSCHAP, PEAP-GTC and EAP-TTLS keep the same credentials: user, password and CA
        /// certificate.
        /// </summary>
        [DllImport(WiFiSDKDll, EntryPoint = "GetPasswordCACred")]
        private static extern SDCERR GetPasswordCACredNative(ref SDCConfig config, StringBuilder user, StringBuilder pwd,
            ref CERTLOCATION caCertLocation, [Out] byte[] caCert, int caCertLength);

        /// <summary>
        /// caCertLength tells the native side how many bytes of caCert to read.
        /// </summary>
        [DllImport(WiFiSDKDll, EntryPoint = "SetPasswordCACred")]
        private static extern SDCERR SetPasswordCACredNative(ref SDCConfig config, string user, string pwd,
            CERTLOCATION caCertLocation, [In] byte[] caCert, int caCertLength);

        /// <summary>
        /// EAP-TLS and PEAP-TLS: user name, user certificate and CA certificate.
        /// </summary>
        [DllImport(WiFiSDKDll, EntryPoint = "GetCertCACred")]
        private static extern SDCERR GetCertCACredNative(ref SDCConfig config, StringBuilder user, [Out] byte[] userCert, int userCertLength,
            ref CERTLOCATION caCertLocation, [Out] byte[] caCert, int caCertLength);

        /// <summary>
        /// Both certificates are passed as byte arrays with explicit lengths, because the native
        /// side cannot know their sizes otherwise.
        /// </summary>
        [DllImport(WiFiSDKDll, EntryPoint = "SetCertCACred")]
        private static extern SDCERR SetCertCACredNative(ref SDCConfig config, string user, [In] byte[] userCert, int userCertLength,
            CERTLOCATION caCertLocation, [In] byte[] caCert, int caCertLength);

        /// <summary>
        /// txKey is a single byte, in line with the non-zero flag described at SetWEPKey.
        /// </summary>
        [DllImport(WiFiSDKDll, EntryPoint = "SetWEPKey")]
        private static extern SDCERR SetWEPKeyNative(ref SDCConfig config, int keyIndex, WEPLEN length, [In] byte[] key, int keyBytes, byte txKey);

        /// <summary>
        /// The four key buffers are [Out] and carry no length parameters. The native side writes
        /// into them assuming each has room for WEP_KEY_SZ bytes.
        /// </summary>
        [DllImport(WiFiSDKDll, EntryPoint = "GetMultipleWEPKeys")]
        private static extern SDCERR GetMultipleWEPKeysNative(ref SDCConfig config, ref int txKey,
            ref WEPLEN length1, [Out] byte[] key1, ref WEPLEN length2, [Out] byte[] key2,
            ref WEPLEN length3, [Out] byte[] key3, ref WEPLEN length4, [Out] byte[] key4);


        /*****************************************************************
        * Radio and driver
        ******************************************************************/
        public static SDCERR GetOSVersion(ref UInt32 major, ref UInt32 minor)
        {
            // major and minor are written by the native side. Their input values are not needed.
            return GetOSVersionNative(ref major, ref minor);
        }

        public static SDCERR RadioEnable()
        {
            return RadioEnableNative();
        }

        public static SDCERR RadioDisable()
        {
            return RadioDisableNative();
        }

        /// <summary>
        /// Takes the struct by ref so that the native side can fill every field of the caller's
        /// value.
        /// </summary>
        public static SDCERR GetCurrentStatus(ref CF10G_STATUS status)
        {
            return GetCurrentStatusNative(ref status);
        }

        /// <summary>
        /// Returns the domain value directly, so the caller has no SDCERR to check here.
        /// </summary>
        public static REG_DOMAIN GetCurrentDomainEx()
        {
            return GetCurrentDomainExNative();
        }

        public static SDCERR LRD_WF_GetInterfaceName(StringBuilder ifname)
        {
            // Raises the builder to 32 characters so that the native write fits. A builder that is
            // already larger is left unchanged.
            EnsureCapacity(ifname, INTERFACE_NAME_SZ);
            return LRD_WF_GetInterfaceNameNative(ifname);
        }

        /*
         * Fills list[k].Bssid[0] for each access point in range. count is the number of entries
         * the caller offers; it comes back as the number of access points, which is more than
         * offered when the list was too small (then only the first list.Length are filled).
         */
        public static SDCERR GetBSSIDList(SDC_802_11_BSSID_LIST_EX[] list, ref uint count)
        {
            // The room offered to native code is list.Length, and items is allocated at that size
            // for the native side to fill.
            UInt32 apCount = (UInt32)list.Length;
            SDC_802_11_BSSID[] items = new SDC_802_11_BSSID[apCount];
            // On return apCount is the number of access points found, which can exceed the room
            // offered.
            SDCERR err = GetBSSIDListNative(items, ref apCount);
            // Example: list of 3 and 5 access points found gives filled = 3. List of 3 and 2 found
            // gives filled = 2, and list[2] is not touched.
            UInt32 filled = Math.Min(apCount, (UInt32)list.Length);
            for (int k = 0; k < filled; k++)
            {
                // Every filled entry repeats the same total. The value is the number actually
                // copied, not the number found.
                list[k].NumberOfItems = filled;
                // Each entry gets a fresh one-element array, so earlier Bssid arrays in the
                // caller's list are replaced rather than overwritten.
                list[k].Bssid = new SDC_802_11_BSSID[] { items[k] };
            }
            // Covers the case of zero access points: the loop sets nothing, so this still writes 0
            // into list[0].NumberOfItems. list[0].Bssid keeps whatever it held. An empty list
            // skips it to avoid an index error.
            if (list.Length > 0)
            {
                list[0].NumberOfItems = filled;
            }
            // Reports the number found rather than the number filled, so count > list.Length tells
            // the caller to retry with a larger list.
            count = apCount;
            return err;
        }

        /*****************************************************************
        * Profiles (configs), global and third-party settings
        ******************************************************************/
        /*
         * Repairs the stored profiles and creates a default one when there is none.
         */
        public static SDCERR sanitizeProfiles()
        {
            return sanitizeProfilesNative();
        }

        public static SDCERR GetGlobalSettings(ref SDCGlobalConfig config)
        {
            // Overwrites every field of the caller's struct with the stored settings.
            return GetGlobalSettingsNative(ref config);
        }

        public static SDCERR SetGlobalSettings(ref SDCGlobalConfig config)
        {
            // Stores the whole struct, so fields never read first go out as whatever the caller's
            // value holds.
            return SetGlobalSettingsNative(ref config);
        }

        public static SDCERR Get3rdPartyConfig(ref SDC3rdPartyConfig config)
        {
            // Reads the radio settings used while a third-party supplicant manages the connection.
            return Get3rdPartyConfigNative(ref config);
        }

        public static SDCERR Set3rdPartyConfig(ref SDC3rdPartyConfig config)
        {
            return Set3rdPartyConfigNative(ref config);
        }

        /*
         * Fills config with the defaults of a new profile (name and SSID empty); stores nothing.
         */
        public static SDCERR CreateConfig(ref SDCConfig config)
        {
            return CreateConfigNative(ref config);
        }

        /*
         * Stores a new profile; SDCERR_INVALID_NAME when its name is empty or already used.
         */
        public static SDCERR AddConfig(ref SDCConfig config)
        {
            return AddConfigNative(ref config);
        }

        /*
         * Replaces the profile called name (config may carry a new name).
         */
        public static SDCERR ModifyConfig(string name, ref SDCConfig config)
        {
            return ModifyConfigNative(name, ref config);
        }

        /// <summary>
        /// Takes only the profile name. There is no index-based delete here.
        /// </summary>
        public static SDCERR DeleteConfig(string name)
        {
            return DeleteConfigNative(name);
        }

        public static SDCERR GetConfig(string name, ref SDCConfig config)
        {
            // Reads the stored profile called name into config, including its embedded
            // credentials, which the credential getters can then unpack.
            return GetConfigNative(name, ref config);
        }

        /*
         * num: in, the entries offered (at most configs.Length); out, the number of profiles.
         */
        public static SDCERR GetAllConfigs(SDCConfig[] configs, ref UInt32 num)
        {
            // Keeps native code from writing beyond the array. Example: num = 30 with a 20-element
            // array sends 20.
            num = Math.Min(num, (UInt32)configs.Length);
            return GetAllConfigsNative(configs, ref num);
        }

        public static SDCERR SetAllConfigs(UInt32 num, SDCConfig[] configs)
        {
            // Clamped the same way: num 5 with a 3-element array stores 3 profiles.
            return SetAllConfigsNative(Math.Min(num, (UInt32)configs.Length), configs);
        }

        public static SDCERR GetNumConfigs(ref UInt32 num)
        {
            // Gives the number of stored profiles, which a caller can use to size the array for
            // GetAllConfigs.
            return GetNumConfigsNative(ref num);
        }

        /*
         * index: 0 while the third-party config is active, else the active profile's position
         * counted from 1; name: the active config's name.
         */
        public static SDCERR GetCurrentConfig(ref UInt32 index, StringBuilder name)
        {
            // Guarantees room for a 32-character name plus terminator.
            EnsureCapacity(name, CONFIG_NAME_SZ);
            return GetCurrentConfigNative(ref index, name);
        }

        public static SDCERR ActivateConfig(string name)
        {
            // Selects the stored profile called name. Use a name that AddConfig has stored.
            return ActivateConfigNative(name);
        }

        /*****************************************************************
        * Settings files
        ******************************************************************/
        public static SDCERR GetConfigFileInfo(string filename, ref CONFIG_FILE_INFO info)
        {
            // Fills info from the file without changing any stored settings.
            return GetConfigFileInfoNative(filename, ref info);
        }

        /*
         * Fills only the requested sections; configs[0..numConfigs-1] get the file's profiles.
         */
        public static SDCERR ImportSettings(string filename, ref SDC3rdPartyConfig thirdParty, ref SDCGlobalConfig globals, ref SDCConfig[] configs,
            bool import3rdParty, bool importGlobals, bool importProfiles, ref uint numConfigs)
        {
            // The room sent is configs.Length, while numConfigs only carries the result out. The
            // array reference itself is passed, so entries are filled in place.
            return ImportSettingsNative(filename, ref thirdParty, ref globals, configs, (UInt32)configs.Length,
                import3rdParty ? 1 : 0, importGlobals ? 1 : 0, importProfiles ? 1 : 0, ref numConfigs);
        }

        /*
         * Writes only the sections whose flag is set.
         */
        public static SDCERR ExportSettings(string filename, ref SDC3rdPartyConfig thirdParty, ref SDCGlobalConfig globals, ref SDCConfig[] configs,
            uint numConfigs, bool export3rdParty, bool exportGlobals, bool exportProfiles)
        {
            // numConfigs is clamped to the array length, so at most configs.Length profiles are
            // written.
            return ExportSettingsNative(filename, ref thirdParty, ref globals, configs, Math.Min(numConfigs, (UInt32)configs.Length),
                export3rdParty ? 1 : 0, exportGlobals ? 1 : 0, exportProfiles ? 1 : 0);
        }

        /*****************************************************************
        * Credentials, kept in the config passed by ref: getters write into the caller's
        * StringBuilder / byte[], setters store what they are given.
        ******************************************************************/
        public static SDCERR GetPSK(ref SDCConfig config, StringBuilder psk)
        {
            // 120 characters covers the whole CRYPT buffer a PSK can occupy.
            EnsureCapacity(psk, CRYPT_BUFFER_SIZE);
            return GetPSKNative(ref config, psk);
        }

        public static SDCERR SetPSK(ref SDCConfig config, string psk)
        {
            // Stores the PSK into config only. AddConfig, ModifyConfig or SetAllConfigs must
            // follow for the change to be kept.
            return SetPSKNative(ref config, psk);
        }

        public static SDCERR GetLEAPCred(ref SDCConfig config, StringBuilder user, StringBuilder pwd)
        {
            // Each output builder is raised independently to 120, so both native writes fit.
            EnsureCapacity(user, CRYPT_BUFFER_SIZE);
            EnsureCapacity(pwd, CRYPT_BUFFER_SIZE);
            return GetLEAPCredNative(ref config, user, pwd);
        }

        public static SDCERR SetLEAPCred(ref SDCConfig config, string user, string pwd)
        {
            return SetLEAPCredNative(ref config, user, pwd);
        }

        public static SDCERR GetEAPFASTCred(ref SDCConfig config, StringBuilder user, StringBuilder pwd, StringBuilder pacFile, StringBuilder pacPwd)
        {
            // All four outputs are sized to a full CRYPT buffer, matching the userName, userPwd,
            // pacFile and pacPwd fields.
            EnsureCapacity(user, CRYPT_BUFFER_SIZE);
            EnsureCapacity(pwd, CRYPT_BUFFER_SIZE);
            EnsureCapacity(pacFile, CRYPT_BUFFER_SIZE);
            EnsureCapacity(pacPwd, CRYPT_BUFFER_SIZE);
            return GetEAPFASTCredNative(ref config, user, pwd, pacFile, pacPwd);
        }

        public static SDCERR SetEAPFASTCred(ref SDCConfig config, string user, string pwd, string pacFile, string pacPwd)
        {
            // The four strings end up in config's userName, userPwd, pacFile and pacPwd buffers.
            // They reach storage only when config is stored again.
            return SetEAPFASTCredNative(ref config, user, pwd, pacFile, pacPwd);
        }

        public static SDCERR GetPEAPMSCHAPCred(ref SDCConfig config, StringBuilder user, StringBuilder pwd, ref CERTLOCATION caCertLocation, byte[] caCert)
        {
            // PEAP-MSCHAP, PEAP-GTC and EAP-TTLS getters all route through GetPasswordCACred, so a
            // change there affects all three.
            return GetPasswordCACred(ref config, user, pwd, ref caCertLocation, caCert);
        }

        public static SDCERR SetPEAPMSCHAPCred(ref SDCConfig config, string user, string pwd, CERTLOCATION caCertLocation, byte[] caCert)
        {
            // caCert must not be null, because its Length is read here. An empty array sends
            // length 0.
            return SetPasswordCACredNative(ref config, user, pwd, caCertLocation, caCert, caCert.Length);
        }

        public static SDCERR GetPEAPGTCCred(ref SDCConfig config, StringBuilder user, StringBuilder pwd, ref CERTLOCATION caCertLocation, byte[] caCert)
        {
            return GetPasswordCACred(ref config, user, pwd, ref caCertLocation, caCert);
        }

        public static SDCERR SetPEAPGTCCred(ref SDCConfig config, string user, string pwd, CERTLOCATION caCertLocation, byte[] caCert)
        {
            return SetPasswordCACredNative(ref config, user, pwd, caCertLocation, caCert, caCert.Length);
        }

        public static SDCERR GetEAPTTLSCred(ref SDCConfig config, StringBuilder user, StringBuilder pwd, ref CERTLOCATION caCertLocation, byte[] caCert)
        {
            return GetPasswordCACred(ref config, user, pwd, ref caCertLocation, caCert);
        }

        public static SDCERR SetEAPTTLSCred(ref SDCConfig config, string user, string pwd, CERTLOCATION caCertLocation, byte[] caCert)
        {
            return SetPasswordCACredNative(ref config, user, pwd, caCertLocation, caCert, caCert.Length);
        }

        public static SDCERR GetEAPTLSCred(ref SDCConfig config, StringBuilder user, byte[] userCert, ref CERTLOCATION caCertLocation, byte[] caCert)
        {
            return GetCertCACred(ref config, user, userCert, ref caCertLocation, caCert);
        }

        public static SDCERR SetEAPTLSCred(ref SDCConfig config, string user, byte[] userCert, CERTLOCATION caCertLocation, byte[] caCert)
        {
            // Sends the full length of each array, so both must be non-null and hold exactly the
            // bytes to store.
            return SetCertCACredNative(ref config, user, userCert, userCert.Length, caCertLocation, caCert, caCert.Length);
        }

        public static SDCERR GetPEAPTLSCred(ref SDCConfig config, StringBuilder user, byte[] userCert, ref CERTLOCATION caCertLocation, byte[] caCert)
        {
            return GetCertCACred(ref config, user, userCert, ref caCertLocation, caCert);
        }

        public static SDCERR SetPEAPTLSCred(ref SDCConfig config, string user, byte[] userCert, CERTLOCATION caCertLocation, byte[] caCert)
        {
            // The same call as SetEAPTLSCred; the TLS and PEAP-TLS setters differ only in name.
            return SetCertCACredNative(ref config, user, userCert, userCert.Length, caCertLocation, caCert, caCert.Length);
        }

        /*
         * keyIndex 1..4; key holds the raw 5 (WEP64) or 13 (WEP128) key bytes; txKey non-zero
         * makes this key the transmit key.
         */
        public static SDCERR SetWEPKey(ref SDCConfig config, int keyIndex, WEPLEN length, byte[] key, byte txKey)
        {
            // keyBytes is key.Length. Example: a 5-byte WEP64 key sends 5 with WEPLEN_WEP64.
            return SetWEPKeyNative(ref config, keyIndex, length, key, key.Length, txKey);
        }

        /*
         * txKey comes back 1..4, or 0 when no key is set; each key buffer gets the raw key bytes
         * in its first WEP_KEY_SZ bytes, zero padded.
         */
        public static SDCERR GetMultipleWEPKeys(ref SDCConfig config, ref int txKey,
            ref WEPLEN length1, byte[] key1, ref WEPLEN length2, byte[] key2,
            ref WEPLEN length3, byte[] key3, ref WEPLEN length4, byte[] key4)
        {
            // Passes the caller's arrays directly. Their sizes are not checked here, so each must
            // be at least WEP_KEY_SZ bytes.
            return GetMultipleWEPKeysNative(ref config, ref txKey, ref length1, key1, ref length2, key2,
                ref length3, key3, ref length4, key4);
        }

        /// <summary>
        /// Shared by the three password-plus-CA getters. It sizes both text outputs and tells
        /// native code how large caCert is.
        /// </summary>
        private static SDCERR GetPasswordCACred(ref SDCConfig config, StringBuilder user, StringBuilder pwd, ref CERTLOCATION caCertLocation, byte[] caCert)
        {
            EnsureCapacity(user, CRYPT_BUFFER_SIZE);
            EnsureCapacity(pwd, CRYPT_BUFFER_SIZE);
            // caCert.Length limits how many certificate bytes the native side may write.
            return GetPasswordCACredNative(ref config, user, pwd, ref caCertLocation, caCert, caCert.Length);
        }

        /// <summary>
        /// Shared by the two certificate-based getters. Only user is a text output; both
        /// certificate buffers pass their own lengths.
        /// </summary>
        private static SDCERR GetCertCACred(ref SDCConfig config, StringBuilder user, byte[] userCert, ref CERTLOCATION caCertLocation, byte[] caCert)
        {
            EnsureCapacity(user, CRYPT_BUFFER_SIZE);
            return GetCertCACredNative(ref config, user, userCert, userCert.Length, ref caCertLocation, caCert, caCert.Length);
        }

        /*
         * The native side writes up to size bytes (terminator included) into a StringBuilder, so
         * it must have room for them; callers pass builders of any capacity.
         */
        private static void EnsureCapacity(StringBuilder sb, int size)
        {
            // Only grows the builder and never shrinks it. Example: capacity 16 with size 120
            // becomes 120, while capacity 256 stays 256. A null builder throws here, before any
            // native call is made.
            if (sb.Capacity < size)
            {
                sb.Capacity = size;
            }
        }
    }
}

using System;

namespace LCMManaged
{
    #region LCM CommandBitmask

    /// <summary>
    /// This enum identifies the tabs of the user interface and their order.
    /// </summary>
    [FlagsAttribute]
    public enum UIBitmask
    {
        /// <summary>
        /// Values are sequential, not separate bits, so read each as a single value. STATUS_TAB is
        /// 0, so HasFlag(STATUS_TAB) is always true. STATUS_ORDER (1) | CONFIG_TAB (2) gives 3,
        /// which is CONFIG_ORDER.
        /// </summary>
        STATUS_TAB = 0x0,
        STATUS_ORDER = 0x1,
        CONFIG_TAB = 0x2,
        CONFIG_ORDER = 0x3,
        DIAG_TAB = 0x4,
        DIAG_ORDER = 0x5,
        GLOBALS_TAB = 0x6,
        GLOBALS_ORDER = 0x7,
    }

    /// <summary>
    /// This enum identifies the groups of global settings.
    /// </summary>
    [FlagsAttribute]
    public enum UIBitmaskGlobals
    {
        /// <summary>
        /// Each group has its own bit, so groups can be combined. For example, GLOBALS_ROAMING |
        /// GLOBALS_CHANNEL is 0x5.
        /// </summary>
        GLOBALS_ROAMING = 0x1,
        GLOBALS_CCX = 0x2,
        GLOBALS_CHANNEL = 0x4,
        GLOBALS_MISC = 0x8,
    }
    #endregion

    #region General

    /// <summary>
    /// This enum allows for the tracking of unsaved changes that are shared 
    /// globally amongst all profiles. 
    /// These values are also used in "logic gates" that have signaled for one
    /// or more control to be enabled/disabled, while other controls are 
    /// enabled/disabled because the user has changed their value. 
    /// </summary>
    public enum GlobalItemTag
    {
        /// <summary>
        /// Values are implicit, from 0 to 24 in this order. Inserting or reordering members shifts
        /// every later value.
        /// </summary>
        ROAM_TRIGGER_ITEM,
        ROAM_DELTA_ITEM,
        ROAM_PERIOD_ITEM,
        BG_CHANNEL_ITEM,
        DFS_CHANNEL_ITEM,
        DFS_SCAN_TIME,
        ADHOC_CHANNEL_ITEM,
        AGGRESSIVE_SCAN_ITEM,
        CCX_FEATURES_ITEM,
        WME_ITEM,
        AUTH_SERVER_ITEM,
        TTLS_INNER_ITEM,
        PMK_CACHE_ITEM,
        TX_DIVERSITY_ITEM,
        RX_DIVERSITY_ITEM,
        FRAG_THRESH_ITEM,
        RTS_THRESH_ITEM,
        LED_ITEM,
        TRAY_ICON_ITEM,
        ADMIN_PASS_ITEM,
        AUTH_TIME_ITEM,
        CERT_PATH_ITEM,
        SUPPLICANT_ITEM,
        AUTO_PROF_ITEM,
        DEBUG_LEVEL_ITEM
    }
    #endregion

    #region profile

    /// <summary>
    /// This enum identifies the settings of a single profile.
    /// </summary>
    public enum ProfileItemTag
    {
        /// <summary>
        /// Values are implicit, from 0 to 29 in this order. Inserting or reordering members shifts
        /// every later value.
        /// </summary>
        PROFILE_NAME_ITEM,
        SSID_ITEM,
        CLIENT_NAME_ITEM,
        TX_POWER_ITEM,
        POWER_SAVE_ITEM,
        RADIO_MODE_ALL_ITEM,
        AUTH_TYPE_ITEM,
        WPA_ITEM,
        EAP_ITEM,
        ENCRYPTION_ITEM,
        ENCRYPTION_ITEM_CCKM,
        ENCRYPTION_ITEM_WPA,
        WAPI_AUTHENICATION_ITEM,
        REAUTH_ITEM,
        AUTHENTICATION_ITEM,
        WEP_TYPE_ITEM,
        PASSPHRASE_ITEM,
        RADIO_MODE_N_NO_A_ITEM,
        RADIO_MODE_NO_N_NO_A_ITEM,
        RADIO_MODE_A_NO_N_ITEM,
        REAUTH_ITEM_NONE,
        AUTH_ITEM_OPEN_ONLY,
        AUTH_ITEM_OPEN_SHARED,
        WPA_WAPI_ITEM,
        AUTHENTICATION_NO_PSK_ITEM,
        USER_NAME_ITEM,
        PASSWORD_ITEM,
        USER_CERT_ITEM,
        CA_CERT_ITEM,
        NONE_ITEM,
    }
    #endregion

    #region WirelessSecurity
    /// <summary>
    /// This enum allows Eap_Leap_Type property to be managed as a WIFI
    /// Profile parameter automatically.
    /// </summary>
    [FlagsAttribute]
    public enum AUTHENTICATION_TYPE
    {
        /// <summary>
        /// The flags attribute does not make these bits. Values run from 0 to 8, so compare with
        /// equality. PSK (1) | LEAP (2) gives 3, which is EAPFAST.
        /// </summary>
        NONE,
        PSK,
        LEAP,
        EAPFAST,
        PEAPMSCHAP,
        PEAPGTC,
        EAPTLS,
        EAPTTLS,
        PEAPTLS,
    }

    /// <summary>
    /// This enum allows Wpa_Eap_Auth_Type_Item property to be managed
    /// as a WIFI Profile parameter automatically.
    /// </summary>
    [FlagsAttribute]
    public enum ENCRYPTION_TYPE
    {
        /// <summary>
        /// NONE is 0, and WEP (3) equals TKIP_AES (1) | AES_CCMP (2), so compare with equality.
        /// </summary>
        NONE,
        TKIP_AES,
        AES_CCMP,
        WEP
    }

    /// <summary>
    /// This enum allows Wpa_Eap_Auth_Type_Item property to be managed
    /// as a WIFI Profile parameter automatically.
    /// </summary>
    [FlagsAttribute]
    public enum WPA_TYPE
    {
        /// <summary>
        /// NONE is 0, and CCKM (3) equals WPA (1) | WPA2 (2), so compare with equality.
        /// </summary>
        NONE,
        WPA,
        WPA2,
        CCKM
    }
    #endregion

    #region ManageCertificates
    /// <summary>
    /// This enum allows Auth_Cert_File_Pass_Item and Ca_Cert_File_Pass_Item properties
    /// to be managed as a WIFI Profile parameter automatically.
    /// </summary>
    [FlagsAttribute]
    public enum CertItemTag
    {
        /// <summary>
        /// NONE is 0, which is also the default value of an unset field.
        /// </summary>
        NONE,
        FILE_NAME,
        FULL_MS_STORE,
        SELECT_CERT
    }

    /// <summary>
    /// This enum allows for the appropriate certificate form being instantiated.
    /// </summary>
    [FlagsAttribute]
    public enum CertificateFormTag
    {
        /// <summary>
        /// USER_CERT_ITEM is 0, so an unset value selects the user certificate form.
        /// </summary>
        USER_CERT_ITEM,
        CA_CERT_ITEM,
    }
    #endregion
}

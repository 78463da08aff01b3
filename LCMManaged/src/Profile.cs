/*
 * Holds one wireless profile for editing: it wraps an SDK configuration record and keeps a simpler
 * view of its security as three separate choices (WPA type, encryption and authentication) plus
 * credential buffers. TaldaviaTypes2Security reads the record's combined wepType and eapType into
 * that view and pulls credentials out through the SDK getters. The UI then changes values through
 * the set methods, which raise ProfileChangedEvent only when a value actually changes.
 * ValidateProfileSecuritySettings checks that the chosen combination is consistent, and
 * SecurityTypes2TaldaviaTypes writes the view back into wepType, eapType and the SDK credential
 * setters. WEP keys travel separately: getWepKey reads them, and SecurityTypes2TaldaviaTypes
 * writes the edited key back.
 */
using System;
using System.Text;
using Taldavia.WIFI;
using static Taldavia.WIFI.SDK;

using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Text.RegularExpressions;
using System.Security.Cryptography.X509Certificates;

namespace LCMManaged
{
    public class Profile
    {
        /// <summary>
        /// The SDK record that the radio setters write straight into; the split security fields
        /// below reach it only when SecurityTypes2TaldaviaTypes runs.
        /// </summary>
        public SDCConfig config;
        /// <summary>
        /// Position stored by InitProfile; nothing in this class reads it.
        /// </summary>
        public uint listindex;
        /// <summary>
        /// Name the record had when the Profile(SDCConfig) constructor ran; setName does not update
        /// it.
        /// </summary>
        public String originalConfName;

        /// <summary>
        /// Credential text buffers: GetPSK and the SDK Get...Cred calls write into them, and the
        /// setters below replace their contents.
        /// </summary>
        private StringBuilder pskPassword = new StringBuilder(65);
        private StringBuilder userName = new StringBuilder(65);
        private StringBuilder userPassword = new StringBuilder(65);
        private StringBuilder _pacFileName = new StringBuilder(65);
        private StringBuilder _pacFilePassword = new StringBuilder(65);
        /// <summary>
        /// 48-byte certificate buffers filled by the SDK credential getters and passed back to the
        /// setters; SetCaCert and SetUserCert swap in new arrays.
        /// </summary>
        public byte[] userCert = new byte[48];
        public byte[] caCert = new byte[48];
        private const uint WEP_KEY_ASCII_OFFSET = 100;
        /// <summary>
        /// Changes only through SetProfileModified; the setters raise the change event but leave
        /// this flag alone.
        /// </summary>
        private bool profileModified = false;
        /// <summary>
        /// Split security view derived from config.wepType and config.eapType; it differs from
        /// config until SecurityTypes2TaldaviaTypes writes it back.
        /// </summary>
        private WPA_TYPE wpaType;
        private AUTHENTICATION_TYPE authType;
        private ENCRYPTION_TYPE encryption;
        private CERTLOCATION caCertLocation;
        public string caCertString;
        /// <summary>
        /// WEP key slot, set from the SDK's transmit key by getWepKey or by SetWepKeyIndex.
        /// </summary>
        private int wepKeyIndex = 0;
        /// <summary>
        /// WEP key as typed or as read back: 5 or 13 ASCII characters, or 10 or 26 hex digits.
        /// </summary>
        private string wepKeyStr;
        private WEPLEN wepKeyLength;
        private byte[] wepKey = new byte[26];

        // Raised when a profile setting changes.
        public event PM_ProfileChangeDelegate ProfileChangedEvent;  

        /// <summary>
        /// Leaves config null, so the getters and setters that read config need InitProfile to run
        /// first.
        /// </summary>
        public Profile()
        {
            this.wpaType = WPA_TYPE.NONE;
            this.authType = AUTHENTICATION_TYPE.NONE;
            this.encryption = ENCRYPTION_TYPE.NONE;
        }

        /// <summary>
        /// Derives the security view and credentials from the given record straight away.
        /// </summary>
        public Profile(SDCConfig config)
        {
            this.config = config;
            this.originalConfName = this.config.configName;
            TaldaviaTypes2Security();
        }

        /// <summary>
        /// Builds a fresh record from a third-party configuration and copies only its radio
        /// settings; the SSID is empty, the security view stays all NONE, and no SDK credential
        /// reads take place.
        /// </summary>
        public Profile(SDC3rdPartyConfig configThirdParty)
        {
            config = new SDCConfig();
            config.configName = Properties.Resources.THIRDPARTYCONFIG; 
            config.SSID = "";
            config.bitRate = configThirdParty.bitRate;
            config.clientName = configThirdParty.clientName;
            config.powerSave = configThirdParty.powerSave;
            config.radioMode = configThirdParty.radioMode;
            config.txPower = (int)configThirdParty.txPower;

            this.wpaType = WPA_TYPE.NONE;
            this.authType = AUTHENTICATION_TYPE.NONE;
            this.encryption = ENCRYPTION_TYPE.NONE;
        }

        public AUTHENTICATION_TYPE getAuthenticationType()
        {
            return this.authType;
        }

        public WPA_TYPE getWPAType()
        {
            return this.wpaType;
        }

        public ENCRYPTION_TYPE getEncryptionType()
        {
            return this.encryption;
        }

        /// <summary>
        /// Copies the delegate to a local first, so a handler removed between the null check and
        /// the call cannot leave a null to invoke.
        /// </summary>
        public void FireProfileChangeEvent()
        {
            PM_ProfileChangeDelegate myEvent = ProfileChangedEvent;
            if (myEvent != null)
            {
                myEvent();
            }
        }

        /// <summary>
        /// Initializes the profile elements
        /// </summary>
        public void InitProfile(ref SDCConfig config, uint listindex)
        {
            // Replaces the record and rebuilds the security view from it, overwriting any security
            // choices not yet written back.
            this.config = config;
            this.listindex = listindex;
            TaldaviaTypes2Security();
        }

        /// <summary>
        /// Converts Taldavia Wifi Type to the corresponding security type.
        /// </summary>
        public void TaldaviaTypes2Security()
        {
            // Reset first, so values from an earlier record never survive into cases that set only
            // some of the three fields.
            this.wpaType = WPA_TYPE.NONE;
            this.authType = AUTHENTICATION_TYPE.NONE;
            this.encryption = ENCRYPTION_TYPE.NONE;

            // First pass: wepType decides the WPA type and encryption and marks the PSK types; the
            // 802.1X and CCKM cases leave authType NONE for the EAP pass below to fill in.
            switch (config.wepType)
            {
                case WEPTYPE.WEPTYPE_OPEN: break;
                // Both WEP variants map to WEP encryption; the key itself is read separately by
                // getWepKey.
                case WEPTYPE.WEPTYPE_OPEN_KEY:
                case WEPTYPE.WEPTYPE_WEP:
                    encryption = ENCRYPTION_TYPE.WEP; break;
                case WEPTYPE.WEPTYPE_WPAPSK_TKIP:
                    {
                        wpaType = WPA_TYPE.WPA;
                        authType = AUTHENTICATION_TYPE.PSK;
                        encryption = ENCRYPTION_TYPE.TKIP_AES;
                        // Reads the stored passphrase into pskPassword so the UI can show it and
                        // later write it back.
                        SDK.GetPSK(ref config, pskPassword);
                    }

                    break;
                case WEPTYPE.WEPTYPE_WPAPSK_AES:
                    {
                        wpaType = WPA_TYPE.WPA;
                        authType = AUTHENTICATION_TYPE.PSK;
                        encryption = ENCRYPTION_TYPE.AES_CCMP;
                        SDK.GetPSK(ref config, pskPassword);
                    }
                    break;
                case WEPTYPE.WEPTYPE_WPA2PSK_TKIP:
                    {
                        wpaType = WPA_TYPE.WPA2;
                        authType = AUTHENTICATION_TYPE.PSK;
                        encryption = ENCRYPTION_TYPE.TKIP_AES;
                        SDK.GetPSK(ref config, pskPassword);
                    }
                    break;
                case WEPTYPE.WEPTYPE_WPA2PSK_AES:
                    {
                        wpaType = WPA_TYPE.WPA2;
                        authType = AUTHENTICATION_TYPE.PSK;
                        encryption = ENCRYPTION_TYPE.AES_CCMP;
                        SDK.GetPSK(ref config, pskPassword);
                    }
                    break;
                case WEPTYPE.WEPTYPE_WPA_TKIP_8021X:
                    {
                        wpaType = WPA_TYPE.WPA;
                        encryption = ENCRYPTION_TYPE.TKIP_AES;
                    }
                    break;
                case WEPTYPE.WEPTYPE_CCKM_TKIP:
                    {
                        wpaType = WPA_TYPE.CCKM;
                        encryption = ENCRYPTION_TYPE.TKIP_AES;
                    }
                    break;
                case WEPTYPE.WEPTYPE_WPA_AES_8021X:
                    {
                        wpaType = WPA_TYPE.WPA;
                        encryption = ENCRYPTION_TYPE.AES_CCMP;
                    }
                    break;
                case WEPTYPE.WEPTYPE_WPA2_TKIP_8021X:
                    {
                        wpaType = WPA_TYPE.WPA2;
                        encryption = ENCRYPTION_TYPE.TKIP_AES;
                    }
                    break;
                case WEPTYPE.WEPTYPE_WPA2_AES_8021X:
                    {
                        wpaType = WPA_TYPE.WPA2;
                        encryption = ENCRYPTION_TYPE.AES_CCMP;
                    }
                    break;
                case WEPTYPE.WEPTYPE_CCKM_AES:
                    {
                        wpaType = WPA_TYPE.CCKM;
                        encryption = ENCRYPTION_TYPE.AES_CCMP;
                    }
                    break;
                default: break;
            }

            // Second pass: eapType chooses the authentication method and reads its credentials,
            // overriding any PSK set above. Example: WEPTYPE_WPA2_AES_8021X with
            // EAPTYPE_PEAPMSCHAPV2 gives WPA2, AES_CCMP and PEAPMSCHAP.
            switch (config.eapType)
            {
                case EAPTYPE.EAPTYPE_NONE:
                    {
                        // Without EAP, a PSK chosen by the first pass must stay.
                        if (authType != AUTHENTICATION_TYPE.PSK)
                        {
                            authType = AUTHENTICATION_TYPE.NONE;
                        }
                    }
                    break;
                case EAPTYPE.EAPTYPE_LEAP:
                    {
                        // Each EAP case reads its own credential set from config into the shared
                        // userName and userPassword buffers.
                        authType = AUTHENTICATION_TYPE.LEAP;
                        SDK.GetLEAPCred(ref config, userName, userPassword);
                    }
                    break;
                case EAPTYPE.EAPTYPE_EAPFAST:
                    {
                        authType = AUTHENTICATION_TYPE.EAPFAST;
                        SDK.GetEAPFASTCred(ref config, userName, userPassword, _pacFileName, _pacFilePassword);
                    }
                    break;
                case EAPTYPE.EAPTYPE_PEAPMSCHAPV2:
                    {
                        authType = AUTHENTICATION_TYPE.PEAPMSCHAP;
                        // The PEAP, TTLS and TLS readers also fill caCertLocation and caCert; the
                        // TLS ones put the client certificate into userCert in place of a
                        // password.
                        SDK.GetPEAPMSCHAPCred(ref config, userName, userPassword, ref this.caCertLocation, this.caCert);
                    }
                    break;
                case EAPTYPE.EAPTYPE_PEAPGTC:
                    {
                        authType = AUTHENTICATION_TYPE.PEAPGTC;
                        SDK.GetPEAPGTCCred(ref config, userName, userPassword, ref this.caCertLocation, this.caCert);
                    }
                    break;
                case EAPTYPE.EAPTYPE_EAPTLS:
                    {
                        authType = AUTHENTICATION_TYPE.EAPTLS;
                        SDK.GetEAPTLSCred(ref config, userName, userCert, ref this.caCertLocation, this.caCert);
                    }
                    break;
                case EAPTYPE.EAPTYPE_EAPTTLS:
                    {
                        authType = AUTHENTICATION_TYPE.EAPTTLS;
                        SDK.GetEAPTTLSCred(ref config, userName, userPassword, ref this.caCertLocation, this.caCert);
                    }
                    break;
                case EAPTYPE.EAPTYPE_PEAPTLS:
                    {
                        authType = AUTHENTICATION_TYPE.PEAPTLS;
                        SDK.GetPEAPTLSCred(ref config, userName, userCert, ref this.caCertLocation, this.caCert);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Validate the profile security settings.
        /// </summary>
        public bool ValidateProfileSecuritySettings()
        {
            // Checks the rules in order and shows only the first one broken. MessageBox.Show
            // returns the button the user pressed, here OK rather than DialogResult.None, so any
            // shown error makes the result false. Example: WPA2 with TKIP_AES passes every earlier
            // test and fails the last one.
            DialogResult errorDlg = DialogResult.None;
            if(!wpaType.Equals(WPA_TYPE.NONE) && encryption.Equals(ENCRYPTION_TYPE.NONE))
            {
                errorDlg = MessageBox.Show(Program.GetString("ERR_ENCRYPT_FOR_WPA"), Program.GetString("ERROR"));
            } 
            else if(!wpaType.Equals(WPA_TYPE.NONE) && encryption.Equals(ENCRYPTION_TYPE.WEP))
            {
                errorDlg = MessageBox.Show(Program.GetString("ERR_WEP_WITH_WPA"), Program.GetString("ERROR"));
            } 
            else if(!wpaType.Equals(WPA_TYPE.NONE) && authType.Equals(AUTHENTICATION_TYPE.NONE))
            {
                errorDlg = MessageBox.Show(Program.GetString("ERR_SELECT_AUTH_TYPE"), Program.GetString("ERROR"));
            } 
            else if(wpaType.Equals(WPA_TYPE.NONE) && encryption.Equals(ENCRYPTION_TYPE.TKIP_AES))
            {
                errorDlg = MessageBox.Show(Program.GetString("ERR_WPA_FOR_TKIP_AES"), Program.GetString("ERROR"));
            } 
            else if(wpaType.Equals(WPA_TYPE.NONE) && encryption.Equals(ENCRYPTION_TYPE.AES_CCMP))
            {
                errorDlg = MessageBox.Show(Program.GetString("ERR_WPA_FOR_AES"), Program.GetString("ERROR"));
            } 
            else if(authType.Equals(AUTHENTICATION_TYPE.PSK) && encryption.Equals(ENCRYPTION_TYPE.WEP))
            {
                errorDlg = MessageBox.Show(Program.GetString("ERR_WEP_WITH_PSK"), Program.GetString("ERROR"));
            } 
            else if (wpaType.Equals(WPA_TYPE.NONE) && !encryption.Equals(ENCRYPTION_TYPE.WEP) && !authType.Equals(AUTHENTICATION_TYPE.NONE))
            {
                // By this point encryption can only be NONE, since TKIP_AES and AES_CCMP without
                // WPA were caught above, so this rejects an authentication method on an open
                // network.
                errorDlg = MessageBox.Show(Program.GetString("ERR_WPA_WITH_AUTH"), Program.GetString("ERROR"));
            }
            else if (wpaType.Equals(WPA_TYPE.CCKM) && !encryption.Equals(ENCRYPTION_TYPE.WEP) && authType.Equals(AUTHENTICATION_TYPE.PSK))
            {
                errorDlg = MessageBox.Show(Program.GetString("ERR_PSK_NOT_VAILD_CCKM"), Program.GetString("ERROR"));
            }
            else if (wpaType.Equals(WPA_TYPE.WPA2) && encryption.Equals(ENCRYPTION_TYPE.TKIP_AES))
            {
                errorDlg = MessageBox.Show(Program.GetString("ERR_WPA2_NOT_TKIP_AKES"), Program.GetString("ERROR"));
            }

            return errorDlg == DialogResult.None;
        }

        /// <summary>
        /// Turns a hex string into bytes, two digits per byte taken from even start indexes: "0A1B"
        /// yields 0x0A, 0x1B. Convert.ToByte throws FormatException on a non-hex pair; the only
        /// caller here passes strings IsWEPKeyValid has already accepted.
        /// </summary>
        public byte[] StringToByteArray(String hex)
        {
            return Enumerable.Range(0, hex.Length)
                .Where(x => x % 2 == 0)
                .Select(x => Convert.ToByte(hex.Substring(x, 2), 16))
                .ToArray();
        }

        /// <summary>
        /// Convert the security type to the corresponding Taldavia type.
        /// </summary>
        public bool SecurityTypes2TaldaviaTypes()
        {
            // Maps the split view back to config.wepType; later if-blocks can overwrite earlier
            // ones, and a combination that no block matches leaves wepType unchanged.
            if(wpaType == WPA_TYPE.NONE && encryption == ENCRYPTION_TYPE.NONE)
            {
                this.config.wepType = WEPTYPE.WEPTYPE_OPEN;
            } 
            else if(encryption == ENCRYPTION_TYPE.WEP && authType == AUTHENTICATION_TYPE.NONE)
            {
                // wepType is written before the key is checked, so a false return still leaves
                // config set to OPEN_KEY.
                this.config.wepType = WEPTYPE.WEPTYPE_OPEN_KEY;
                byte[] wepKey;

                if (!this.IsWEPKeyValid())
                {
                    MessageBox.Show(Program.GetString("INFO_WEP_LENGTH_VALUES"), Program.GetString("ERROR"));
                    return false;
                }
                else
                {
                    // The length picks the WEP size: 5 ASCII or 10 hex characters is 64-bit, and
                    // 13 ASCII or 26 hex characters is 128-bit, since the two forms encode 5 or 13
                    // bytes.
                    if(wepKeyStr.Length == 5 || wepKeyStr.Length == 10)
                    {
                        this.wepKeyLength = WEPLEN.WEPLEN_WEP64;
                    }
                    else
                    {
                        this.wepKeyLength = WEPLEN.WEPLEN_WEP128;
                    }

                    if (wepKeyStr.Length == 5 || wepKeyStr.Length == 13) // ascii, 5 or 13 characters
                    {
                        wepKey = Encoding.ASCII.GetBytes(wepKeyStr);
                    }
                    else  //  10 or 26 characters, treated hex strings, need to convert
                    {
                        // This local wepKey, not the field of the same name, carries the bytes;
                        // "0123456789" becomes the five bytes 0x01 0x23 0x45 0x67 0x89.
                        wepKey = StringToByteArray(wepKeyStr);
                    }

                    // Writes the key into the slot held in wepKeyIndex, with the length chosen
                    // above.
                    SDK.SetWEPKey(ref this.config, wepKeyIndex, this.wepKeyLength, wepKey, (byte)1);                    
                }
            } 
            else if(encryption == ENCRYPTION_TYPE.WEP && authType != AUTHENTICATION_TYPE.NONE)
            {
                // WEP with an authentication method sets only the type; no key is written on this
                // path.
                this.config.wepType = WEPTYPE.WEPTYPE_WEP;
            }

            // The PSK test comes before the general one so that PSK picks the PSK type, and any
            // other method except NONE gets the 802.1X type. Example: WPA, TKIP_AES and LEAP give
            // WEPTYPE_WPA_TKIP_8021X.
            if(wpaType == WPA_TYPE.WPA && encryption == ENCRYPTION_TYPE.TKIP_AES && authType == AUTHENTICATION_TYPE.PSK)
            {
                this.config.wepType = WEPTYPE.WEPTYPE_WPAPSK_TKIP;
            }
            else if(wpaType == WPA_TYPE.WPA && encryption == ENCRYPTION_TYPE.TKIP_AES && authType != AUTHENTICATION_TYPE.NONE)
            {
                this.config.wepType = WEPTYPE.WEPTYPE_WPA_TKIP_8021X;
            }

            if(wpaType == WPA_TYPE.WPA2 && encryption == ENCRYPTION_TYPE.TKIP_AES && authType == AUTHENTICATION_TYPE.PSK)
            {
                this.config.wepType = WEPTYPE.WEPTYPE_WPA2PSK_TKIP;
            }
            else if(wpaType == WPA_TYPE.WPA2 && encryption == ENCRYPTION_TYPE.TKIP_AES && authType != AUTHENTICATION_TYPE.NONE)
            {
                this.config.wepType = WEPTYPE.WEPTYPE_WPA2_TKIP_8021X;
            }

            if(wpaType == WPA_TYPE.WPA && encryption == ENCRYPTION_TYPE.AES_CCMP && authType == AUTHENTICATION_TYPE.PSK)
            {
                this.config.wepType = WEPTYPE.WEPTYPE_WPAPSK_AES;
            }
            else if(wpaType == WPA_TYPE.WPA && encryption == ENCRYPTION_TYPE.AES_CCMP && authType != AUTHENTICATION_TYPE.NONE)
            {
                this.config.wepType = WEPTYPE.WEPTYPE_WPA_AES_8021X;
            }

            if(wpaType == WPA_TYPE.WPA2 && encryption == ENCRYPTION_TYPE.AES_CCMP && authType == AUTHENTICATION_TYPE.PSK)
            {
                this.config.wepType = WEPTYPE.WEPTYPE_WPA2PSK_AES;
            }
            else if(wpaType == WPA_TYPE.WPA2 && encryption == ENCRYPTION_TYPE.AES_CCMP && authType != AUTHENTICATION_TYPE.NONE)
            {
                this.config.wepType = WEPTYPE.WEPTYPE_WPA2_AES_8021X;
            }

            // authType > PSK depends on the numeric values of AUTHENTICATION_TYPE: only methods
            // whose value is greater than PSK's map to CCKM, and the rest leave wepType as it was.
            if(wpaType == WPA_TYPE.CCKM && encryption == ENCRYPTION_TYPE.TKIP_AES && authType > AUTHENTICATION_TYPE.PSK)
            {
                this.config.wepType = WEPTYPE.WEPTYPE_CCKM_TKIP;
            }
            else if(wpaType == WPA_TYPE.CCKM && encryption == ENCRYPTION_TYPE.AES_CCMP && authType > AUTHENTICATION_TYPE.PSK)
            {
                this.config.wepType = WEPTYPE.WEPTYPE_CCKM_AES;
            }

            // PSK and the default set eapType to NONE; every EAP case sets eapType before writing
            // its credentials.
            switch(authType)
            {
                // eapType is cleared before the length check, so a rejected passphrase still
                // leaves config with no EAP type.
                case AUTHENTICATION_TYPE.PSK:
                {
                    this.config.eapType = EAPTYPE.EAPTYPE_NONE;
                    if (!IsPskLengthValid())
                    {
                        return false;
                    }
                    SDK.SetPSK(ref config, this.pskPassword.ToString());
                }
                break;
                case AUTHENTICATION_TYPE.LEAP:
                {
                    this.config.eapType = EAPTYPE.EAPTYPE_LEAP;
                    SDK.SetLEAPCred(ref config, this.userName.ToString(), this.userPassword.ToString());
                }
                break;
                case AUTHENTICATION_TYPE.EAPFAST:
                {
                    this.config.eapType = EAPTYPE.EAPTYPE_EAPFAST;
                    SDK.SetEAPFASTCred(ref config, this.userName.ToString(), this.userPassword.ToString(), this._pacFileName.ToString(), this._pacFilePassword.ToString());
                }
                break;
                case AUTHENTICATION_TYPE.EAPTLS:
                {
                    this.config.eapType = EAPTYPE.EAPTYPE_EAPTLS;
                    // The TLS methods pass certificate buffers in place of a user password.
                    SDK.SetEAPTLSCred(ref config, this.userName.ToString(), this.userCert, this.caCertLocation, this.caCert);
                }
                break;
                case AUTHENTICATION_TYPE.EAPTTLS:
                {
                    this.config.eapType = EAPTYPE.EAPTYPE_EAPTTLS;
                    SDK.SetEAPTTLSCred(ref config, this.userName.ToString(), this.userPassword.ToString(), this.caCertLocation, this.caCert);
                }
                break;
                case AUTHENTICATION_TYPE.PEAPGTC:
                {
                    this.config.eapType = EAPTYPE.EAPTYPE_PEAPGTC;
                    SDK.SetPEAPGTCCred(ref config, this.userName.ToString(), this.userPassword.ToString(), this.caCertLocation, this.caCert);
                }
                break;
                case AUTHENTICATION_TYPE.PEAPMSCHAP:
                {
                    this.config.eapType = EAPTYPE.EAPTYPE_PEAPMSCHAPV2;
                    SDK.SetPEAPMSCHAPCred(ref config, this.userName.ToString(), this.userPassword.ToString(), this.caCertLocation, this.caCert);
                }
                break;
                case AUTHENTICATION_TYPE.PEAPTLS:
                {
                    this.config.eapType = EAPTYPE.EAPTYPE_PEAPTLS;
                    SDK.SetPEAPTLSCred(ref config, this.userName.ToString(), this.userCert, this.caCertLocation, this.caCert);
                }
                break;
                default:
                {
                    this.config.eapType = EAPTYPE.EAPTYPE_NONE;
                }
                break;
            }

            return true;
        }

        private bool IsPskLengthValid()
        {
            // A passphrase shorter than 8 or longer than 64 characters is refused; a 7-character
            // one, for example, shows the message and stops the write-back.
            if (this.pskPassword.Length < 8 || this.pskPassword.Length > 64)
            {
                MessageBox.Show("PSK Length must be between 8 and 64 characters.", Program.GetString("ERROR"));
                return false;
            }
            return true;
        }

        private bool IsWEPKeyValid()
        {
            // Length is: 5, 13, 10, 26. If 5 or 13, need to validate ASCII chars
            if (this.wepKeyStr.Length == 5 || this.wepKeyStr.Length == 13)
            {
                // Any 5 or 13 characters pass, with no check on which characters they are.
                return true;
            }
            else if (this.wepKeyStr.Length == 10 || this.wepKeyStr.Length == 26)
            {
                // Hex values (a-f, A-F, 0-9). If not, invalid characters
                if (Regex.IsMatch(wepKeyStr, @"^[0-9a-fA-F]+$"))
                {
                    // 10 or 26 characters pass only if every one of them is a hex digit.
                    return true;
                }
            }
            // Every other length, including an empty key, fails.
            return false;
        }

        public string getName()
        {
            return this.config.configName;
        }

        public bool setName(string newname)
        {
            // Writes when the current name is empty or differs from the new one; unlike the radio
            // setters, it raises no change event.
            if (this.config.configName.Length == 0 || !this.config.configName.Equals(newname))
            {
                this.config.configName = newname;
                return true;
            }
            return false;
        }

        public string getSSID()
        {
            return this.config.SSID;
        }

        public bool setSSID(string newssid)
        {
            // Pattern shared by the radio and security setters: write and raise
            // ProfileChangedEvent only on a real change, and report through the return value
            // whether it happened.
            if (!config.SSID.Equals(newssid))
            {
                this.config.SSID = newssid;
                FireProfileChangeEvent();
                return true;
            }
            return false;
        }

        public string getClientName()
        {
            return this.config.clientName;
        }

        public bool setClientName(string newname)
        {
            if (!config.clientName.Equals(newname))
            {
                this.config.clientName = newname;
                FireProfileChangeEvent();
                return true;
            }
            return false;
        }

        public bool setTxPower(TXPOWER value)
        {
            // TXPOWER is kept in config as an int, so both sides are compared as ints.
            if ((int)value != this.config.txPower)
            {
                this.config.txPower = (int)value;
                FireProfileChangeEvent();
                return true;
            }
            return false;
        }

        public TXPOWER getTxPower()
        {
            return (TXPOWER)this.config.txPower;
        }

        public POWERSAVE getPowerSave()
        {
            return this.config.powerSave;
        }

        public bool setPowerSave(POWERSAVE value)
        {
            if (this.config.powerSave != value)
            {
                this.config.powerSave = value;
                FireProfileChangeEvent();
                return true;
            }
            return false;
        }

        public bool setPSKPassword(string password)
        {
            // This is the special case for masking the password from the UI controller
            // If the data coming in hasn't changed, just drop it so we won't mark the profile modified
            if (!password.Equals(Program.GetString("PASSPHRASE_MASK")))
            {
                // Clearing Length and then Capacity empties the builder, so Append replaces the
                // whole value.
                this.pskPassword.Length = 0;
                this.pskPassword.Capacity = 0;
                this.pskPassword.Append(password);
                FireProfileChangeEvent();
            }

            return false;
        }

        public string getPSKPassword()
        {
            return this.pskPassword.ToString();
        }

        public bool setEapUserName(string userName)
        {
            // The user name is compared with the stored text and replaced only when it differs; no
            // mask check applies here.
            if (!this.userName.ToString().Equals(userName))
            {
                this.userName.Length = 0;
                this.userName.Capacity = 0;
                this.userName.Append(userName);
                FireProfileChangeEvent();
            }
            return true;
        }

        public string getEapUserName()
        {
            return this.userName.ToString();
        }

        public bool setEapUserPassword(string password)
        {
            // This is the special case for masking the userPassword from the UI controller
            if (!password.Equals(Program.GetString("PASSPHRASE_MASK")))
            {
                this.userPassword.Length = 0;
                this.userPassword.Capacity = 0;
                this.userPassword.Append(password);
                FireProfileChangeEvent();
            }

            return false;
        }

        public string getEapUserPassword()
        {
            return this.userPassword.ToString();
        }

        public bool setEapPacFileName(string fileName)
        {
            if (!this._pacFileName.ToString().Equals(fileName))
            {
                this._pacFileName.Length = 0;
                this._pacFileName.Capacity = 0;
                this._pacFileName.Append(fileName);
                FireProfileChangeEvent();
            }
            return true;
        }

        public bool setEapPacFilePassword(string password)
        {
            // This is the special case for masking the _pacFilePassword from the UI controller
            if (!password.Equals(Program.GetString("PASSPHRASE_MASK")))
            {
                this._pacFilePassword.Length = 0;
                this._pacFilePassword.Capacity = 0;
                this._pacFilePassword.Append(password);
                FireProfileChangeEvent();
            }

            return false;
        }

        public string getEapPacFilePassword()
        {
            return this._pacFilePassword.ToString();
        }

        public string getEapPacFileName()
        {
            return this._pacFileName.ToString();
        }

        public RADIOMODE getRadioMode()
        {
            return this.config.radioMode;
        }

        public bool setRadioMode(RADIOMODE value)
        {
            if (this.config.radioMode != value)
            {
                this.config.radioMode = value;
                FireProfileChangeEvent();
                return true;
            }
            return false;
        }

        public WEPTYPE getWEPType()
        {
            return this.config.wepType;
        }

        public bool SetWPAType(WPA_TYPE wpaType)
        {
            if(!this.wpaType.Equals(wpaType))
            {
                this.wpaType = wpaType;
                FireProfileChangeEvent();
                return true;
            }
            return false;
        }

        public bool SetEncryptionType(ENCRYPTION_TYPE encryptionType)
        {
            if(!this.encryption.Equals(encryptionType))
            {
                this.encryption = encryptionType;
                FireProfileChangeEvent();
                return true;
            }
            return false;
        }

        public bool SetAuthenticationType(AUTHENTICATION_TYPE authType)
        {
            if(!this.authType.Equals(authType))
            {
                this.authType = authType;
                FireProfileChangeEvent();
                return true;
            }
            return false;
        }

        public bool SetCaCertLocation(CERTLOCATION caCertLoc)
        {
            if(!this.caCertLocation.Equals(caCertLoc))
            {
                this.caCertLocation = caCertLoc;
                FireProfileChangeEvent();
                return true;
            }
            return false;
        }

        public bool SetCaCert(byte[] caCert)
        {
            // Compares the buffers as text, with NULs turned into spaces and the result trimmed,
            // so two arrays that differ only in NUL padding or surrounding spaces count as equal
            // and raise no event.
            string oldCertString = Encoding.ASCII.GetString(this.caCert, 0, this.caCert.Length).Replace('\0', ' ').Trim();
            string newCertString = Encoding.ASCII.GetString(caCert, 0, caCert.Length).Replace('\0', ' ').Trim();
            if (!oldCertString.ToString().Equals(newCertString.ToString()))
            {
                // Keeps a reference to the caller's array instead of copying into the 48-byte
                // buffer, so its length is whatever the caller passed.
                this.caCert = caCert;
                FireProfileChangeEvent();
                return true;
            }
            return false;
        }

        public bool SetUserCert(byte[] userCert)
        {
            string oldCertString = Encoding.ASCII.GetString(this.userCert, 0, this.userCert.Length).Replace('\0', ' ').Trim();
            string newCertString = Encoding.ASCII.GetString(userCert, 0, userCert.Length).Replace('\0', ' ').Trim();
            if (!oldCertString.ToString().Equals(newCertString.ToString()))
            {
                this.userCert = userCert;
                FireProfileChangeEvent();
                return true;
            }
            return false;
        }

        public CERTLOCATION GetCaCertLocation()
        {
            return this.caCertLocation;
        }

        /// <summary>
        /// Reports NVRAM when any byte of userCert is nonzero and NONE otherwise; no location is
        /// stored for the user certificate.
        /// </summary>
        public CERTLOCATION GetUserCertLocation()
        {
            CERTLOCATION certLoc = CERTLOCATION.NONE;

            foreach (byte b in this.userCert)
            {
                if (!b.Equals(0))
                {
                    certLoc = CERTLOCATION.NVRAM;
                    break;
                }
            }
            return certLoc;
        }

        public byte[] GetCaCert()
        {
            return this.caCert;
        }

        public AUTH getAuthType()
        {
            return this.config.authType;
        }

        /// <summary>
        /// Changes config.authType without raising ProfileChangedEvent.
        /// </summary>
        public bool setAuthType(AUTH value)
        {
            if (this.config.authType != value)
            {
                this.config.authType = value;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reads all four WEP key slots and the transmit key index from the SDK, then returns the
        /// transmit key as hex text and records its slot and length for a later write-back.
        /// </summary>
        public string getWepKey(ref int txKey)
        {
            List<WEPLEN> keyLen = new List<WEPLEN>();
            WEPLEN length1 = 0, length2 = 0, length3 = 0, length4 = 0;
            byte[][] key = new byte[4][];
            key[0] = new byte[26];
            key[1] = new byte[26];
            key[2] = new byte[26];
            key[3] = new byte[26];
            // Each slot gets a 26-byte buffer, and length1 to length4 receive each slot's WEP
            // length.
            SDK.GetMultipleWEPKeys(ref config, ref txKey, ref length1, key[0], ref length2, key[1], ref length3, key[2], ref length4, key[3]);
            keyLen.Add(length1);
            keyLen.Add(length2);
            keyLen.Add(length3);
            keyLen.Add(length4);
            // A transmit index of 0 means no key is set: slot 1 is used and the key text is empty.
            if (txKey == 0)
            {
                txKey = 1;
                this.wepKeyStr = "";
            }
            else
            {
                // 26 bytes become 52 hex digits; keeping the first 26 digits gives 13 bytes, a
                // 128-bit key, and a 64-bit key is cut further to 10 digits, or 5 bytes.
                wepKeyStr = ByteToString(key[txKey - 1]);
                wepKeyStr = wepKeyStr.Substring(0, 26);
                if (keyLen[txKey - 1].Equals(WEPLEN.WEPLEN_WEP64))
                {
                    wepKeyStr = wepKeyStr.Substring(0, 10);
                }
            }

            this.wepKeyIndex = txKey;
            // Slot numbers start at 1, so a txKey of 2 reads keyLen[1].
            this.wepKeyLength = keyLen[txKey - 1];
                
            return wepKeyStr;
        }

        /// <summary>
        /// Sets the slot that SecurityTypes2TaldaviaTypes will write the key to, raising the event
        /// only on a change.
        /// </summary>
        public void SetWepKeyIndex(int keyIndex)
        {
            if (this.wepKeyIndex != keyIndex)
            {
                this.wepKeyIndex = keyIndex;
                FireProfileChangeEvent();
            }
        }

        public void SetWepKey(string wepKey)
        {
            // This is the special case for masking the password from the UI controller
            // If the data coming in hasn't changed, just drop it so we won't mark the profile modified
            if (!wepKey.Equals(Program.GetString("PASSPHRASE_MASK")))
            {
                // Only the text is stored here; its length and characters are checked when
                // SecurityTypes2TaldaviaTypes writes it.
                this.wepKeyStr = wepKey;
                FireProfileChangeEvent();
            }
        }

        public void SetProfileModified(bool modified)
        {
            this.profileModified = modified;
        }

        public bool IsProfileModified()
        {
            return this.profileModified;
        }

        /// <summary>
        /// Writes two uppercase hex digits per byte, so {0x0A, 0xFF} becomes "0AFF".
        /// </summary>
        private string ByteToString(byte[] bytes)
        {
            var hex = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
            {
                hex.AppendFormat("{0:X2}", b);   
            }
            return hex.ToString();
        }
    }
}

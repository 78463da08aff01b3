using System;
using System.Windows.Forms;
using Taldavia.WIFI;
using static Taldavia.WIFI.SDK;

namespace LCMManaged
{
    /// <summary>
    /// Controller of the profile dialog. It holds the profile chosen in the dialog's profile box
    /// (the current profile) and the General tab's three security boxes, fills the panels from
    /// the current profile and passes their edits to it; add, rename, delete and save go to the
    /// radio through the SDK. The profile list is the radio's profiles followed by the
    /// third-party config.
    /// </summary>
    public class ProfileUIManager
    {
        private static ProfileUIManager _instance;

        private Profile _currentProfile;
        private ComboBox _profileComboBox;
        private ComboBox _wpaComboBox;
        private ComboBox _encryptionComboBox;
        private ComboBox _authenticationComboBox;

        private ProfileUIManager()
        {
        }

        public static ProfileUIManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ProfileUIManager();
                }
                return _instance;
            }
        }

        #region Profile list

        /// <summary>
        /// Fills the box with the profile names and the third-party config and selects the active
        /// one; the box's selection handler then makes it the current profile.
        /// </summary>
        public void PopulateProfileComboBox(ref ComboBox profileComboBox)
        {
            this._profileComboBox = profileComboBox;
            ProfileManager profileManager = ProfileManager.Instance;
            FillProfileComboBox();
            this._profileComboBox.SelectedIndex = profileManager.IsThirdPartyActive() ? this._profileComboBox.Items.Count - 1 : (int)profileManager.ActiveProfileIndex();
        }

        /// <summary>
        /// Clearing the box leaves it without a selection, so the index set afterwards always
        /// raises the selection handler, even when it is the index the box had before.
        /// </summary>
        private void FillProfileComboBox()
        {
            this._profileComboBox.Items.Clear();
            foreach (string profileName in ProfileManager.Instance.getProfileNames())
            {
                this._profileComboBox.Items.Add(profileName);
            }
            this._profileComboBox.Items.Add(Properties.Resources.THIRDPARTYCONFIG);
        }

        public Profile GetCurrentProfile()
        {
            return this._currentProfile;
        }

        /// <summary>
        /// The profile selected in the box becomes the current one. Its change event marks it
        /// modified, which NotifyProfileChanged asks about.
        /// </summary>
        public void UpdateProfileSelection()
        {
            if (this._currentProfile != null)
            {
                this._currentProfile.ProfileChangedEvent -= new PM_ProfileChangeDelegate(currentProfile_ProfileChangedEvent);
            }
            this._currentProfile = ProfileManager.Instance.GetConfigAsProfileUI(this._profileComboBox.SelectedIndex);
            this._currentProfile.ProfileChangedEvent += new PM_ProfileChangeDelegate(currentProfile_ProfileChangedEvent);
        }

        private void currentProfile_ProfileChangedEvent()
        {
            this._currentProfile.SetProfileModified(true);
        }

        /// <summary>
        /// Asks Save / Discard / Cancel when the current profile has unsaved changes. False (Cancel,
        /// or a save that failed) means stay where the dialog is.
        /// </summary>
        public bool NotifyProfileChanged()
        {
            if (this._currentProfile == null || !this._currentProfile.IsProfileModified())
            {
                return true;
            }

            DialogResult result = MessageBox.Show(Program.GetString("WARN_CHANGES_NOT_SAVED_SAVE_NOW"), Program.GetString("WARNING"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
            if (result == DialogResult.Yes)
            {
                return SaveProfile();
            }
            else if (result == DialogResult.Cancel)
            {
                return false;
            }

            // Discard: the edits are dropped by reloading the profiles from the radio.
            this._currentProfile.SetProfileModified(false);
            ProfileManager.Instance.RefreshConfigs();
            return true;
        }

        /// <summary>
        /// Asks a name (refused when empty or taken), creates the profile with the radio's defaults
        /// and selects it.
        /// </summary>
        public bool AddProfile()
        {
            if (!NotifyProfileChanged())
            {
                return false;
            }

            string profileName = "";
            using (TextInputWindow nameInput = new TextInputWindow(Program.GetString("WARN_UNIQUE_NAME"), "", new ProfileNameValidation()))
            {
                if (nameInput.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }
                nameInput.GetEditBoxText(ref profileName);
            }

            SDCConfig config = new SDCConfig();
            SDCERR result = SDK.CreateConfig(ref config);
            if (result == SDCERR.SDCERR_SUCCESS)
            {
                config.configName = profileName;
                result = SDK.AddConfig(ref config);
            }
            if (result != SDCERR.SDCERR_SUCCESS)
            {
                MessageBox.Show(Program.GetString("ERR_FAILED_ADD_PROFILE"), Program.GetString("ERROR"));
                return false;
            }

            ProfileManager.Instance.RefreshConfigs();
            FillProfileComboBox();
            this._profileComboBox.SelectedIndex = this._profileComboBox.Items.IndexOf(profileName);
            return true;
        }

        /// <summary>
        /// Removes the current profile from the radio and the list, then selects the active one.
        /// </summary>
        public void DeleteProfile()
        {
            if (SDK.DeleteConfig(this._currentProfile.originalConfName) != SDCERR.SDCERR_SUCCESS)
            {
                MessageBox.Show(Program.GetString("ERROR"), Program.GetString("ERROR"));
                return;
            }
            this._currentProfile.SetProfileModified(false);
            ProfileManager.Instance.RefreshConfigs();
            PopulateProfileComboBox(ref this._profileComboBox);
        }

        /// <summary>
        /// Renames the stored profile only; unsaved edits stay in the current profile.
        /// </summary>
        public void RenameProfile()
        {
            string profileName = this._currentProfile.getName();
            using (TextInputWindow nameInput = new TextInputWindow(Program.GetString("WARN_UNIQUE_NAME"), profileName, new ProfileNameValidation()))
            {
                if (nameInput.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                nameInput.GetEditBoxText(ref profileName);
            }

            SDCConfig config = new SDCConfig();
            SDK.GetConfig(this._currentProfile.originalConfName, ref config);
            config.configName = profileName;
            if (SDK.ModifyConfig(this._currentProfile.originalConfName, ref config) != SDCERR.SDCERR_SUCCESS)
            {
                MessageBox.Show(Program.GetString("ERROR"), Program.GetString("ERROR"));
                return;
            }
            this._currentProfile.setName(profileName);
            this._currentProfile.originalConfName = profileName;
            this._profileComboBox.Items[this._profileComboBox.SelectedIndex] = profileName;
        }

        /// <summary>
        /// Validates the security settings (Profile shows what is wrong), converts them to the
        /// SDK types with the credentials and writes the profile to the radio. The third-party
        /// config has only the Advanced settings.
        /// </summary>
        public bool SaveProfile()
        {
            Profile profile = this._currentProfile;
            if (profile.getName().Equals(Properties.Resources.THIRDPARTYCONFIG))
            {
                SDC3rdPartyConfig thirdPartyConfig = new SDC3rdPartyConfig();
                GlobalSetting.Instance.getThirdPartyConfig(ref thirdPartyConfig);
                thirdPartyConfig.clientName = profile.getClientName();
                thirdPartyConfig.txPower = profile.getTxPower();
                thirdPartyConfig.powerSave = profile.getPowerSave();
                thirdPartyConfig.radioMode = profile.getRadioMode();
                if (!GlobalSetting.Instance.saveThirdPartyConfig(ref thirdPartyConfig))
                {
                    return false;
                }
            }
            else
            {
                if (!profile.ValidateProfileSecuritySettings() || !profile.SecurityTypes2TaldaviaTypes())
                {
                    return false;
                }
                if (SDK.ModifyConfig(profile.originalConfName, ref profile.config) != SDCERR.SDCERR_SUCCESS)
                {
                    MessageBox.Show(Program.GetString("ERROR"), Program.GetString("ERROR"));
                    return false;
                }
            }
            profile.SetProfileModified(false);
            return true;
        }

        #endregion

        #region General tab

        /// <summary>
        /// Keeps the General tab's boxes and lists the WPA and authentication choices in the
        /// order of WPA_TYPE and AUTHENTICATION_TYPE, so an index is the enum value.
        /// </summary>
        public void SetSecurityComboBox(ComboBox wpaComboBox, ComboBox encryptionComboBox, ComboBox authenticationComboBox)
        {
            this._wpaComboBox = wpaComboBox;
            this._encryptionComboBox = encryptionComboBox;
            this._authenticationComboBox = authenticationComboBox;

            this._wpaComboBox.Items.Clear();
            this._wpaComboBox.Items.Add(Program.GetString("NONE"));
            this._wpaComboBox.Items.Add(Program.GetString("WPA"));
            this._wpaComboBox.Items.Add(Program.GetString("WPA2"));
            this._wpaComboBox.Items.Add(Program.GetString("CCKM"));

            this._authenticationComboBox.Items.Clear();
            this._authenticationComboBox.Items.Add(Program.GetString("NONE"));
            this._authenticationComboBox.Items.Add(Program.GetString("PSK"));
            this._authenticationComboBox.Items.Add(Program.GetString("LEAP"));
            this._authenticationComboBox.Items.Add(Program.GetString("EAP_FAST"));
            this._authenticationComboBox.Items.Add(Program.GetString("PEAP_MSCHAP"));
            this._authenticationComboBox.Items.Add(Program.GetString("PEAP_GTC"));
            this._authenticationComboBox.Items.Add(Program.GetString("EAP_TLS"));
            this._authenticationComboBox.Items.Add(Program.GetString("EAP_TTLS"));
            this._authenticationComboBox.Items.Add(Program.GetString("PEAP_TLS"));
        }

        public void GetSSID(TextBox ssidTextBox)
        {
            ssidTextBox.Text = this._currentProfile.getSSID();
        }

        public void SetSSID(string ssid)
        {
            this._currentProfile.setSSID(ssid);
        }

        /// <summary>
        /// The authentication box is cleared first so that its handler always runs and shows
        /// the current profile's credential panel, even when the index stays the same.
        /// </summary>
        public void InitializeSecurityComboBoxes()
        {
            this._wpaComboBox.SelectedIndex = (int)this._currentProfile.getWPAType();
            this._encryptionComboBox.SelectedIndex = (int)this._currentProfile.getEncryptionType();
            this._authenticationComboBox.SelectedIndex = -1;
            this._authenticationComboBox.SelectedIndex = (int)this._currentProfile.getAuthenticationType();
        }

        public void SetWpaComboBoxSelection()
        {
            if (this._wpaComboBox.SelectedIndex >= 0)
            {
                this._currentProfile.SetWPAType((WPA_TYPE)this._wpaComboBox.SelectedIndex);
            }
        }

        public void SetEncryptionComboBoxSelection()
        {
            if (this._encryptionComboBox.SelectedIndex >= 0)
            {
                this._currentProfile.SetEncryptionType((ENCRYPTION_TYPE)this._encryptionComboBox.SelectedIndex);
            }
        }

        public AUTHENTICATION_TYPE SetAuthenticationComboBoxSelection()
        {
            if (this._authenticationComboBox.SelectedIndex >= 0)
            {
                this._currentProfile.SetAuthenticationType((AUTHENTICATION_TYPE)this._authenticationComboBox.SelectedIndex);
            }
            return this._currentProfile.getAuthenticationType();
        }

        public bool IsStaticWep()
        {
            return this._currentProfile.getEncryptionType() == ENCRYPTION_TYPE.WEP
                && this._currentProfile.getAuthenticationType() == AUTHENTICATION_TYPE.NONE;
        }

        #endregion

        #region Credential panels

        /// <summary>
        /// Stored secrets are shown as the mask, which the Profile setters ignore. Filling the
        /// boxes writes their text straight back; the modified state is kept as it was.
        /// </summary>
        private string MaskedSecret(string secret)
        {
            return (secret.Length > 0) ? Program.GetString("PASSPHRASE_MASK") : "";
        }

        public bool HasPskPassword()
        {
            return this._currentProfile.getPSKPassword().Length > 0;
        }

        public void setPSKPassword(string password)
        {
            this._currentProfile.setPSKPassword(password);
        }

        public void PopulateLeapControl(TextBox userNameTextBox, TextBox passwordTextBox)
        {
            bool modified = this._currentProfile.IsProfileModified();
            userNameTextBox.Text = this._currentProfile.getEapUserName();
            passwordTextBox.Text = MaskedSecret(this._currentProfile.getEapUserPassword());
            this._currentProfile.SetProfileModified(modified);
        }

        public void PopulateEapFastControl(TextBox userNameTextBox, TextBox passwordTextBox, TextBox pacFileTextBox, TextBox pacPasswordTextBox)
        {
            bool modified = this._currentProfile.IsProfileModified();
            userNameTextBox.Text = this._currentProfile.getEapUserName();
            passwordTextBox.Text = MaskedSecret(this._currentProfile.getEapUserPassword());
            pacFileTextBox.Text = this._currentProfile.getEapPacFileName();
            pacPasswordTextBox.Text = MaskedSecret(this._currentProfile.getEapPacFilePassword());
            this._currentProfile.SetProfileModified(modified);
        }

        public void PopulateEapUserPasswordControl(TextBox userNameTextBox, TextBox passwordTextBox, TextBox caCertTextBox)
        {
            bool modified = this._currentProfile.IsProfileModified();
            userNameTextBox.Text = this._currentProfile.getEapUserName();
            passwordTextBox.Text = MaskedSecret(this._currentProfile.getEapUserPassword());
            this._currentProfile.caCertString = CertificatesFormBase.FindCertificateName(this._currentProfile.GetCaCertLocation(), this._currentProfile.GetCaCert());
            caCertTextBox.Text = this._currentProfile.caCertString;
            this._currentProfile.SetProfileModified(modified);
        }

        /// <summary>
        /// A stored user certificate is one chosen from the store (NVRAM to the Profile).
        /// </summary>
        public void PopulateEapUserCertControl(TextBox userNameTextBox, TextBox userCertTextBox, TextBox caCertTextBox)
        {
            bool modified = this._currentProfile.IsProfileModified();
            userNameTextBox.Text = this._currentProfile.getEapUserName();
            userCertTextBox.Text = CertificatesFormBase.FindCertificateName(CERTLOCATION.CL_SELECTCERT, this._currentProfile.userCert);
            this._currentProfile.caCertString = CertificatesFormBase.FindCertificateName(this._currentProfile.GetCaCertLocation(), this._currentProfile.GetCaCert());
            caCertTextBox.Text = this._currentProfile.caCertString;
            this._currentProfile.SetProfileModified(modified);
        }

        public void SetEapUserName(string userName)
        {
            this._currentProfile.setEapUserName(userName);
        }

        public void SetEapUserPassword(string password)
        {
            this._currentProfile.setEapUserPassword(password);
        }

        public void SetEapFastPacFileName(string fileName)
        {
            this._currentProfile.setEapPacFileName(fileName);
        }

        public void SetEapFastPacFilePassword(string password)
        {
            this._currentProfile.setEapPacFilePassword(password);
        }

        /// <summary>
        /// Opens the certificate picker on the CA certificate; OK stores its choice in the
        /// current profile and shows its name.
        /// </summary>
        public void SelectCaCert(TextBox caCertTextBox)
        {
            using (CertificatesFormPortrait certificatesForm = new CertificatesFormPortrait(CertificateFormTag.CA_CERT_ITEM, this._currentProfile.GetCaCertLocation(), this._currentProfile.caCertString))
            {
                if (certificatesForm.ShowDialog() == DialogResult.OK)
                {
                    this._currentProfile.SetCaCertLocation(certificatesForm.GetCertificateLocation());
                    this._currentProfile.SetCaCert(certificatesForm.GetCertificate());
                    this._currentProfile.caCertString = certificatesForm.GetCertificateName();
                    caCertTextBox.Text = this._currentProfile.caCertString;
                }
            }
        }

        public void SelectUserCert(TextBox userCertTextBox)
        {
            using (CertificatesFormPortrait certificatesForm = new CertificatesFormPortrait(CertificateFormTag.USER_CERT_ITEM, this._currentProfile.GetUserCertLocation(), ""))
            {
                if (certificatesForm.ShowDialog() == DialogResult.OK)
                {
                    this._currentProfile.SetUserCert(certificatesForm.GetCertificate());
                    userCertTextBox.Text = certificatesForm.GetCertificateName();
                }
            }
        }

        public void PopulateWepControl(ComboBox keyIndexComboBox, TextBox wepKeyTextBox)
        {
            bool modified = this._currentProfile.IsProfileModified();
            int txKey = 0;
            string wepKey = this._currentProfile.getWepKey(ref txKey);
            keyIndexComboBox.SelectedIndex = txKey - 1;
            wepKeyTextBox.Text = MaskedSecret(wepKey);
            this._currentProfile.SetProfileModified(modified);
        }

        public void SetWepKeyIndex(int keyIndex)
        {
            this._currentProfile.SetWepKeyIndex(keyIndex);
        }

        public void SetWepKey(string wepKey)
        {
            this._currentProfile.SetWepKey(wepKey);
        }

        #endregion
    }
}

/*
 * Lays out a profile's general settings: the network name, three security combo boxes, and a stack
 * of security input panels of which at most one is visible at a time. Every read and write of
 * settings goes through the shared ProfileUIManager, and the handlers wired in InitializeComponent
 * only forward to it. A caller must run SetupInstanceManagers first, assign the four EAP panel
 * fields, and then call SetupLayout and PopulateSettings. After that, changes to the
 * authentication or encryption choice call DisplaySecurityInputControl or toggle the WEP panel,
 * which decides which panel is shown.
 */
using LCMManaged.Util;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LCMManaged
{
    public partial class ProfileGeneralControlBase : UserControl
    {
        /// <summary>
        /// Shared singleton that holds the profile being edited; it is null until
        /// SetupInstanceManagers runs.
        /// </summary>
        private ProfileUIManager _profileUIManager;
        /// <summary>
        /// The four EAP panels are not created in this class; they must be set before SetupLayout,
        /// which adds them and sets their Location.
        /// </summary>
        protected EapLeapControlBase eapLeapControl;
        protected EapFastUserControlBase eapFastControl;
        protected EapUserCertControlBase eapUseCertControl;
        protected EapUserPasswordControlBase eapUserPasswordControl;
        private pskInputControl pskInputControl;
        private WepInputControl wepInputControl;

        public ProfileGeneralControlBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Must run before SetupLayout, PopulateSettings or any text or selection change, since all
        /// of these use _profileUIManager.
        /// </summary>
        protected void SetupInstanceManagers()
        {
            _profileUIManager = ProfileUIManager.Instance;
        }

        /// <summary>
        /// The parameters, not the fields of the same names, are the combo boxes handed to the
        /// manager.
        /// </summary>
        protected void SetupLayout(ComboBox wpaComboBox, ComboBox encryptionComboBox, ComboBox authenticationComboBox)
        {
            pskInputControl = new pskInputControl(Color.Silver);
            wepInputControl = new WepInputControl(Color.Silver);

            // Panels start just below the authentication row; for example, a combo box at Y 90
            // with a label 20 high puts them at 110.
            int securityPanelTop = authenticationComboBox.Location.Y + authenticationLabel.Size.Height;

            // All six panels share one position, so they overlap, and DisplaySecurityInputControl
            // keeps at most one visible.
            Controls.Add(eapLeapControl);
            eapLeapControl.Location = new Point(0, securityPanelTop);
            Controls.Add(eapFastControl);
            eapFastControl.Location = new Point(0, securityPanelTop);
            Controls.Add(eapUseCertControl);
            eapUseCertControl.Location = new Point(0, securityPanelTop);
            Controls.Add(eapUserPasswordControl);
            eapUserPasswordControl.Location = new Point(0, securityPanelTop);
            Controls.Add(pskInputControl);
            // PSK and WEP panels are stretched to this control's current width, so the control
            // should be sized before this call.
            pskInputControl.Size = new Size(this.Size.Width, pskInputControl.Size.Height);
            pskInputControl.Location = new Point(0, securityPanelTop);
            Controls.Add(wepInputControl);
            wepInputControl.Size = new Size(this.Size.Width, wepInputControl.Size.Height);
            wepInputControl.Location = new Point(0, securityPanelTop);

            // The manager keeps these combo boxes and reads their selections in the
            // Set...Selection calls below.
            _profileUIManager.SetSecurityComboBox(wpaComboBox, encryptionComboBox, authenticationComboBox);

            this.Dock = DockStyle.Fill;

        }

        /// <summary>
        /// Items are appended in order, so encryption indices 0 to 3 are None, TKIP/AES, AES and
        /// WEP; each call appends them again.
        /// </summary>
        protected void InitializeMUIStrings()
        {
            ssidLabel.Text = Program.GetString("NETWORK_STR");
            wpaLabel.Text = Program.GetString("WPA");
            encryptionLabel.Text = Program.GetString("ENCRYPTION");
            authenticationLabel.Text = Program.GetString("AUTHENTICATION");
            encryptionComboBox.Items.Add(Program.GetString("NONE"));
            encryptionComboBox.Items.Add(Program.GetString("TKIP_AES"));
            encryptionComboBox.Items.Add(Program.GetString("AES"));
            encryptionComboBox.Items.Add(Program.GetString("WEP"));
        }

        public void PopulateSettings()
        {
            _profileUIManager.GetSSID(ssidTextBox);
            _profileUIManager.InitializeSecurityComboBoxes();
        }


        /// <summary>
        /// Each keystroke writes the whole current text to the manager.
        /// </summary>
        private void ssidTextBox_TextChanged(object sender, EventArgs e)
        {
            _profileUIManager.SetSSID(ssidTextBox.Text);
        }

        private void wpaComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            _profileUIManager.SetWpaComboBoxSelection();
        }

        private void encryptionComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The manager records the new choice first, so IsStaticWep answers for that choice.
            _profileUIManager.SetEncryptionComboBoxSelection();

            if (_profileUIManager.IsStaticWep())
            {
                wepInputControl.PopulateWepControls();
                wepInputControl.Show();
            }
            else
            {
                wepInputControl.Hide();

            }
        }

        private void authenticationComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The manager stores the selection and returns the authentication type, which picks
            // the panel to show.
            DisplaySecurityInputControl(
                _profileUIManager.SetAuthenticationComboBoxSelection());
        }

        public void DisplaySecurityInputControl(AUTHENTICATION_TYPE authenticationType)
        {
            // WEP is hidden up front so that only the NONE case can show it again.
            wepInputControl.Hide();

            switch (authenticationType)
            {
                case AUTHENTICATION_TYPE.NONE:
                    eapLeapControl.Hide();
                    eapFastControl.Hide();
                    eapUseCertControl.Hide();
                    eapUserPasswordControl.Hide();
                    pskInputControl.Hide();
                    // With no authentication, static WEP is the only case that still needs key
                    // input.
                    if (_profileUIManager.IsStaticWep())
                    {
                        wepInputControl.PopulateWepControls();
                        wepInputControl.Show();
                    }
                    break;
                case AUTHENTICATION_TYPE.LEAP:
                    eapLeapControl.Show();
                    eapFastControl.Hide();
                    eapUseCertControl.Hide();
                    eapUserPasswordControl.Hide();
                    pskInputControl.Hide();
                    eapLeapControl.PopulateLeapControls();
                    break;
                case AUTHENTICATION_TYPE.EAPFAST:
                    eapLeapControl.Hide();
                    eapFastControl.Show();
                    eapUseCertControl.Hide();
                    eapUserPasswordControl.Hide();
                    pskInputControl.Hide();
                    eapFastControl.PopulateEapFastControls();
                    break;
                // These three methods share the user-password panel.
                case AUTHENTICATION_TYPE.PEAPMSCHAP:
                case AUTHENTICATION_TYPE.PEAPGTC:
                case AUTHENTICATION_TYPE.EAPTTLS:
                    eapLeapControl.Hide();
                    eapFastControl.Hide();
                    eapUseCertControl.Hide();
                    eapUserPasswordControl.Show();
                    pskInputControl.Hide();
                    eapUserPasswordControl.PopulateEapUserPasswordControls();
                    break;
                // Both TLS methods share the certificate panel.
                case AUTHENTICATION_TYPE.EAPTLS:
                case AUTHENTICATION_TYPE.PEAPTLS:
                    eapLeapControl.Hide();
                    eapFastControl.Hide();
                    eapUseCertControl.Show();
                    eapUserPasswordControl.Hide();
                    pskInputControl.Hide();
                    eapUseCertControl.PopulateEapUserCertControls();
                    break;
                case AUTHENTICATION_TYPE.PSK:
                    eapLeapControl.Hide();
                    eapFastControl.Hide();
                    eapUseCertControl.Hide();
                    eapUserPasswordControl.Hide();
                    pskInputControl.Show();
                    pskInputControl.PopulatePSKControls();
                    break;
                // An unknown type hides only the WEP panel and leaves the other panels as they
                // were.
                default:
                    break;
            }
        }
    }
}

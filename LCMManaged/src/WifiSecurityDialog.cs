/*
 * Collects the credential a scanned network's security type needs and saves it into a stored radio
 * profile. The constructor maps the security type to one of three input kinds. That kind then
 * decides the prompt texts, whether the user name row shows, and which Profile setters run on OK.
 * On OK the entries go into a Profile built from _config and must pass
 * SecurityTypes2TaldaviaTypes. The result is then saved under configName with SDK.ModifyConfig,
 * and the dialog closes with OK only if both steps succeed.
 */
namespace LCMManaged
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Taldavia.WIFI;

    /// <summary>
    /// Asks for what a scanned network's security type needs (a PSK, a WEP key, or an EAP user
    /// name and password) and stores it with the profile just added for that network.
    /// </summary>
    public class WifiSecurityDialog : Form
    {
        /// <summary>
        /// Which credential the dialog asks for. It is set once in the constructor and read by the
        /// text setup and by the OK handler.
        /// </summary>
        private enum SecurityInput
        {
            PSK,
            WEP_KEY,
            EAP_USER
        }

        private IContainer components;
        private Label infoLabel;
        private Label userLabel;
        private TextBox userTextBox;
        private Label passwordLabel;
        private TextBox passwordTextBox;
        private Button okButton;
        private Button cancelButton;
        private LayoutManager.LayoutControl _securityDialogLayoutManagerControl;

        private SDK.SDCConfig _config;
        private SecurityInput _securityInput;

        /// <summary>
        /// Because config is passed by ref, the caller's config also receives wepType.
        /// </summary>
        public WifiSecurityDialog(ref SDK.SDCConfig config, SDK.WEPTYPE wepType)
        {
            // The controls must exist before the texts and the visibility below are set on them.
            this.InitializeComponent();

            // The profile takes the scanned security type; the credentials complete it.
            config.wepType = wepType;
            this._config = config;

            // For example, WEPTYPE_WPA2PSK_AES selects PSK, WEPTYPE_OPEN_KEY selects WEP_KEY, and
            // any value not listed falls to EAP_USER.
            switch (wepType)
            {
                case SDK.WEPTYPE.WEPTYPE_WPAPSK_TKIP:
                case SDK.WEPTYPE.WEPTYPE_WPAPSK_AES:
                case SDK.WEPTYPE.WEPTYPE_WPA2PSK_TKIP:
                case SDK.WEPTYPE.WEPTYPE_WPA2PSK_AES:
                    this._securityInput = SecurityInput.PSK;
                    break;
                case SDK.WEPTYPE.WEPTYPE_OPEN_KEY:
                    this._securityInput = SecurityInput.WEP_KEY;
                    break;
                default:
                    // 802.1X types (WPA, WPA2, CCKM and dynamic WEP)
                    this._securityInput = SecurityInput.EAP_USER;
                    break;
            }

            // This must run after _securityInput and _config are set, because the prompt depends
            // on the first and the title shows the second's SSID.
            this.InitializeMUIStrings();
            // Only the EAP types ask for a user name.
            this.userLabel.Visible = this.userTextBox.Visible = (this._securityInput == SecurityInput.EAP_USER);

            // On Windows Mobile the form gets an empty menu. Elsewhere a fixed dialog border
            // replaces the None set in InitializeComponent.
            if (Program.IsWindowsMobile())
            {
                this.Menu = new MainMenu();
            }
            else
            {
                this.FormBorderStyle = FormBorderStyle.FixedDialog;
            }
            this.MaximizeBox = Program.ShowMaxButton();
            this.MinimizeBox = Program.ShowMinButton();
            // The layout control is built after the designer's controls exist, because the whole
            // form is handed to AddControlsToLayout.
            this._securityDialogLayoutManagerControl = new LayoutManager.LayoutControl(new LayoutManager.RubberLayout());
            this._securityDialogLayoutManagerControl.Dock = DockStyle.Fill;
            base.Controls.Add(this._securityDialogLayoutManagerControl);
            this._securityDialogLayoutManagerControl.AddControlsToLayout(this);
            Program.SetWindowSize(this);
            Program.SetWindowLocation(this);
            Program.ChangeFontHeight(this);
        }

        private void InitializeMUIStrings()
        {
            this.okButton.Text = Program.GetString("OK");
            this.cancelButton.Text = Program.GetString("CANCEL");
            this.userLabel.Text = Program.GetString("USER_NAME") + ":";
            // The title joins the SECURITY string, " - " and the network's SSID.
            this.Text = Program.GetString("SECURITY") + " - " + this._config.SSID;
            switch (this._securityInput)
            {
                case SecurityInput.PSK:
                    this.infoLabel.Text = Program.GetString("INFO_PSK_8_AND_64");
                    this.passwordLabel.Text = Program.GetString("PSK") + ":";
                    break;
                case SecurityInput.WEP_KEY:
                    this.infoLabel.Text = Program.GetString("INFO_WEP_LENGTH_VALUES");
                    this.passwordLabel.Text = Program.GetString("WEP_KEY") + ":";
                    break;
                default:
                    this.infoLabel.Text = Program.GetString("INFO_ENTER_USER_PASSWORD");
                    this.passwordLabel.Text = Program.GetString("PASSWORD") + ":";
                    break;
            }
        }

        /// <summary>
        /// _config is replaced by profile.config only after validation passes, and the profile is
        /// saved only after that.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            Profile profile = new Profile(this._config);
            switch (this._securityInput)
            {
                case SecurityInput.PSK:
                    profile.setPSKPassword(this.passwordTextBox.Text);
                    break;
                case SecurityInput.WEP_KEY:
                    // A WEP key is stored as key index 1.
                    profile.SetWepKeyIndex(1);
                    profile.SetWepKey(this.passwordTextBox.Text);
                    break;
                default:
                    profile.setEapUserName(this.userTextBox.Text);
                    profile.setEapUserPassword(this.passwordTextBox.Text);
                    // The EAP path sets PEAPMSCHAP as the authentication type whatever the network
                    // offers.
                    profile.SetAuthenticationType(AUTHENTICATION_TYPE.PEAPMSCHAP);
                    break;
            }

            // An invalid key or PSK has already been reported; the dialog stays open for another
            // try.
            if (!profile.SecurityTypes2TaldaviaTypes())
            {
                return;
            }
            this._config = profile.config;
            // If the save fails, an error is shown and the dialog stays open. _config already
            // holds the converted settings, so the next press starts from them.
            if (SDK.ModifyConfig(this._config.configName, ref this._config) != SDK.SDCERR.SUCCESS)
            {
                MessageBox.Show(Program.GetString("ERR_FAILED_ADD_PROFILE"), Program.GetString("ERROR"));
                return;
            }
            // Setting DialogResult before Close is how the caller learns the profile was saved.
            base.DialogResult = DialogResult.OK;
            base.Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            base.DialogResult = DialogResult.Cancel;
            base.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places the controls at fixed positions in a 320 by 220 client area scaled from 96 DPI.
        /// The password box masks input with '*' and accepts at most 64 characters.
        /// InitializeMUIStrings overwrites the English button and title texts set here.
        /// </summary>
        private void InitializeComponent()
        {
            this.infoLabel = new Label();
            this.userLabel = new Label();
            this.userTextBox = new TextBox();
            this.passwordLabel = new Label();
            this.passwordTextBox = new TextBox();
            this.okButton = new Button();
            this.cancelButton = new Button();
            base.SuspendLayout();
            this.infoLabel.Location = new Point(3, 3);
            this.infoLabel.Name = "infoLabel";
            this.infoLabel.Size = new Size(314, 40);
            this.userLabel.Location = new Point(3, 49);
            this.userLabel.Name = "userLabel";
            this.userLabel.Size = new Size(100, 19);
            this.userLabel.TextAlign = ContentAlignment.TopRight;
            this.userTextBox.Location = new Point(109, 49);
            this.userTextBox.Name = "userTextBox";
            this.userTextBox.Size = new Size(208, 23);
            this.userTextBox.TabIndex = 0;
            this.passwordLabel.Location = new Point(3, 78);
            this.passwordLabel.Name = "passwordLabel";
            this.passwordLabel.Size = new Size(100, 19);
            this.passwordLabel.TextAlign = ContentAlignment.TopRight;
            this.passwordTextBox.Location = new Point(109, 78);
            this.passwordTextBox.MaxLength = 64;
            this.passwordTextBox.Name = "passwordTextBox";
            this.passwordTextBox.PasswordChar = '*';
            this.passwordTextBox.Size = new Size(208, 23);
            this.passwordTextBox.TabIndex = 1;
            this.okButton.Location = new Point(234, 192);
            this.okButton.Name = "okButton";
            this.okButton.Size = new Size(83, 25);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.Click += new EventHandler(this.okButton_Click);
            this.cancelButton.Location = new Point(145, 192);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new Size(83, 25);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.ClientSize = new Size(320, 220);
            base.Controls.Add(this.infoLabel);
            base.Controls.Add(this.userLabel);
            base.Controls.Add(this.userTextBox);
            base.Controls.Add(this.passwordLabel);
            base.Controls.Add(this.passwordTextBox);
            base.Controls.Add(this.okButton);
            base.Controls.Add(this.cancelButton);
            base.FormBorderStyle = FormBorderStyle.None;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "WifiSecurityDialog";
            this.Text = "Security";
            base.ResumeLayout(false);
        }
    }
}

/*
 * Lays out the General tab for wide screens: the SSID box across the top row, the WPA and
 * encryption boxes side by side below it and authentication on the third row. The constructor then
 * adds the credential panels and hands the three security boxes to the inherited setup.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LCMManaged
{
    /// <summary>
    /// Landscape layout of the General tab: SSID, the three security boxes and, below them, the
    /// credential panel of the chosen authentication.
    /// </summary>
    public class ProfileGeneralControlLandscape : ProfileGeneralControlBase
    {
        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ssidLabel
            // 
            this.ssidLabel.BackColor = System.Drawing.Color.Silver;
            this.ssidLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.ssidLabel.Location = new System.Drawing.Point(3, 0);
            this.ssidLabel.Size = new System.Drawing.Size(66, 23);
            this.ssidLabel.Text = "Network";
            this.ssidLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ssidTextBox
            // 
            this.ssidTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ssidTextBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.ssidTextBox.Location = new System.Drawing.Point(72, 0);
            this.ssidTextBox.MaxLength = 32;
            this.ssidTextBox.Size = new System.Drawing.Size(237, 23);
            this.ssidTextBox.TabIndex = 0;
            // 
            // wpaLabel
            // 
            this.wpaLabel.BackColor = System.Drawing.Color.Silver;
            this.wpaLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.wpaLabel.Location = new System.Drawing.Point(3, 23);
            this.wpaLabel.Size = new System.Drawing.Size(66, 23);
            this.wpaLabel.Text = "WPA";
            this.wpaLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // wpaComboBox
            // 
            this.wpaComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.wpaComboBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.wpaComboBox.Location = new System.Drawing.Point(72, 23);
            this.wpaComboBox.Size = new System.Drawing.Size(80, 23);
            this.wpaComboBox.TabIndex = 1;
            // 
            // encryptionLabel
            // 
            this.encryptionLabel.BackColor = System.Drawing.Color.Silver;
            this.encryptionLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.encryptionLabel.Location = new System.Drawing.Point(156, 23);
            this.encryptionLabel.Size = new System.Drawing.Size(70, 23);
            this.encryptionLabel.Text = "Encryption";
            this.encryptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // encryptionComboBox
            // 
            this.encryptionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.encryptionComboBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.encryptionComboBox.Location = new System.Drawing.Point(229, 23);
            this.encryptionComboBox.Size = new System.Drawing.Size(80, 23);
            this.encryptionComboBox.TabIndex = 2;
            // 
            // authenticationLabel
            // 
            this.authenticationLabel.BackColor = System.Drawing.Color.Silver;
            this.authenticationLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.authenticationLabel.Location = new System.Drawing.Point(3, 46);
            this.authenticationLabel.Size = new System.Drawing.Size(100, 23);
            this.authenticationLabel.Text = "Authentication";
            this.authenticationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // authenticationComboBox
            // 
            this.authenticationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.authenticationComboBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.authenticationComboBox.Location = new System.Drawing.Point(106, 46);
            this.authenticationComboBox.Size = new System.Drawing.Size(203, 23);
            this.authenticationComboBox.TabIndex = 3;
            // 
            // ProfileGeneralControlLandscape
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Silver;
            this.Controls.Add(this.ssidLabel);
            this.Controls.Add(this.ssidTextBox);
            this.Controls.Add(this.wpaLabel);
            this.Controls.Add(this.wpaComboBox);
            this.Controls.Add(this.encryptionLabel);
            this.Controls.Add(this.encryptionComboBox);
            this.Controls.Add(this.authenticationLabel);
            this.Controls.Add(this.authenticationComboBox);
            this.Name = "ProfileGeneralControlLandscape";
            this.Size = new System.Drawing.Size(312, 137);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// The credential panels are assigned before SetupLayout places them. There is no
        /// landscape LEAP panel, so the portrait one serves.
        /// </summary>
        public ProfileGeneralControlLandscape()
        {
            InitializeComponent();

            eapLeapControl = new EapLeapControlPortrait(Color.Silver);
            eapFastControl = new EapFastUserControlLandscape(Color.Silver);
            eapUseCertControl = new EapUserCertControlLandscape(Color.Silver);
            eapUserPasswordControl = new EapUserPasswordControlLandscape(Color.Silver);

            SetupInstanceManagers();
            InitializeMUIStrings();
            // This runs last, after the designer code has placed the boxes and all four panels
            // exist.
            SetupLayout(wpaComboBox, encryptionComboBox, authenticationComboBox);
        }
    }
}

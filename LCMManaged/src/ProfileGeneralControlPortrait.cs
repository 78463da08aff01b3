/*
 * Lays out the General tab for narrow screens, with one label and box per row in a 230-wide
 * control. The wider EAP-FAST and user/password panels are reused by moving their right-hand
 * column under the left one. This move has to finish before the inherited setup runs.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LCMManaged
{
    /// <summary>
    /// Portrait layout of the General tab: one row per setting, the credential panel of the
    /// chosen authentication below them.
    /// </summary>
    public class ProfileGeneralControlPortrait : ProfileGeneralControlBase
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
            this.ssidLabel.Location = new System.Drawing.Point(3, 3);
            this.ssidLabel.Size = new System.Drawing.Size(100, 23);
            this.ssidLabel.Text = "Network";
            this.ssidLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ssidTextBox
            // 
            this.ssidTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ssidTextBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.ssidTextBox.Location = new System.Drawing.Point(106, 3);
            this.ssidTextBox.MaxLength = 32;
            this.ssidTextBox.Size = new System.Drawing.Size(121, 23);
            this.ssidTextBox.TabIndex = 0;
            // 
            // wpaLabel
            // 
            this.wpaLabel.BackColor = System.Drawing.Color.Silver;
            this.wpaLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.wpaLabel.Location = new System.Drawing.Point(3, 29);
            this.wpaLabel.Size = new System.Drawing.Size(100, 23);
            this.wpaLabel.Text = "WPA";
            this.wpaLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // wpaComboBox
            // 
            this.wpaComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.wpaComboBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.wpaComboBox.Location = new System.Drawing.Point(106, 29);
            this.wpaComboBox.Size = new System.Drawing.Size(121, 23);
            this.wpaComboBox.TabIndex = 1;
            // 
            // encryptionLabel
            // 
            this.encryptionLabel.BackColor = System.Drawing.Color.Silver;
            this.encryptionLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.encryptionLabel.Location = new System.Drawing.Point(3, 55);
            this.encryptionLabel.Size = new System.Drawing.Size(100, 23);
            this.encryptionLabel.Text = "Encryption";
            this.encryptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // encryptionComboBox
            // 
            this.encryptionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.encryptionComboBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.encryptionComboBox.Location = new System.Drawing.Point(106, 55);
            this.encryptionComboBox.Size = new System.Drawing.Size(121, 23);
            this.encryptionComboBox.TabIndex = 2;
            // 
            // authenticationLabel
            // 
            this.authenticationLabel.BackColor = System.Drawing.Color.Silver;
            this.authenticationLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.authenticationLabel.Location = new System.Drawing.Point(3, 81);
            this.authenticationLabel.Size = new System.Drawing.Size(100, 23);
            this.authenticationLabel.Text = "Authentication";
            this.authenticationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // authenticationComboBox
            // 
            this.authenticationComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.authenticationComboBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.authenticationComboBox.Location = new System.Drawing.Point(106, 81);
            this.authenticationComboBox.Size = new System.Drawing.Size(121, 23);
            this.authenticationComboBox.TabIndex = 3;
            // 
            // ProfileGeneralControlPortrait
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
            this.Name = "ProfileGeneralControlPortrait";
            this.Size = new System.Drawing.Size(230, 211);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// The credential panels are assigned before SetupLayout places them. There are no
        /// portrait EAP-FAST and user/password panels, so the landscape ones serve, narrowed to
        /// this control's width with their right-hand fields moved below the others.
        /// </summary>
        public ProfileGeneralControlPortrait()
        {
            InitializeComponent();

            eapLeapControl = new EapLeapControlPortrait(Color.Silver);
            eapFastControl = new EapFastUserControlLandscape(Color.Silver);
            eapUseCertControl = new EapUserCertControlPortrait(Color.Silver);
            eapUserPasswordControl = new EapUserPasswordControlLandscape(Color.Silver);
            // Fields starting at x 134 or beyond form the EAP-FAST panel's right column; 200 is
            // the same threshold for the user/password panel.
            MoveRightFieldsBelow(eapFastControl, 134);
            MoveRightFieldsBelow(eapUserPasswordControl, 200);

            SetupInstanceManagers();
            InitializeMUIStrings();
            SetupLayout(wpaComboBox, encryptionComboBox, authenticationComboBox);
        }

        /// <summary>
        /// Moves the fields of the landscape panel that start at or right of rightColumnLeft to
        /// the left edge, two rows lower, and fits the panel to this width. The fields lie in
        /// panel1, the only child of the layout control that fills the panel.
        /// </summary>
        private void MoveRightFieldsBelow(Control eapControl, int rightColumnLeft)
        {
            foreach (Control field in eapControl.Controls[0].Controls[0].Controls)
            {
                if (field.Left >= rightColumnLeft)
                {
                    // For example, a field at (210, 26) with threshold 200 moves to (13, 74),
                    // keeping its offset inside the column.
                    field.Location = new Point(field.Left - rightColumnLeft + 3, field.Top + 48);
                }
            }
            // The panel grows by the same 48 pixels so that the moved fields stay inside it.
            eapControl.Size = new Size(this.Size.Width, eapControl.Size.Height + 48);
        }
    }
}

/*
 *  GlobalsCCXControl.cs
 * 
 *  Globals tab control for displaying and saving CCX settings.
 * 
 */

using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace LCMManaged
{
    /// <summary>
    /// CCX Globals Control.
    /// </summary>
    public class GlobalsCCXControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        private ComboBox authServerComboBox;
        private ComboBox ccxFeaturesComboBox;
        private Label ccxFeaturesLabel;
        private Label authServerLabel;
        private Label authTimeoutLabel;
        private Label ttlsInnerMethodLabel;
        private TextBox authTimeoutTextBox;
        private Label pmkCachingLabel;
        private Label certsPathLabel;
        private TextBox certsPathTextBox;
        private ComboBox pmkComboBox;
        private ComboBox ttlsComboBox;

        private GlobalSetting globalSettings;
        private string authTimeoutStr;

        /// <summary>
        /// Disposes the designer component container only when called from Dispose() rather than
        /// from a finalizer and the container exists, then lets UserControl release the child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays the form out as two columns: right-aligned labels at x 3 (156 wide) and editors at
        /// x 165 (140 wide), in rows at y 3, 29, 56, 84, 111 and 137. Event handlers are attached
        /// here, so any text or selection set afterwards in the constructor already reaches them.
        /// </summary>
        private void InitializeComponent()
        {
            this.authServerComboBox = new System.Windows.Forms.ComboBox();
            this.ccxFeaturesComboBox = new System.Windows.Forms.ComboBox();
            this.ccxFeaturesLabel = new System.Windows.Forms.Label();
            this.authServerLabel = new System.Windows.Forms.Label();
            this.authTimeoutLabel = new System.Windows.Forms.Label();
            this.ttlsInnerMethodLabel = new System.Windows.Forms.Label();
            this.authTimeoutTextBox = new System.Windows.Forms.TextBox();
            this.pmkCachingLabel = new System.Windows.Forms.Label();
            this.certsPathLabel = new System.Windows.Forms.Label();
            this.certsPathTextBox = new System.Windows.Forms.TextBox();
            this.pmkComboBox = new System.Windows.Forms.ComboBox();
            this.ttlsComboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // authServerComboBox
            // 
            this.authServerComboBox.Location = new System.Drawing.Point(165, 29);
            this.authServerComboBox.Name = "authServerComboBox";
            this.authServerComboBox.Size = new System.Drawing.Size(140, 23);
            this.authServerComboBox.TabIndex = 8;
            this.authServerComboBox.SelectedIndexChanged += new System.EventHandler(this.authServerComboBox_SelectedIndexChanged);
            // 
            // ccxFeaturesComboBox
            // 
            this.ccxFeaturesComboBox.Location = new System.Drawing.Point(165, 3);
            this.ccxFeaturesComboBox.Name = "ccxFeaturesComboBox";
            this.ccxFeaturesComboBox.Size = new System.Drawing.Size(140, 23);
            this.ccxFeaturesComboBox.TabIndex = 9;
            this.ccxFeaturesComboBox.SelectedIndexChanged += new System.EventHandler(this.ccxFeaturesComboBox_SelectedIndexChanged);
            // 
            // ccxFeaturesLabel
            // 
            this.ccxFeaturesLabel.Location = new System.Drawing.Point(3, 3);
            this.ccxFeaturesLabel.Name = "ccxFeaturesLabel";
            this.ccxFeaturesLabel.Size = new System.Drawing.Size(156, 19);
            this.ccxFeaturesLabel.Text = "CCX Features:";
            this.ccxFeaturesLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // authServerLabel
            // 
            this.authServerLabel.Location = new System.Drawing.Point(3, 29);
            this.authServerLabel.Name = "authServerLabel";
            this.authServerLabel.Size = new System.Drawing.Size(156, 19);
            this.authServerLabel.Text = "Auth Server:";
            this.authServerLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // authTimeoutLabel
            // 
            this.authTimeoutLabel.Location = new System.Drawing.Point(3, 56);
            this.authTimeoutLabel.Name = "authTimeoutLabel";
            this.authTimeoutLabel.Size = new System.Drawing.Size(156, 19);
            this.authTimeoutLabel.Text = "Auth Timeout(s):";
            this.authTimeoutLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ttlsInnerMethodLabel
            // 
            this.ttlsInnerMethodLabel.Location = new System.Drawing.Point(3, 137);
            this.ttlsInnerMethodLabel.Name = "ttlsInnerMethodLabel";
            this.ttlsInnerMethodLabel.Size = new System.Drawing.Size(156, 19);
            this.ttlsInnerMethodLabel.Text = "TTLS Inner Method:";
            this.ttlsInnerMethodLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // authTimeoutTextBox
            // 
            this.authTimeoutTextBox.Location = new System.Drawing.Point(165, 56);
            this.authTimeoutTextBox.Name = "authTimeoutTextBox";
            this.authTimeoutTextBox.Size = new System.Drawing.Size(140, 23);
            this.authTimeoutTextBox.TabIndex = 18;
            this.authTimeoutTextBox.TextChanged += new System.EventHandler(this.authTimeoutTextBox_TextChanged);
            // 
            // pmkCachingLabel
            // 
            this.pmkCachingLabel.Location = new System.Drawing.Point(3, 111);
            this.pmkCachingLabel.Name = "pmkCachingLabel";
            this.pmkCachingLabel.Size = new System.Drawing.Size(156, 19);
            this.pmkCachingLabel.Text = "PMK Caching:";
            this.pmkCachingLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // certsPathLabel
            // 
            this.certsPathLabel.Location = new System.Drawing.Point(3, 84);
            this.certsPathLabel.Name = "certsPathLabel";
            this.certsPathLabel.Size = new System.Drawing.Size(156, 19);
            this.certsPathLabel.Text = "Certs Path:";
            this.certsPathLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // certsPathTextBox
            // 
            this.certsPathTextBox.Location = new System.Drawing.Point(165, 84);
            this.certsPathTextBox.Name = "certsPathTextBox";
            this.certsPathTextBox.Size = new System.Drawing.Size(140, 23);
            this.certsPathTextBox.TabIndex = 23;
            this.certsPathTextBox.TextChanged += new System.EventHandler(this.certsPathTextBox_TextChanged);
            // 
            // pmkComboBox
            // 
            this.pmkComboBox.Location = new System.Drawing.Point(165, 111);
            this.pmkComboBox.Name = "pmkComboBox";
            this.pmkComboBox.Size = new System.Drawing.Size(140, 23);
            this.pmkComboBox.TabIndex = 24;
            this.pmkComboBox.SelectedIndexChanged += new System.EventHandler(this.pmkComboBox_SelectedIndexChanged);
            // 
            // ttlsComboBox
            // 
            this.ttlsComboBox.Location = new System.Drawing.Point(165, 137);
            this.ttlsComboBox.Name = "ttlsComboBox";
            this.ttlsComboBox.Size = new System.Drawing.Size(140, 23);
            this.ttlsComboBox.TabIndex = 25;
            this.ttlsComboBox.SelectedIndexChanged += new System.EventHandler(this.ttlsComboBox_SelectedIndexChanged);
            // 
            // GlobalsCCXControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Silver;
            this.Controls.Add(this.ttlsComboBox);
            this.Controls.Add(this.pmkComboBox);
            this.Controls.Add(this.certsPathTextBox);
            this.Controls.Add(this.certsPathLabel);
            this.Controls.Add(this.pmkCachingLabel);
            this.Controls.Add(this.authTimeoutTextBox);
            this.Controls.Add(this.ttlsInnerMethodLabel);
            this.Controls.Add(this.authTimeoutLabel);
            this.Controls.Add(this.authServerLabel);
            this.Controls.Add(this.ccxFeaturesLabel);
            this.Controls.Add(this.ccxFeaturesComboBox);
            this.Controls.Add(this.authServerComboBox);
            this.Name = "GlobalsCCXControl";
            this.Size = new System.Drawing.Size(320, 168);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Setup Globals Control during instantiation.
        /// Get CCX and other global settings to display
        /// and update.
        /// </summary>
        public GlobalsCCXControl()
        {
            // designer created method
            InitializeComponent();

            // setup the MUI strings
            InitializeMUIStrings();

            // resize controls as needed
            ResizeControls();

            // retrieve instance globals
            globalSettings = GlobalSetting.Instance;

            // populate the controls
            WifiGlobalsDialog.BuildListViewItem(authServerComboBox,
                                                GlobalItemTag.AUTH_SERVER_ITEM,
                                                (int)globalSettings.getAuthServer());

            // Each combo box is filled for its GlobalItemTag and given the current global value
            // cast to int.
            WifiGlobalsDialog.BuildListViewItem(ccxFeaturesComboBox,
                                                GlobalItemTag.CCX_FEATURES_ITEM,
                                                (int)globalSettings.getCCXFeatures());

            WifiGlobalsDialog.BuildListViewItem(pmkComboBox,
                                                GlobalItemTag.PMK_CACHE_ITEM,
                                                (int)globalSettings.getPMKCaching());

            WifiGlobalsDialog.BuildListViewItem(ttlsComboBox,
                                                GlobalItemTag.TTLS_INNER_ITEM,
                                                (int)globalSettings.getTTLSMethod());

            // Setting Text here raises authTimeoutTextBox_TextChanged, which writes the same
            // timeout back if it passes the numeric check. authTimeoutStr is seeded with that text
            // as the starting value for later checks.
            authTimeoutStr = authTimeoutTextBox.Text = globalSettings.getAuthTimeout().ToString();
            // Assigning the path also raises certsPathTextBox_TextChanged, which stores the value
            // just read back into the settings.
            certsPathTextBox.Text = globalSettings.getCertsPath().ToString();

        }


       

        /// <summary>
        /// Replaces the designer's English label text with localized strings. Each gets its colon
        /// suffix appended, and the timeout label gets a seconds unit.
        /// </summary>
        private void InitializeMUIStrings()
        {
            ccxFeaturesLabel.Text = Program.GetString("CCX_FEATURES") + ":";
            authServerLabel.Text = Program.GetString("AUTH_SERVER") + ":";
            authTimeoutLabel.Text = Program.GetString("AUTH_TIMEOUT") + "(s):";
            ttlsInnerMethodLabel.Text = Program.GetString("TTLS_METHOD") + ":";
            pmkCachingLabel.Text = Program.GetString("PMK_CACHING") + ":";
            certsPathLabel.Text = Program.GetString("CERTS_PATH") + ":";
        }


        /// <summary>
        /// Resize the label controls based on orientation.
        /// </summary>
        private void ResizeControls()
        {
            // Only label heights grow in portrait, leaving room for wrapped text while widths stay
            // 156. For example, the height 19 becomes 38 when doubled, or 28 when multiplied by
            // 1.5 (28.5 truncated by the int cast).
            if (Program.IsPortrait())
            {
                ccxFeaturesLabel.Size = new Size(ccxFeaturesLabel.Width, ccxFeaturesLabel.Height * 2);
                authTimeoutLabel.Size = new Size(authTimeoutLabel.Width, authTimeoutLabel.Height * 2);
                pmkCachingLabel.Size = new Size(pmkCachingLabel.Width, (int)(pmkCachingLabel.Height * 1.5));
                ttlsInnerMethodLabel.Size = new Size(ttlsInnerMethodLabel.Width, (int)(ttlsInnerMethodLabel.Height * 1.5));
            }
        }

        /// <summary>
        /// Update item changes based in selection.
        /// </summary>
        private void authServerComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The combo handlers all hand the changed box to
            // WifiGlobalsDialog.UpdateComboBoxSelectionChange rather than writing to
            // globalSettings themselves.
            WifiGlobalsDialog.UpdateComboBoxSelectionChange(authServerComboBox);
        }

        private void ccxFeaturesComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            WifiGlobalsDialog.UpdateComboBoxSelectionChange(ccxFeaturesComboBox);
        }

        private void certsPathTextBox_TextChanged(object sender, EventArgs e)
        {
            // The path is written to the shared settings on every edit, with no validation.
            globalSettings.setCertsPath(certsPathTextBox.Text);
        }

        private void pmkComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            WifiGlobalsDialog.UpdateComboBoxSelectionChange(pmkComboBox);
        }

        private void ttlsComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            WifiGlobalsDialog.UpdateComboBoxSelectionChange(ttlsComboBox);
        }

        private void authTimeoutTextBox_TextChanged(object sender, EventArgs e)
        {
            // authTimeoutStr is passed by reference so IsNumeric can read or replace the last
            // accepted text. The setting is only updated when the check passes. Text above
            // uint.MaxValue makes Convert.ToUInt32 throw an OverflowException.
            if (WifiGlobalsDialog.IsNumeric(authTimeoutTextBox, ref authTimeoutStr))
            {
                globalSettings.setAuthTimeout(Convert.ToUInt32(authTimeoutTextBox.Text));
            }
        }

    }
}

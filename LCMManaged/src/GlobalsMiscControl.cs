/*
 *  GlobalsMiscControl.cs
 * 
 *  Globals tab control for displaying and saving miscellaneous settings.
 * 
 */

using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace LCMManaged
{
    /// <summary>
    /// Misc Globals Control.
    /// </summary>
    public class GlobalsMiscControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        private Label wmeLabel;
        private ComboBox wmeComboBox;
        private Label txDiversityLabel;
        private ComboBox txDiversityComboBox;
        private Label rxDiversityLabel;
        private ComboBox rxDiversityComboBox;
        private Label fragThresholdLabel;
        private TextBox fragThresholdTextBox;
        private Label rtsThresholdLabel;
        private TextBox rtsThresholdTextBox;
        private Label ledLabel;
        private ComboBox ledComboBox;
        private Label trayIconLabel;
        private ComboBox trayIconComboBox;
        private Label adminPasswordLabel;
        private TextBox adminPasswordTextBox;
        private Label autoProfileLabel;
        private ComboBox autoProfileComboBox;
        private Button autoProfileButton;

        /// <summary>
        /// This is the same GlobalSetting singleton that the channel tab uses, so both tabs edit
        /// one object.
        /// </summary>
        private GlobalSetting globalSettings;
        /// <summary>
        /// Each holds the last accepted text for its threshold box. It is passed by ref to
        /// IsNumeric on every edit and set from the stored threshold in the constructor.
        /// </summary>
        private string fragThresholdStr;
        private string rtsThresholdStr;

        /// <summary>
        /// Releases the designer container only on an explicit Dispose. The base then releases the
        /// child controls.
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
        /// Rows run from y 3 down to the profiles button at 245. Its bottom edge at 245 + 23 = 268
        /// lies past the 168 pixel height, which is why AutoScroll is on. adminPasswordTextBox is
        /// the only input left without a handler here; resetAdminPasswordTextBox attaches it later.
        /// </summary>
        private void InitializeComponent()
        {
            this.wmeLabel = new System.Windows.Forms.Label();
            this.wmeComboBox = new System.Windows.Forms.ComboBox();
            this.txDiversityLabel = new System.Windows.Forms.Label();
            this.txDiversityComboBox = new System.Windows.Forms.ComboBox();
            this.rxDiversityLabel = new System.Windows.Forms.Label();
            this.rxDiversityComboBox = new System.Windows.Forms.ComboBox();
            this.fragThresholdLabel = new System.Windows.Forms.Label();
            this.fragThresholdTextBox = new System.Windows.Forms.TextBox();
            this.rtsThresholdLabel = new System.Windows.Forms.Label();
            this.rtsThresholdTextBox = new System.Windows.Forms.TextBox();
            this.ledLabel = new System.Windows.Forms.Label();
            this.ledComboBox = new System.Windows.Forms.ComboBox();
            this.trayIconLabel = new System.Windows.Forms.Label();
            this.trayIconComboBox = new System.Windows.Forms.ComboBox();
            this.adminPasswordLabel = new System.Windows.Forms.Label();
            this.adminPasswordTextBox = new System.Windows.Forms.TextBox();
            this.autoProfileLabel = new System.Windows.Forms.Label();
            this.autoProfileComboBox = new System.Windows.Forms.ComboBox();
            this.autoProfileButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // wmeLabel
            // 
            this.wmeLabel.Location = new System.Drawing.Point(3, 3);
            this.wmeLabel.Name = "wmeLabel";
            this.wmeLabel.Size = new System.Drawing.Size(156, 19);
            this.wmeLabel.Text = "WMM:";
            this.wmeLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // wmeComboBox
            // 
            this.wmeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.wmeComboBox.Location = new System.Drawing.Point(165, 3);
            this.wmeComboBox.Name = "wmeComboBox";
            this.wmeComboBox.Size = new System.Drawing.Size(135, 23);
            this.wmeComboBox.TabIndex = 1;
            this.wmeComboBox.SelectedIndexChanged += new System.EventHandler(this.wmeComboBox_SelectedIndexChanged);
            // 
            // txDiversityLabel
            // 
            this.txDiversityLabel.Location = new System.Drawing.Point(3, 29);
            this.txDiversityLabel.Name = "txDiversityLabel";
            this.txDiversityLabel.Size = new System.Drawing.Size(156, 19);
            this.txDiversityLabel.Text = "TX Diversity:";
            this.txDiversityLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // txDiversityComboBox
            // 
            this.txDiversityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.txDiversityComboBox.Location = new System.Drawing.Point(165, 29);
            this.txDiversityComboBox.Name = "txDiversityComboBox";
            this.txDiversityComboBox.Size = new System.Drawing.Size(135, 23);
            this.txDiversityComboBox.TabIndex = 2;
            this.txDiversityComboBox.SelectedIndexChanged += new System.EventHandler(this.txDiversityComboBox_SelectedIndexChanged);
            // 
            // rxDiversityLabel
            // 
            this.rxDiversityLabel.Location = new System.Drawing.Point(3, 56);
            this.rxDiversityLabel.Name = "rxDiversityLabel";
            this.rxDiversityLabel.Size = new System.Drawing.Size(156, 19);
            this.rxDiversityLabel.Text = "RX Diversity:";
            this.rxDiversityLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // rxDiversityComboBox
            // 
            this.rxDiversityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.rxDiversityComboBox.Location = new System.Drawing.Point(165, 56);
            this.rxDiversityComboBox.Name = "rxDiversityComboBox";
            this.rxDiversityComboBox.Size = new System.Drawing.Size(135, 23);
            this.rxDiversityComboBox.TabIndex = 3;
            this.rxDiversityComboBox.SelectedIndexChanged += new System.EventHandler(this.rxDiversityComboBox_SelectedIndexChanged);
            // 
            // fragThresholdLabel
            // 
            this.fragThresholdLabel.Location = new System.Drawing.Point(3, 84);
            this.fragThresholdLabel.Name = "fragThresholdLabel";
            this.fragThresholdLabel.Size = new System.Drawing.Size(156, 19);
            this.fragThresholdLabel.Text = "Frag Threshold:";
            this.fragThresholdLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // fragThresholdTextBox
            // 
            this.fragThresholdTextBox.Location = new System.Drawing.Point(165, 84);
            this.fragThresholdTextBox.Name = "fragThresholdTextBox";
            this.fragThresholdTextBox.Size = new System.Drawing.Size(135, 23);
            this.fragThresholdTextBox.TabIndex = 4;
            this.fragThresholdTextBox.TextChanged += new System.EventHandler(this.fragThresholdTextBox_TextChanged);
            // 
            // rtsThresholdLabel
            // 
            this.rtsThresholdLabel.Location = new System.Drawing.Point(3, 111);
            this.rtsThresholdLabel.Name = "rtsThresholdLabel";
            this.rtsThresholdLabel.Size = new System.Drawing.Size(156, 19);
            this.rtsThresholdLabel.Text = "RTS Threshold:";
            this.rtsThresholdLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // rtsThresholdTextBox
            // 
            this.rtsThresholdTextBox.Location = new System.Drawing.Point(165, 111);
            this.rtsThresholdTextBox.Name = "rtsThresholdTextBox";
            this.rtsThresholdTextBox.Size = new System.Drawing.Size(135, 23);
            this.rtsThresholdTextBox.TabIndex = 5;
            this.rtsThresholdTextBox.TextChanged += new System.EventHandler(this.rtsThresholdTextBox_TextChanged);
            // 
            // ledLabel
            // 
            this.ledLabel.Location = new System.Drawing.Point(3, 137);
            this.ledLabel.Name = "ledLabel";
            this.ledLabel.Size = new System.Drawing.Size(156, 19);
            this.ledLabel.Text = "LED:";
            this.ledLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // ledComboBox
            // 
            this.ledComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ledComboBox.Location = new System.Drawing.Point(165, 137);
            this.ledComboBox.Name = "ledComboBox";
            this.ledComboBox.Size = new System.Drawing.Size(135, 23);
            this.ledComboBox.TabIndex = 6;
            this.ledComboBox.SelectedIndexChanged += new System.EventHandler(this.ledComboBox_SelectedIndexChanged);
            // 
            // trayIconLabel
            // 
            this.trayIconLabel.Location = new System.Drawing.Point(3, 164);
            this.trayIconLabel.Name = "trayIconLabel";
            this.trayIconLabel.Size = new System.Drawing.Size(156, 19);
            this.trayIconLabel.Text = "Tray Icon:";
            this.trayIconLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // trayIconComboBox
            // 
            this.trayIconComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.trayIconComboBox.Location = new System.Drawing.Point(165, 164);
            this.trayIconComboBox.Name = "trayIconComboBox";
            this.trayIconComboBox.Size = new System.Drawing.Size(135, 23);
            this.trayIconComboBox.TabIndex = 7;
            this.trayIconComboBox.SelectedIndexChanged += new System.EventHandler(this.trayIconComboBox_SelectedIndexChanged);
            // 
            // adminPasswordLabel
            // 
            this.adminPasswordLabel.Location = new System.Drawing.Point(3, 191);
            this.adminPasswordLabel.Name = "adminPasswordLabel";
            this.adminPasswordLabel.Size = new System.Drawing.Size(156, 19);
            this.adminPasswordLabel.Text = "Admin Password:";
            this.adminPasswordLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // adminPasswordTextBox
            // 
            this.adminPasswordTextBox.Location = new System.Drawing.Point(165, 191);
            this.adminPasswordTextBox.MaxLength = 64;
            this.adminPasswordTextBox.Name = "adminPasswordTextBox";
            this.adminPasswordTextBox.PasswordChar = '*';
            this.adminPasswordTextBox.Size = new System.Drawing.Size(135, 23);
            this.adminPasswordTextBox.TabIndex = 8;
            // 
            // autoProfileLabel
            // 
            this.autoProfileLabel.Location = new System.Drawing.Point(3, 218);
            this.autoProfileLabel.Name = "autoProfileLabel";
            this.autoProfileLabel.Size = new System.Drawing.Size(156, 19);
            this.autoProfileLabel.Text = "Auto Profile:";
            this.autoProfileLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // autoProfileComboBox
            // 
            this.autoProfileComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.autoProfileComboBox.Location = new System.Drawing.Point(165, 218);
            this.autoProfileComboBox.Name = "autoProfileComboBox";
            this.autoProfileComboBox.Size = new System.Drawing.Size(135, 23);
            this.autoProfileComboBox.TabIndex = 9;
            this.autoProfileComboBox.SelectedIndexChanged += new System.EventHandler(this.autoProfileComboBox_SelectedIndexChanged);
            // 
            // autoProfileButton
            // 
            this.autoProfileButton.Location = new System.Drawing.Point(165, 245);
            this.autoProfileButton.Name = "autoProfileButton";
            this.autoProfileButton.Size = new System.Drawing.Size(135, 23);
            this.autoProfileButton.TabIndex = 10;
            this.autoProfileButton.Text = "Profiles...";
            this.autoProfileButton.Click += new System.EventHandler(this.autoProfileButton_Click);
            // 
            // GlobalsMiscControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.Silver;
            this.Controls.Add(this.autoProfileButton);
            this.Controls.Add(this.autoProfileComboBox);
            this.Controls.Add(this.autoProfileLabel);
            this.Controls.Add(this.adminPasswordTextBox);
            this.Controls.Add(this.adminPasswordLabel);
            this.Controls.Add(this.trayIconComboBox);
            this.Controls.Add(this.trayIconLabel);
            this.Controls.Add(this.ledComboBox);
            this.Controls.Add(this.ledLabel);
            this.Controls.Add(this.rtsThresholdTextBox);
            this.Controls.Add(this.rtsThresholdLabel);
            this.Controls.Add(this.fragThresholdTextBox);
            this.Controls.Add(this.fragThresholdLabel);
            this.Controls.Add(this.rxDiversityComboBox);
            this.Controls.Add(this.rxDiversityLabel);
            this.Controls.Add(this.txDiversityComboBox);
            this.Controls.Add(this.txDiversityLabel);
            this.Controls.Add(this.wmeComboBox);
            this.Controls.Add(this.wmeLabel);
            this.Name = "GlobalsMiscControl";
            this.Size = new System.Drawing.Size(320, 168);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Setup Globals Control during instantiation.
        /// Get miscellaneous global settings to display
        /// and update.
        /// </summary>
        public GlobalsMiscControl()
        {
            // designer created method
            InitializeComponent();

            // setup the MUI strings
            InitializeMUIStrings();

            // retrieve instance globals
            globalSettings = GlobalSetting.Instance;

            // populate the controls
            WifiGlobalsDialog.BuildListViewItem(wmeComboBox,
                                                GlobalItemTag.WME_ITEM,
                                                (int)globalSettings.getWME());

            // Each combo box is filled from its tag and its stored value cast to int. Their
            // handlers are already attached, so filling may run them.
            WifiGlobalsDialog.BuildListViewItem(txDiversityComboBox,
                                                GlobalItemTag.TX_DIVERSITY_ITEM,
                                                (int)globalSettings.getTXDiversity());

            WifiGlobalsDialog.BuildListViewItem(rxDiversityComboBox,
                                                GlobalItemTag.RX_DIVERSITY_ITEM,
                                                (int)globalSettings.getRXDiversity());

            WifiGlobalsDialog.BuildListViewItem(ledComboBox,
                                                GlobalItemTag.LED_ITEM,
                                                (int)globalSettings.getLED());

            WifiGlobalsDialog.BuildListViewItem(trayIconComboBox,
                                                GlobalItemTag.TRAY_ICON_ITEM,
                                                (int)globalSettings.getTrayIcon());

            // Only bit 0 switches auto profile on; the higher bits are the profile list.
            WifiGlobalsDialog.BuildListViewItem(autoProfileComboBox,
                                                GlobalItemTag.AUTO_PROF_ITEM,
                                                (int)(globalSettings.getAutoProfile() & 1));

            // In each chained assignment Text is set before the field. The TextChanged handler
            // therefore runs first, while the field is still unset, and may write the same
            // threshold back.
            fragThresholdStr = fragThresholdTextBox.Text = globalSettings.getFragThreshold().ToString();
            rtsThresholdStr = rtsThresholdTextBox.Text = globalSettings.getRTSThreshold().ToString();

            // The mask is shown before the handler is attached, so it is never stored as the
            // password.
            resetAdminPasswordTextBox();
        }

        /// <summary>
        /// Runs after InitializeComponent, so the localized text plus ':' or '...' replaces the
        /// designer's English captions.
        /// </summary>
        private void InitializeMUIStrings()
        {
            wmeLabel.Text = Program.GetString("WMM") + ":";
            txDiversityLabel.Text = Program.GetString("TX_DIVERSITY") + ":";
            rxDiversityLabel.Text = Program.GetString("RX_DIVERSITY") + ":";
            fragThresholdLabel.Text = Program.GetString("FRAG_THRESHOLD") + ":";
            rtsThresholdLabel.Text = Program.GetString("RTS_THRESHOLD") + ":";
            ledLabel.Text = Program.GetString("LED") + ":";
            trayIconLabel.Text = Program.GetString("TRAY_ICON") + ":";
            adminPasswordLabel.Text = Program.GetString("ADMIN_PASSWORD") + ":";
            autoProfileLabel.Text = Program.GetString("AUTO_PROFILE") + ":";
            autoProfileButton.Text = Program.GetString("AUTO_PROFILE_LIST") + "...";
        }

        /// <summary>
        /// Puts the masked password text back without writing it to the settings.
        /// </summary>
        public void resetAdminPasswordTextBox()
        {
            // Removing the handler before adding it leaves exactly one subscription however often
            // this runs. On the first call, from the constructor, nothing is attached yet, and
            // removing an absent delegate does nothing.
            adminPasswordTextBox.TextChanged -= new System.EventHandler(this.adminPasswordTextBox_TextChanged);
            // The text is set while the handler is unsubscribed, so setAdminPass is not called
            // with this value.
            adminPasswordTextBox.Text = globalSettings.getAdminPass();
            adminPasswordTextBox.TextChanged += new System.EventHandler(this.adminPasswordTextBox_TextChanged);
        }

        /// <summary>
        /// Every index change is handed to the shared helper with the box itself. The same pattern
        /// is used for the diversity, LED and tray icon boxes that follow.
        /// </summary>
        private void wmeComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            WifiGlobalsDialog.UpdateComboBoxSelectionChange(wmeComboBox);
        }

        private void txDiversityComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            WifiGlobalsDialog.UpdateComboBoxSelectionChange(txDiversityComboBox);
        }

        private void rxDiversityComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            WifiGlobalsDialog.UpdateComboBoxSelectionChange(rxDiversityComboBox);
        }

        private void ledComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            WifiGlobalsDialog.UpdateComboBoxSelectionChange(ledComboBox);
        }

        private void trayIconComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            WifiGlobalsDialog.UpdateComboBoxSelectionChange(trayIconComboBox);
        }

        /// <summary>
        /// The box was filled from bit 0 alone. For example, a stored value of 5 (binary 101) gives
        /// 5 &amp; 1 = 1, so the box shows the entry for 1.
        /// </summary>
        private void autoProfileComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            WifiGlobalsDialog.UpdateComboBoxSelectionChange(autoProfileComboBox);
        }

        private void fragThresholdTextBox_TextChanged(object sender, EventArgs e)
        {
            // Same pattern as the DFS scan time: setFragThreshold runs only when IsNumeric accepts
            // the text. Convert.ToUInt32 throws on empty text and on values above 4294967295.
            if (WifiGlobalsDialog.IsNumeric(fragThresholdTextBox, ref fragThresholdStr))
            {
                globalSettings.setFragThreshold(Convert.ToUInt32(fragThresholdTextBox.Text));
            }
        }

        private void rtsThresholdTextBox_TextChanged(object sender, EventArgs e)
        {
            // Mirrors the fragmentation handler, using the RTS box and its own last-accepted
            // string.
            if (WifiGlobalsDialog.IsNumeric(rtsThresholdTextBox, ref rtsThresholdStr))
            {
                globalSettings.setRTSThreshold(Convert.ToUInt32(rtsThresholdTextBox.Text));
            }
        }

        private void adminPasswordTextBox_TextChanged(object sender, EventArgs e)
        {
            // Each edit writes the whole box text. MaxLength 64 limits typing but not text set by
            // code, such as the text set in resetAdminPasswordTextBox.
            globalSettings.setAdminPass(adminPasswordTextBox.Text);
        }

        private void autoProfileButton_Click(object sender, EventArgs e)
        {
            // The dialog writes the ticked profiles itself when OK is pressed.
            using (AutoProfileDialog autoProfileDialog = new AutoProfileDialog())
            {
                // The using block disposes the dialog, because a form shown with ShowDialog is not
                // disposed when it closes.
                autoProfileDialog.ShowDialog();
            }
        }
    }
}

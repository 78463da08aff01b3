/*
 * Lets the user tick which profiles auto profile should use, keeping the choice as a bit mask in
 * which each profile has one bit. The mask is read from GlobalSetting when the dialog is built and
 * used to pre-check the list. Check-box changes edit the local copy of the mask. Only a confirmed
 * OK writes it back, so Cancel or closing the dialog leaves the stored setting unchanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LCMManaged
{
    /// <summary>
    /// Dialog for selecting the profiles used by auto profile.
    /// </summary>
    public class AutoProfileDialog : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.ListView listView1;
        private System.Windows.Forms.ListView profileListView;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button cancelButton;
        private LayoutManager.LayoutControl _autoProfileDialogLayoutManagerControl;

        #region overhead stuff
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.listView1 = new System.Windows.Forms.ListView();
            this.profileListView = new System.Windows.Forms.ListView();
            this.OKButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.Location = new System.Drawing.Point(32005, 32026);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(246, 138);
            this.listView1.TabIndex = 0;
            // 
            // profileListView
            // 
            this.profileListView.CheckBoxes = true;
            this.profileListView.Location = new System.Drawing.Point(0, 3);
            this.profileListView.Name = "profileListView";
            this.profileListView.Size = new System.Drawing.Size(317, 183);
            this.profileListView.TabIndex = 1;
            this.profileListView.View = System.Windows.Forms.View.List;
            this.profileListView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.profileListView_ItemCheck);
            // 
            // OKButton
            // 
            this.OKButton.Location = new System.Drawing.Point(234, 195);
            this.OKButton.Name = "OKButton";
            this.OKButton.Size = new System.Drawing.Size(83, 22);
            this.OKButton.TabIndex = 2;
            this.OKButton.Text = "OK";
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(145, 195);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(83, 22);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // AutoProfileDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(320, 220);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.OKButton);
            this.Controls.Add(this.profileListView);
            this.Controls.Add(this.listView1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AutoProfileDialog";
            this.Text = "Auto Profile";
            this.ResumeLayout(false);

        }
        #endregion

        #region customizations
        /// <summary>
        /// Field initializers run before the constructor body, so the mask is loaded before
        /// PopulateListView reads it to set the initial check states.
        /// </summary>
        private uint autoProfileBitMask = GlobalSetting.Instance.getAutoProfile();
        private ProfileManager profileManager = ProfileManager.Instance;

        public AutoProfileDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            InitializeMUIStrings();

            // On Windows Mobile the dialog gets the designer's menu. Elsewhere the borderless
            // style set by the designer is replaced with a fixed dialog border.
            if (Program.IsWindowsMobile())
            {
                this.Menu = mainMenu1;
            }
            else
            {
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            }
            this.MaximizeBox = Program.ShowMaxButton();
            this.MinimizeBox = Program.ShowMinButton();

            //set up list view
            PopulateListView();

            // The rubber layout is created after InitializeComponent and PopulateListView, so
            // AddControlsToLayout sees the form's controls with their designer positions and
            // sizes.
            _autoProfileDialogLayoutManagerControl = new LayoutManager.LayoutControl(new LayoutManager.RubberLayout());
            _autoProfileDialogLayoutManagerControl.Dock = DockStyle.Fill;
            this.Controls.Add(_autoProfileDialogLayoutManagerControl);
            _autoProfileDialogLayoutManagerControl.AddControlsToLayout(this);
            Program.SetWindowSize(this);
            Program.SetWindowLocation(this);
            Program.ChangeFontHeight(this);

        }

        private void InitializeMUIStrings()
        {
            OKButton.Text = Program.GetString("OK");
            cancelButton.Text = Program.GetString("CANCEL");
            this.Text = Program.GetString("AUTO_PROFILE");
        }

        /// <summary>
        /// Populate the profile list view
        /// </summary>
        private void PopulateListView() 
        {
            ListViewItem lvItem = null;
            uint profileBit = 0x2; //always skip the first profile because its blank 

            // The list order must match the bit order, because ItemCheck turns an item's index
            // back into its bit. For example, the third name (index 2) is tested against 0x8.
            foreach (string profileName in profileManager.getProfileNames())
            {
                lvItem = new ListViewItem(profileName);
                lvItem.Checked = Convert.ToBoolean(autoProfileBitMask & profileBit);
                profileListView.Items.Add(lvItem);
                profileBit = profileBit << 1; //step to next profile bit
            }

        }

        /// <summary>
        /// set or clear the profile's bit in the mask
        /// depending on the state of the check box
        /// </summary>
        private void profileListView_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // shift the first profile bit left to get a bit mask
            uint profileBit = 0x2;
            // Uses the same mapping as PopulateListView: index 0 maps to 0x2 and index 3 maps to
            // 0x10.
            profileBit = profileBit << e.Index;

            if (e.NewValue == CheckState.Checked)
            {
                autoProfileBitMask |= profileBit;
            }
            else if (e.NewValue == CheckState.Unchecked)
            {
                // XOR flips the item's bit, which clears it when the bit was set by the earlier
                // check.
                autoProfileBitMask = autoProfileBitMask ^ profileBit;
            }
        }

        private void OKButton_Click(object sender, EventArgs e)
        {
            // Bit 0x1 belongs to no list item, so a mask of 0 or 0x1 means nothing is ticked. The
            // warning keeps the dialog open so the user can pick a profile.
            if ((autoProfileBitMask == 0x1) || (autoProfileBitMask == 0x0)) 
            {
                MessageBox.Show(Program.GetString("WARN_SELECT_1_PROFILE"), Program.GetString("ERROR"));
                return;
            }

            // This is the only place the edited mask is stored.
            GlobalSetting.Instance.setAutoProfile(autoProfileBitMask);
            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }

        #endregion
    }
}

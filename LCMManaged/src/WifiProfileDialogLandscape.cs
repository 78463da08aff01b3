/*
 *  WifiProfileDialogLandscape.cs
 * 
 *  The superclass WifiProfileDialogBase contains all the data and methods
 *  to handle profile management.  It is an abstract class and can only be used as a superclass.
 * 
 */

using System.Drawing;
using System.Windows.Forms;

namespace LCMManaged
{
    /// <summary>
    /// Landscape layout of the profile dialog.
    /// NOTE: ALL TABS MUST FIT IN LANDSCAPE AND PORTRAIT MODES!!
    /// </summary>
    public class WifiProfileDialogLandscape : WifiProfileDialogBase
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Sets geometry for controls inherited from WifiProfileDialogBase. A 53-pixel panel holds
        /// the profile selector and buttons at x 3, 70, 137 and 205, and the tab control starts at
        /// y 54 with height 166, filling the 220-pixel client area.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WifiProfileDialogLandscape));
            this.profileTabControl.SuspendLayout();
            this.modifyPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // profileTabControl
            // 
            this.profileTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.profileTabControl.Controls.Add(this.tabPageGeneral);
            this.profileTabControl.Controls.Add(this.tabPageAdvanced);
            this.profileTabControl.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.profileTabControl.Location = new System.Drawing.Point(0, 54);
            this.profileTabControl.Size = new System.Drawing.Size(320, 166);
            this.profileTabControl.TabIndex = 1;
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.Location = new System.Drawing.Point(4, 25);
            this.tabPageGeneral.Size = new System.Drawing.Size(312, 137);
            this.tabPageGeneral.Text = "General";
            // 
            // modifyPanel
            // 
            this.modifyPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.modifyPanel.BackColor = System.Drawing.Color.DodgerBlue;
            this.modifyPanel.Controls.Add(this.adminLoginPictureBox);
            this.modifyPanel.Controls.Add(this.renameButton);
            this.modifyPanel.Controls.Add(this.saveButton);
            this.modifyPanel.Controls.Add(this.deleteButton);
            this.modifyPanel.Controls.Add(this.addButton);
            this.modifyPanel.Controls.Add(this.profileLabel);
            this.modifyPanel.Controls.Add(this.profileComboBox);
            this.modifyPanel.Size = new System.Drawing.Size(321, 53);
            // 
            // renameButton
            // 
            this.renameButton.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.renameButton.Location = new System.Drawing.Point(137, 25);
            this.renameButton.Size = new System.Drawing.Size(65, 26);
            this.renameButton.TabIndex = 5;
            this.renameButton.Text = "Rename";
            // 
            // saveButton
            // 
            this.saveButton.Enabled = false;
            this.saveButton.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.saveButton.Location = new System.Drawing.Point(205, 25);
            this.saveButton.Size = new System.Drawing.Size(65, 26);
            this.saveButton.TabIndex = 4;
            this.saveButton.Text = "Save";
            // 
            // deleteButton
            // 
            this.deleteButton.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.deleteButton.Location = new System.Drawing.Point(70, 25);
            this.deleteButton.Size = new System.Drawing.Size(65, 26);
            this.deleteButton.TabIndex = 3;
            this.deleteButton.Text = "Delete";
            // 
            // addButton
            // 
            this.addButton.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.addButton.Location = new System.Drawing.Point(3, 25);
            this.addButton.Size = new System.Drawing.Size(65, 26);
            this.addButton.TabIndex = 2;
            this.addButton.Text = "Add";
            // 
            // profileLabel
            // 
            this.profileLabel.BackColor = System.Drawing.Color.DodgerBlue;
            this.profileLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.profileLabel.ForeColor = System.Drawing.Color.White;
            this.profileLabel.Location = new System.Drawing.Point(3, 0);
            this.profileLabel.Size = new System.Drawing.Size(47, 22);
            this.profileLabel.Text = "Profile";
            this.profileLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // profileComboBox
            // 
            this.profileComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.profileComboBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.profileComboBox.Location = new System.Drawing.Point(64, 0);
            this.profileComboBox.Size = new System.Drawing.Size(253, 23);
            this.profileComboBox.TabIndex = 6;
            // 
            // tabPageAdvanced
            // 
            this.tabPageAdvanced.Location = new System.Drawing.Point(4, 25);
            this.tabPageAdvanced.Size = new System.Drawing.Size(312, 137);
            this.tabPageAdvanced.Text = "Advanced";
            // 
            // adminLoginPictureBox
            // 
            this.adminLoginPictureBox.BackColor = System.Drawing.Color.Snow;
            this.adminLoginPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("adminLoginPictureBox.Image")));
            this.adminLoginPictureBox.Location = new System.Drawing.Point(276, 25);
            this.adminLoginPictureBox.Size = new System.Drawing.Size(40, 25);
            this.adminLoginPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            // 
            // WifiProfileDialogLandscape
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(320, 220);
            this.Controls.Add(this.modifyPanel);
            this.Controls.Add(this.profileTabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "WifiProfileDialogLandscape";
            this.Text = "Profiles";
            this.profileTabControl.ResumeLayout(false);
            this.modifyPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Construct the landscape profile dialog.
        /// </summary>
        public WifiProfileDialogLandscape()
        {
            this.InitializeComponent();
            InitializeMUIStrings();
            SetupInstanceManagers();

            displayOrientation = DisplayOrientation.Landscape;

            // On Windows Mobile the form stays borderless and gets the menu. Elsewhere the None
            // border set above is replaced with a fixed dialog border.
            if (Program.IsWindowsMobile())
            {
                // full screen
                this.Menu = mainMenu1;
            }
            else
            {
                // set form size and parameters
                this.FormBorderStyle = FormBorderStyle.FixedDialog;
            }

            // position tabs
            generalControl = new ProfileGeneralControlLandscape();
            // Index 0 is General and index 1 is Advanced, matching the order the pages were added
            // in InitializeComponent.
            profileTabControl.TabPages[0].Controls.Add(generalControl);

            advancedControl = new ProfileAdvancedControl();
            profileTabControl.TabPages[1].Controls.Add(advancedControl);

            // Runs after both tab controls are in place.
            SetupLayoutManager();
            SetupLayout();
            
            // Window size, location and font height are applied last, once the layout is set.
            Program.SetWindowSize(this);
            Program.SetWindowLocation(this);
            Program.ChangeFontHeight(this);
        }
    }
}

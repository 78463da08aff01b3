using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LCMManaged
{
    public class WifiProfileDialogPortrait : WifiProfileDialogBase
    {
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WifiProfileDialogPortrait));
            this.profileTabControl.SuspendLayout();
            this.modifyPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // profileTabControl
            // 
            this.profileTabControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.profileTabControl.Controls.Add(this.tabPageGeneral);
            this.profileTabControl.Controls.Add(this.tabPageAdvanced);
            this.profileTabControl.Font = new Font("Tahoma", 10F, FontStyle.Regular);
            this.profileTabControl.Location = new Point(0, 55);
            this.profileTabControl.Size = new Size(238, 240);
            this.profileTabControl.TabIndex = 4;
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.Location = new Point(4, 25);
            this.tabPageGeneral.Size = new Size(230, 211);
            this.tabPageGeneral.Text = "General";
            // 
            // modifyPanel
            // 
            this.modifyPanel.BackColor = Color.DodgerBlue;
            this.modifyPanel.Controls.Add(this.adminLoginPictureBox);
            this.modifyPanel.Controls.Add(this.renameButton);
            this.modifyPanel.Controls.Add(this.saveButton);
            this.modifyPanel.Controls.Add(this.deleteButton);
            this.modifyPanel.Controls.Add(this.addButton);
            this.modifyPanel.Controls.Add(this.profileLabel);
            this.modifyPanel.Controls.Add(this.profileComboBox);
            this.modifyPanel.Size = new Size(238, 55);
            // 
            // renameButton
            // 
            this.renameButton.Anchor = AnchorStyles.Top;
            this.renameButton.Font = new Font("Tahoma", 10F, FontStyle.Regular);
            this.renameButton.Location = new Point(117, 27);
            this.renameButton.Size = new Size(60, 26);
            this.renameButton.TabIndex = 5;
            this.renameButton.Text = "Rename";
            // 
            // saveButton
            // 
            this.saveButton.Anchor = AnchorStyles.None;
            this.saveButton.Enabled = false;
            this.saveButton.Font = new Font("Tahoma", 10F, FontStyle.Regular);
            this.saveButton.Location = new Point(178, 27);
            this.saveButton.Size = new Size(60, 26);
            this.saveButton.TabIndex = 4;
            this.saveButton.Text = "Save";
            // 
            // deleteButton
            // 
            this.deleteButton.Font = new Font("Tahoma", 10F, FontStyle.Regular);
            this.deleteButton.Location = new Point(56, 27);
            this.deleteButton.Size = new Size(60, 26);
            this.deleteButton.TabIndex = 3;
            this.deleteButton.Text = "Delete";
            // 
            // addButton
            // 
            this.addButton.Anchor = AnchorStyles.Left;
            this.addButton.Font = new Font("Tahoma", 10F, FontStyle.Regular);
            this.addButton.Location = new Point(0, 27);
            this.addButton.Size = new Size(55, 26);
            this.addButton.TabIndex = 2;
            this.addButton.Text = "Add";
            // 
            // profileLabel
            // 
            this.profileLabel.Anchor = AnchorStyles.Left;
            this.profileLabel.BackColor = Color.DodgerBlue;
            this.profileLabel.Font = new Font("Tahoma", 10F, FontStyle.Regular);
            this.profileLabel.ForeColor = Color.White;
            this.profileLabel.Location = new Point(0, 3);
            this.profileLabel.Size = new Size(47, 22);
            this.profileLabel.Text = "Profile";
            this.profileLabel.TextAlign = ContentAlignment.TopCenter;
            // 
            // profileComboBox
            // 
            this.profileComboBox.Anchor = AnchorStyles.Left;
            this.profileComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.profileComboBox.Font = new Font("Tahoma", 10F, FontStyle.Regular);
            this.profileComboBox.Location = new Point(47, 0);
            this.profileComboBox.Size = new Size(145, 23);
            this.profileComboBox.TabIndex = 6;
            // 
            // tabPageAdvanced
            // 
            this.tabPageAdvanced.Location = new Point(4, 25);
            this.tabPageAdvanced.Size = new Size(230, 207);
            this.tabPageAdvanced.Text = "Advanced";
            // 
            // adminLoginPictureBox
            // 
            this.adminLoginPictureBox.BackColor = Color.Snow;
            this.adminLoginPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("adminLoginPictureBox.Image")));
            this.adminLoginPictureBox.Location = new Point(196, 0);
            this.adminLoginPictureBox.Size = new Size(40, 25);
            this.adminLoginPictureBox.SizeMode = PictureBoxSizeMode.CenterImage;
            // 
            // WifiProfileDialogPortrait
            // 
            this.AutoScaleDimensions = new SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(238, 295);
            this.Controls.Add(this.profileTabControl);
            this.Controls.Add(this.modifyPanel);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "WifiProfileDialogPortrait";
            this.Text = "Profiles";
            this.profileTabControl.ResumeLayout(false);
            this.modifyPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        public WifiProfileDialogPortrait()
        {
            // Required for Windows Form Designer support
            InitializeComponent();
            InitializeMUIStrings();
            SetupInstanceManagers();

            displayOrientation = DisplayOrientation.Portait;

            if (Program.IsWindowsMobile())
            {
                Menu = mainMenu1;
            }
            else
            {
                this.FormBorderStyle = FormBorderStyle.FixedDialog;
            }

            generalControl = new ProfileGeneralControlPortrait();
            this.profileTabControl.TabPages[0].Controls.Add(generalControl);

            advancedControl = new ProfileAdvancedControl();
            this.profileTabControl.TabPages[1].Controls.Add(advancedControl);

            SetupLayoutManager();

            SetupLayout();

            Program.SetWindowSize(this);
            Program.SetWindowLocation(this);
            Program.ChangeFontHeight(this);
        }
    }
}

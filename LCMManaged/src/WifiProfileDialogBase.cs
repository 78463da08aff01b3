/*
 * A Windows Forms base dialog for browsing and editing wifi profiles. A combo box picks the
 * profile, General and Advanced tabs show its settings, and Add, Rename, Delete and Save buttons
 * pass their work to the ProfileUIManager singleton. Admin mode, read from StateClass and unlocked
 * by password, decides which controls are enabled unless GlobalSetting reports an admin override.
 * SetupInstanceManagers must run before SetupLayout, and generalControl and advancedControl must
 * be assigned before SetupLayout or AdminLoginControlSetup, because both dereference them.
 * ProfileManager's change event turns Save on; the handler is added in SetupLayout and removed
 * when the form closes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Taldavia;

namespace LCMManaged
{
    public class WifiProfileDialogBase : System.Windows.Forms.Form
    {
        /// <summary>
        /// Dispose only disposes this container when it has been assigned; InitializeComponent
        /// leaves it null.
        /// </summary>
        private System.ComponentModel.IContainer components = null; 
        protected MainMenu mainMenu1;
        protected TabControl profileTabControl;
        protected TabPage tabPageGeneral;
        protected Panel modifyPanel;
        protected Button renameButton;
        protected Button saveButton;
        protected Button deleteButton;
        protected Button addButton;
        protected Label profileLabel;
        protected ComboBox profileComboBox;
        protected TabPage tabPageAdvanced;
        protected System.Windows.Forms.PictureBox adminLoginPictureBox;

        /// <summary>
        /// Picks which general-control class PopulateTabControls builds when it re-creates the
        /// General tab; the member names are used as they stand.
        /// </summary>
        protected enum DisplayOrientation
        {
            Landscape,
            Portait,
        }

        protected WifiProfileDialogBase.DisplayOrientation displayOrientation;
        /// <summary>
        /// Last combo index the profile manager accepted, so a refused selection change can be put
        /// back.
        /// </summary>
        private int currentlySelectedProfileIndex;

        private LayoutManager.LayoutControl _profileDialogTabLayoutManagerControl;
        private LayoutManager.LayoutControl _profileDialogLayoutManager;
        /// <summary>
        /// Replaced by a new layout control each time PopulateTabControls re-inserts the General
        /// tab, since the old one was removed along with its page.
        /// </summary>
        private LayoutManager.LayoutControl _portraitDialogGeneralTabLayoutManager;
        private LayoutManager.LayoutControl _portraitDialogAdvancedTabLayoutManager;
        protected ProfileGeneralControlBase generalControl;
        protected ProfileAdvancedControl advancedControl;

        /// <summary>
        /// Cached singletons; they stay null until SetupInstanceManagers runs.
        /// </summary>
        private ProfileUIManager _profileUIManager;
        private ProfileManager _profileManager;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed parts are released only on an explicit Dispose call, not when finalizing.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.profileTabControl = new System.Windows.Forms.TabControl();
            this.tabPageGeneral = new System.Windows.Forms.TabPage();
            this.tabPageAdvanced = new System.Windows.Forms.TabPage();
            this.modifyPanel = new System.Windows.Forms.Panel();
            this.adminLoginPictureBox = new System.Windows.Forms.PictureBox();
            this.renameButton = new System.Windows.Forms.Button();
            this.saveButton = new System.Windows.Forms.Button();
            this.deleteButton = new System.Windows.Forms.Button();
            this.addButton = new System.Windows.Forms.Button();
            this.profileLabel = new System.Windows.Forms.Label();
            this.profileComboBox = new System.Windows.Forms.ComboBox();
            this.profileTabControl.SuspendLayout();
            this.modifyPanel.SuspendLayout();
            this.SuspendLayout();
            this.profileComboBox.SelectedIndexChanged +=new System.EventHandler(this.profileComboBox_SelectedIndexChanged);
            this.adminLoginPictureBox.Click += new System.EventHandler(this.adminLoginPictureBox_Click);
            this.renameButton.Click += new System.EventHandler(this.renameButton_Click);
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            this.deleteButton.Click += new System.EventHandler(this.deleteButton_Click);
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            this.Closed += new System.EventHandler(this.WifiProfileDialog_Closed);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.WifiProfileDialog_Closing);
            this.profileTabControl.ResumeLayout(false);
            this.modifyPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        public WifiProfileDialogBase()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Program decides whether the maximize and minimize boxes appear, rather than the
            // designer defaults.
            this.MaximizeBox = Program.ShowMaxButton();
            this.MinimizeBox = Program.ShowMinButton();
        }

        protected void SetupInstanceManagers()
        {
            this._profileUIManager = ProfileUIManager.Instance;
            this._profileManager = ProfileManager.Instance;
        }

        protected void InitializeMUIStrings()
        {
            //
            // Setup our MUI strings
            //
            this.renameButton.Text = Program.GetString("RENAME");
            this.saveButton.Text = Program.GetString("SAVE");
            this.deleteButton.Text = Program.GetString("DELETE");
            this.addButton.Text = Program.GetString("ADD");
            this.profileLabel.Text = Program.GetString("PROFILE");
            this.tabPageGeneral.Text = Program.GetString("GENERAL");
            this.tabPageAdvanced.Text = Program.GetString("ADVANCED");
            this.Text = Program.GetString("PROFILES");
        }
        /// <summary>
        /// Sets up the layout manager properties
        /// </summary>
        protected void SetupLayoutManager()
        {
            //Instantiate the tab control layout manager
            this._profileDialogTabLayoutManagerControl = new LayoutManager.LayoutControl(new LayoutManager.RubberLayout());
            // The outer layout control fills the form and holds both the button panel and the tab
            // control; each is added as a child and also registered with ContrAdd.
            this._profileDialogTabLayoutManagerControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(this._profileDialogTabLayoutManagerControl);
            this._profileDialogTabLayoutManagerControl.Controls.Add(this.modifyPanel);
            this._profileDialogTabLayoutManagerControl.ContrAdd(this.modifyPanel);
            this._profileDialogTabLayoutManagerControl.Controls.Add(this.profileTabControl);
            this._profileDialogTabLayoutManagerControl.ContrAdd(this.profileTabControl);

            //Setup profile dialog layout manager 
            this._profileDialogLayoutManager = new LayoutManager.LayoutControl(new LayoutManager.RubberLayout());
            this._profileDialogLayoutManager.Dock = System.Windows.Forms.DockStyle.Fill;
            this._profileDialogLayoutManager.BackColor = System.Drawing.Color.DodgerBlue;
            // AdminLoginControlSetup later enables or disables every child of this layout control,
            // so it is the container whose controls follow admin mode.
            this.modifyPanel.Controls.Add(this._profileDialogLayoutManager);
            this._profileDialogLayoutManager.AddControlsToLayout(this.modifyPanel);

            //Setup general layout manager
            this._portraitDialogGeneralTabLayoutManager = new LayoutManager.LayoutControl(new LayoutManager.RubberLayout());
            this._portraitDialogGeneralTabLayoutManager.Dock = System.Windows.Forms.DockStyle.Fill;
            // Index 0 is the General page and index 1 the Advanced page, so profileTabControl must
            // already hold both pages when this runs.
            this.profileTabControl.TabPages[0].Controls.Add(this._portraitDialogGeneralTabLayoutManager);
            this._portraitDialogGeneralTabLayoutManager.AddUserControlsToLayout(this.profileTabControl.TabPages[0]);

            //Setup advanced layout manager
            this._portraitDialogAdvancedTabLayoutManager = new LayoutManager.LayoutControl(new LayoutManager.RubberLayout());
            this._portraitDialogAdvancedTabLayoutManager.Dock = System.Windows.Forms.DockStyle.Fill;
            this._portraitDialogAdvancedTabLayoutManager.BackColor = System.Drawing.Color.Silver;
            this.profileTabControl.TabPages[1].Controls.Add(this._portraitDialogAdvancedTabLayoutManager);
            this._portraitDialogAdvancedTabLayoutManager.AddUserControlsToLayout(this.profileTabControl.TabPages[1]);
        }

        /// <summary>
        /// Propagates the UI with setting and current profile information
        /// </summary>
        /// 
        protected void SetupLayout()
        {
            // Configs are refreshed first so the combo box lists the current set before an index
            // is read from it.
            this._profileManager.RefreshConfigs();
            this._profileUIManager.PopulateProfileComboBox(ref this.profileComboBox);
            // Taken after the combo is filled, giving the first index a refused change can revert
            // to.
            this.currentlySelectedProfileIndex = this.profileComboBox.SelectedIndex;
            this.generalControl.PopulateSettings();
            this.advancedControl.SetCurrentProfile(this._profileUIManager.GetCurrentProfile());
            this._profileManager.PM_ProfileChangedEvent += new WPD_ProfileChangeDelegate(profileManager_ProfileChangedEvent);
            // Runs last so admin-mode enabling applies to controls that were just populated, and
            // so Save starts out disabled when no override is set.
            this.AdminLoginControlSetup();
        }

        private void PopulateTabControls()
        {
            Profile currentlySelectedProfile = this._profileManager.GetConfigAsProfileUI(this.profileComboBox.SelectedIndex);

            // The third-party config has no General page and cannot be renamed or deleted.
            if (currentlySelectedProfile.config.configName.Equals(Properties.Resources.THIRDPARTYCONFIG))
            {
                // A count of 2 means the General page is still present; removing index 0 leaves
                // only Advanced, which then becomes the selected page.
                if (this.profileTabControl.TabPages.Count == 2)
                {
                    this.profileTabControl.TabPages.RemoveAt(0);
                    // Mono shows a page made the selected one by a removal or insertion only when
                    // it is shown or the selection changes.
                    this.profileTabControl.SelectedTab.Show();
                }
                this.deleteButton.Enabled = false;
                this.renameButton.Enabled = false;
            }
            else
            {
                // A count of 1 means an earlier third-party selection removed General, so the page
                // is rebuilt with a fresh general control that matches displayOrientation.
                if (this.profileTabControl.TabPages.Count == 1)
                {
                    this.profileTabControl.TabPages.Insert(0, new TabPage());
                    this.profileTabControl.TabPages[0].Text = Program.GetString("GENERAL");
                    if (displayOrientation == DisplayOrientation.Landscape)
                    {
                        generalControl = new ProfileGeneralControlLandscape();
                    }
                    else
                    {
                        generalControl = new ProfileGeneralControlPortrait();
                    }
                    this.profileTabControl.TabPages[0].Controls.Add(this.generalControl);
                    // Selecting 1 and then 0 makes index 0 a real selection change, so the
                    // inserted page is shown.
                    this.profileTabControl.SelectedIndex = 1;
                    this.profileTabControl.SelectedIndex = 0;
                    // Applies the admin enable state to the children of the newly created
                    // generalControl.
                    this.AdminLoginControlSetup();

                    //Setup general layout manager
                    this._portraitDialogGeneralTabLayoutManager = new LayoutManager.LayoutControl(new LayoutManager.RubberLayout());
                    this._portraitDialogGeneralTabLayoutManager.Dock = System.Windows.Forms.DockStyle.Fill;
                    this.profileTabControl.TabPages[0].Controls.Add(this._portraitDialogGeneralTabLayoutManager);
                    this._portraitDialogGeneralTabLayoutManager.AddUserControlsToLayout(this.profileTabControl.TabPages[0]);
                }
            }
        }

        /// <summary>
        /// Any profile change makes Save available; saveButton_Click turns it off again once
        /// SaveProfile succeeds.
        /// </summary>
        protected void profileManager_ProfileChangedEvent()
        {
            this.saveButton.Enabled = true;
        }

        private void profileComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A false result means the manager refused to leave the current profile. The handler
            // is detached while the old index is restored so the revert does not re-enter this
            // method. For example, if index 2 is current and the user picks 4, the combo goes back
            // to 2 without firing again.
            if (this._profileUIManager.NotifyProfileChanged() == false)
            {
                this.profileComboBox.SelectedIndexChanged -= new EventHandler(this.profileComboBox_SelectedIndexChanged);
                this.profileComboBox.SelectedIndex = this.currentlySelectedProfileIndex;
                this.profileComboBox.SelectedIndexChanged += new EventHandler(this.profileComboBox_SelectedIndexChanged);
            }
            else
            {
                // Order matters: the manager's selection is updated first, then
                // PopulateTabControls may replace generalControl, and only after that are settings
                // loaded into whichever control now exists.
                this.currentlySelectedProfileIndex = this.profileComboBox.SelectedIndex;
                this._profileUIManager.UpdateProfileSelection();
                this.PopulateTabControls();
                this.generalControl.PopulateSettings();
                this.advancedControl.SetCurrentProfile(this._profileUIManager.GetCurrentProfile());
            }
        }

        private void adminLoginPictureBox_Click(object sender, System.EventArgs e)
        {
            Taldavia.TorvoDorClass.IBlogdata("Profile Dialog: Admin Button Click. \r\n", Taldavia.TorvoDorClass.Trace_Level.TRACE_INFO);
            // In admin mode a click locks: the icon shows Locked and SetAdminMode(!true) turns
            // admin mode off.
            if (StateClass.Instance.InAdminMode() == true)
            {
                this.adminLoginPictureBox.Image = Properties.Resources.Locked;
                StateClass.Instance.SetAdminMode(!StateClass.Instance.InAdminMode());
            }
            else
            {
                // Outside admin mode a password prompt appears; admin mode is switched on only if
                // the user presses OK and checkPassword accepts the text. Cancelling or entering a
                // wrong password leaves it off.
                using (TextInputWindow passwordInput = new TextInputWindow(Program.GetString("INFO_ENTER_ADMIN_PASSWORD"), "", true, true))
                {
                    DialogResult dr = passwordInput.ShowDialog();
                    if (dr == DialogResult.OK)
                    {
                        String password = "";
                        passwordInput.GetEditBoxText(ref password);

                        if (GlobalSetting.Instance.checkPassword(password))
                        {
                            this.adminLoginPictureBox.Image = Properties.Resources.Unlocked;
                            // Admin mode is known to be off on this path, so the toggle turns it
                            // on.
                            StateClass.Instance.SetAdminMode(!StateClass.Instance.InAdminMode());
                        }
                        else
                            MessageBox.Show(Program.GetString("INVALID_PASSWORD"), Program.GetString("ERROR"));
                    }
                }
            }
            // Runs on every path, including a cancelled prompt, so icon and control states match
            // the current mode.
            this.AdminLoginControlSetup();
        }

        protected void AdminLoginControlSetup()
        {
            // An override of 0 makes the controls follow admin mode. Any other value disables the
            // lock icon, leaves the other controls' enabled state as it is, and enables Rename and
            // Delete unless the third-party config is selected.
            if (GlobalSetting.Instance.getAdminOverride() == 0)
            {
                if (StateClass.Instance.InAdminMode() == true)
                {
                    this.adminLoginPictureBox.Image = Properties.Resources.Unlocked;

                }
                else
                {
                    this.adminLoginPictureBox.Image = Properties.Resources.Locked;
                }

                foreach (Control currentControl in this._profileDialogLayoutManager.Controls)
                {
                    currentControl.Enabled = StateClass.Instance.InAdminMode();
                }

                foreach (Control currentControl in this.generalControl.Controls)
                {
                    currentControl.Enabled = StateClass.Instance.InAdminMode();
                }

                foreach (Control currentControl in this.advancedControl.Controls)
                {
                    currentControl.Enabled = StateClass.Instance.InAdminMode();
                }

                // These stay usable outside admin mode so the user can still switch profiles and
                // log in; Save stays off until the next profile change.
                this.profileComboBox.Enabled = true;
                this.adminLoginPictureBox.Enabled = true;
                this.profileLabel.Enabled = true;
                this.saveButton.Enabled = false;
                
            }
            else
            {
                this.adminLoginPictureBox.Image = Properties.Resources.Unlocked_disabled;
                this.adminLoginPictureBox.Enabled = false;
                if (!this.profileComboBox.Text.Equals(Properties.Resources.THIRDPARTYCONFIG))
                {
                    this.renameButton.Enabled = true;
                    this.deleteButton.Enabled = true;
                }
            }
            // Applied after either branch so the third-party config can never be renamed or
            // deleted, whatever the admin state.
            if (this.profileComboBox.Text.Equals(Properties.Resources.THIRDPARTYCONFIG))
            {
                this.renameButton.Enabled = false;
                this.deleteButton.Enabled = false;
            }
        }
        #endregion

        private void addButton_Click(object sender, System.EventArgs e)
        {
            Taldavia.TorvoDorClass.IBlogdata("Profile Dialog: Add Button Click. \r\n", Taldavia.TorvoDorClass.Trace_Level.TRACE_INFO);
            if (this._profileUIManager.AddProfile())
            {
                // After a successful add the first tab is selected.
                this.profileTabControl.SelectedIndex = 0;
            }
        }

        private void deleteButton_Click(object sender, System.EventArgs e)
        {
            Taldavia.TorvoDorClass.IBlogdata("Profile Dialog: Delete Button Click. \r\n", Taldavia.TorvoDorClass.Trace_Level.TRACE_INFO);
            this._profileUIManager.DeleteProfile();
        }

        private void renameButton_Click(object sender, System.EventArgs e)
        {
            Taldavia.TorvoDorClass.IBlogdata("Profile Dialog: Rename Button Click. \r\n", Taldavia.TorvoDorClass.Trace_Level.TRACE_INFO);
            this._profileUIManager.RenameProfile();
        }

        private void saveButton_Click(object sender, System.EventArgs e)
        {
            Taldavia.TorvoDorClass.IBlogdata("Profile Dialog: Save Button Click. \r\n", Taldavia.TorvoDorClass.Trace_Level.TRACE_INFO);
            // Save stays enabled when SaveProfile returns false, so the user can try again.
            this.saveButton.Enabled = !this._profileUIManager.SaveProfile();
        }

        #region Closing functions
        protected void WifiProfileDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            Taldavia.TorvoDorClass.IBlogdata("Profile Dialog: Closing... \r\n", Taldavia.TorvoDorClass.Trace_Level.TRACE_DETAIL);

            // Uses the same check as a profile switch; a false result keeps the form open.
            if (this._profileUIManager.NotifyProfileChanged() == false)
            {
                e.Cancel = true;
            }
        }

        protected void WifiProfileDialog_Closed(object sender, System.EventArgs e)
        {
            // Delegates with the same target and method compare equal, so this removes the handler
            // added in SetupLayout; otherwise the ProfileManager singleton would keep a reference
            // to this closed form.
            this._profileManager.PM_ProfileChangedEvent -= new WPD_ProfileChangeDelegate(profileManager_ProfileChangedEvent);
        }
        #endregion
    }
}

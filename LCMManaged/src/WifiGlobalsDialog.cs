/*
 * Hosts the wireless global-settings editor: a form whose four tab pages (roaming, CCX/auth,
 * channel, misc) are each kept or removed according to the GLOBALS_TAB UI bitmask from StateClass,
 * filled with their settings controls, and wrapped in rubber layout containers. Static helpers
 * fill combo boxes from DisplayTranslation data and send a chosen value through setConfigValue to
 * the GlobalSetting singleton. A change event from GlobalSetting enables Save and marks the
 * globals modified, and both Save and the closing prompt act on that flag. Admin mode, toggled
 * through the lock picture box after a password check, decides whether the tab controls are
 * enabled unless admin override is set. The constructor subscribes to the change event and the
 * Closed handler removes that subscription.
 */
namespace LCMManaged
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Data;
    using System.Text.RegularExpressions;
    using System.ComponentModel;
    using LayoutManager;
    using static Taldavia.WIFI.SDK;

    /// <summary>
    /// Summary description for WifiGlobals.
    /// </summary>
    public partial class WifiGlobalsDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Top-level rubber layout that fills the form and takes over both the modify panel and the
        /// tab control.
        /// </summary>
        private LayoutControl _globalDialogTabLayoutManagerControl;
        /// <summary>
        /// Layout that fills the modify panel and holds its Save button and lock picture box.
        /// </summary>
        private LayoutControl _globalDialogLayoutManager;
        /// <summary>
        /// Per-tab layouts stay null when their tab is hidden by the bitmask;
        /// AdminLoginControlSetup checks each for null before walking its controls.
        /// </summary>
        private LayoutControl _globalDialogRoamLayoutManager;
        private LayoutControl _globalDialogCCXAuthLayoutManager;
        private LayoutControl _globalDialogChannelManager;
        private LayoutControl _globalDialogMiscManager;

        /// <summary>
        /// Settings controls for each tab, also null for hidden tabs; saveButton_Click relies on
        /// that null check for the misc control.
        /// </summary>
        private GlobalsRoamingControl _roamingControl;
        private GlobalsCCXControl _ccxControl;
        private GlobalsChannelControl _channelControl;
        private GlobalsMiscControl _miscControl;

        /// <summary>
        /// Static, so it is shared by every dialog instance and by the static helpers;
        /// setConfigValue reassigns it from GlobalSetting.Instance on each call.
        /// </summary>
        private static GlobalSetting globalSettings = GlobalSetting.Instance;
        /// <summary>
        /// Replaces the designer's fixed English texts with localized strings, so it must run after
        /// InitializeComponent has created the controls.
        /// </summary>
        private void InitializeMUIStrings()
        {
            /* button */
            this.saveButton.Text = Program.GetString("SAVE");
            /* tab page */
            this.roamingTabPage.Text = Program.GetString("ROAMING");
            this.CCXTabPage.Text = Program.GetString("CCX_AUTH");
            this.channelTabPage.Text = Program.GetString("CHANNEL");
            this.miscTabPage.Text = Program.GetString("MISC");

            /* Form */
            this.Text = Program.GetString("GLOBALS");
        }

        /// <summary>
        /// Only portrait mode changes anything, and it works from the designer's size and position,
        /// so it must run once, after InitializeComponent.
        /// </summary>
        private void ResizeControls()
        {
            if (Program.IsPortrait())
            {
                // Shifting left by half the width while growing by half keeps the right edge
                // fixed: X 205 and width 65 become X 173 and width 97, and both end at 270.
                saveButton.Location = new System.Drawing.Point(saveButton.Location.X - (int)(saveButton.Width * 0.5), saveButton.Location.Y);
                saveButton.Size = new System.Drawing.Size((int)(saveButton.Width * 1.5), saveButton.Height);
            }
        }

        /// <summary>
        /// Builds the form, drops hidden tabs, lays out the rest, hooks the change event and
        /// applies the admin lock state, in that order.
        /// </summary>
        public WifiGlobalsDialog()
        {
            // Counts the pages kept so far; since a removed page shifts the later ones down, this
            // is the index of the next surviving page.
            int globalDialogTabIndex = 0;
            int globaldialogTabBitmask = 0;
            // A set bit hides a tab. SetupLayoutManager reads the same mask again and repeats this
            // index walk, so both must see the same value for the pages to line up.
            StateClass.Instance.GetUIBitmask(UIBitmask.GLOBALS_TAB, ref globaldialogTabBitmask);
            //
            // Required for Windows Form Designer support
            //

            InitializeComponent();
            /* set MUI strings */
            InitializeMUIStrings();
            // Must follow InitializeComponent because it reads the designer's save button
            // geometry.
            ResizeControls();

            // On Windows Mobile the menu is attached and the tab control is also anchored to the
            // bottom so it stretches vertically; elsewhere the designer's borderless style is
            // replaced by a fixed dialog border.
            if (Program.IsWindowsMobile())
            {
                this.Menu = mainMenu1;
                this.globalsTabControl.Anchor = this.globalsTabControl.Anchor | AnchorStyles.Bottom;
            }
            else
            {
                this.FormBorderStyle = FormBorderStyle.FixedDialog;
            }

            // Maximize and minimize boxes are decided by Program, overriding the designer's false
            // values.
            this.MaximizeBox = Program.ShowMaxButton();
            this.MinimizeBox = Program.ShowMinButton();

            // Example: if only the roaming bit is set, the roaming page is removed here, so the
            // CCX control goes into TabPages[0] at the next check.
            if ((globaldialogTabBitmask  & (int)UIBitmaskGlobals.GLOBALS_ROAMING) == 0)
            {
                _roamingControl = new GlobalsRoamingControl();
                globalsTabControl.TabPages[globalDialogTabIndex++].Controls.Add(_roamingControl);
            }
            else
            {
                // The page is taken out of the tab control before it is disposed, and the field is
                // nulled so later code cannot reach the disposed page.
                globalsTabControl.Controls.Remove(roamingTabPage);
                roamingTabPage.Dispose();
                roamingTabPage = null;
            }
            if ((globaldialogTabBitmask & (int)UIBitmaskGlobals.GLOBALS_CCX) == 0)
            {
                _ccxControl = new GlobalsCCXControl();
                globalsTabControl.TabPages[globalDialogTabIndex++].Controls.Add(_ccxControl);
            }
            else
            {
                globalsTabControl.Controls.Remove(CCXTabPage);
                CCXTabPage.Dispose();
                CCXTabPage = null;
            }
            if ((globaldialogTabBitmask & (int)UIBitmaskGlobals.GLOBALS_CHANNEL) == 0)
            {
                _channelControl = new GlobalsChannelControl();
                globalsTabControl.TabPages[globalDialogTabIndex++].Controls.Add(_channelControl);
            }
            else
            {
                globalsTabControl.Controls.Remove(channelTabPage);
                channelTabPage.Dispose();
                channelTabPage = null;
            }
            if ((globaldialogTabBitmask & (int)UIBitmaskGlobals.GLOBALS_MISC) == 0)
            {
                _miscControl = new GlobalsMiscControl();
                globalsTabControl.TabPages[globalDialogTabIndex++].Controls.Add(_miscControl);
            }
            else
            {
                globalsTabControl.Controls.Remove(miscTabPage);
                miscTabPage.Dispose();
                miscTabPage = null;
            }

            // Runs after all hidden pages are removed, because it indexes TabPages by the same
            // running count.
            SetupLayoutManager();
            // The Closed handler removes this subscription so a closed form no longer reacts to
            // global changes.
            globalSettings.GlobalChangedEvent += new GS_GlobalChangeDelegate(globalSettings_GlobalChangedEvent);
            /* set admin login controls */
            AdminLoginControlSetup();

            // Size, location and font height are applied last, after all controls and layouts
            // exist.
            Program.SetWindowSize(this);
            Program.SetWindowLocation(this);

            Program.ChangeFontHeight(this);
        }

        /// <summary>
        /// Wraps the form, the modify panel and each kept tab page in RubberLayout containers,
        /// walking the pages with the same bitmask and index scheme as the constructor.
        /// </summary>
        private void SetupLayoutManager()
        {
            int globalDialogTabIndex = 0;
            int globaldialogTabBitmask = 0;
            StateClass.Instance.GetUIBitmask(UIBitmask.GLOBALS_TAB, ref globaldialogTabBitmask);

            // create a "parent" custom layout for all controls
            this._globalDialogTabLayoutManagerControl = new LayoutControl(new RubberLayout());
            // Filling the form lets the rubber layout manage the panel and tab control that are
            // moved into it below.
            this._globalDialogTabLayoutManagerControl.Dock = DockStyle.Fill;

            this.Controls.Add(this._globalDialogTabLayoutManagerControl);
            // Each control is both parented to the layout and registered with it through ContrAdd.
            this._globalDialogTabLayoutManagerControl.Controls.Add(modifyPanel);
            _globalDialogTabLayoutManagerControl.ContrAdd(modifyPanel);
            this._globalDialogTabLayoutManagerControl.Controls.Add(globalsTabControl);
            _globalDialogTabLayoutManagerControl.ContrAdd(globalsTabControl);

            // Uses the same DodgerBlue as the modify panel so the layout does not show as a
            // different color behind the Save button and lock icon.
            this._globalDialogLayoutManager = new LayoutControl(new RubberLayout());
            this._globalDialogLayoutManager.Dock = DockStyle.Fill;
            this._globalDialogLayoutManager.BackColor = Color.DodgerBlue;

            this.modifyPanel.Controls.Add(this._globalDialogLayoutManager);
            // Brings the controls already in the modify panel under this layout.
            this._globalDialogLayoutManager.AddControlsToLayout(this.modifyPanel);

            // The page index is incremented only in the second call, so both lines act on the same
            // page; the layouts created here are what AdminLoginControlSetup enables and disables.
            if ((globaldialogTabBitmask & (int)UIBitmaskGlobals.GLOBALS_ROAMING) == 0)
            {
                this._globalDialogRoamLayoutManager = new LayoutControl(new RubberLayout());
                this._globalDialogRoamLayoutManager.Dock = DockStyle.Fill;
                this._globalDialogRoamLayoutManager.BackColor = Color.Silver;

                this.globalsTabControl.TabPages[globalDialogTabIndex].Controls.Add(this._globalDialogRoamLayoutManager);
                this._globalDialogRoamLayoutManager.AddUserControlsToLayout(globalsTabControl.TabPages[globalDialogTabIndex++]);
            }
            if ((globaldialogTabBitmask & (int)UIBitmaskGlobals.GLOBALS_CCX) == 0)
            {
                this._globalDialogCCXAuthLayoutManager = new LayoutControl(new RubberLayout());
                this._globalDialogCCXAuthLayoutManager.Dock = DockStyle.Fill;
                this._globalDialogCCXAuthLayoutManager.BackColor = Color.Silver;

                this.globalsTabControl.TabPages[globalDialogTabIndex].Controls.Add(this._globalDialogCCXAuthLayoutManager);
                this._globalDialogCCXAuthLayoutManager.AddUserControlsToLayout(this.globalsTabControl.TabPages[globalDialogTabIndex++]);
            }
            if ((globaldialogTabBitmask & (int)UIBitmaskGlobals.GLOBALS_CHANNEL) == 0)
            {
                this._globalDialogChannelManager = new LayoutControl(new RubberLayout());
                this._globalDialogChannelManager.Dock = DockStyle.Fill;
                this._globalDialogChannelManager.BackColor = Color.Silver;

                this.globalsTabControl.TabPages[globalDialogTabIndex].Controls.Add(_globalDialogChannelManager);
                this._globalDialogChannelManager.AddUserControlsToLayout(globalsTabControl.TabPages[globalDialogTabIndex++]);
            }
            if ((globaldialogTabBitmask & (int)UIBitmaskGlobals.GLOBALS_MISC) == 0)
            {
                this._globalDialogMiscManager = new LayoutControl(new RubberLayout());
                this._globalDialogMiscManager.Dock = DockStyle.Fill;
                this._globalDialogMiscManager.BackColor = Color.Silver;

                this.globalsTabControl.TabPages[globalDialogTabIndex].Controls.Add(_globalDialogMiscManager);
                this._globalDialogMiscManager.AddUserControlsToLayout(globalsTabControl.TabPages[globalDialogTabIndex++]);
            }
        }

        #region Combo Box Build Unit

        /// <summary>
        /// Clears the box, then fills it from the DisplaySetup built for the tag and current value;
        /// when optionList is null the box stays empty and its Tag is left unchanged.
        /// </summary>
        public static void BuildListViewItem(ComboBox itemComboBox, GlobalItemTag Tag, int Value)
        {
            /* get stuff */
            itemComboBox.Items.Clear();
            DisplaySetup displaySetup = DisplayTranslation.BuildDisplayData(Tag, Value);
            if (displaySetup.optionList != null)
            {
                foreach (string itemString in displaySetup.optionList)
                {
                    itemComboBox.Items.Add(itemString);
                }

                // The setup is kept in Tag so UpdateComboBoxSelectionChange can map a selected
                // index back to a value.
                itemComboBox.Tag = displaySetup;
                itemComboBox.SelectedIndex = displaySetup.ActiveIndex;
            }
        }

        /// <summary>
        /// Expects the Tag set by BuildListViewItem; it writes only when the setup is not
        /// text-only, the box has items and no SettingForm is attached.
        /// </summary>
        public static void UpdateComboBoxSelectionChange(ComboBox comboBox)
        {
            /* get the tag */
            DisplaySetup displaySetup = (DisplaySetup)comboBox.Tag;
            if (!displaySetup.Textonly && comboBox.Items.Count > 0 && displaySetup.SettingForm == null)
            {
                // The selected index picks the value: with index 2 selected, valuelist[2] is
                // passed to setConfigValue, and the active index is updated only when that write
                // succeeds.
                if (setConfigValue(displaySetup.valuelist[comboBox.SelectedIndex], (int)displaySetup.globalTag))
                {
                    displaySetup.UpdateActiveIndex(displaySetup.valuelist[comboBox.SelectedIndex]);
                }
            }
        }
        #endregion

        #region int Validation
        /** update oldValue string with new value for "positive" INT input 
         *                (or empty string)
         *  - after update with a number, return "true"
         *  - after update with an empty string, return "false"
         *  - otherwise, return "false" , and set text to original old value. */
        public static bool IsNumeric(TextBox textBox, ref string originalStrValue)
        {
            // Empty text is accepted as the new original value but reported as false, so callers
            // can tell a cleared box from a number.
            if (textBox.Text.Equals(""))
            {
                originalStrValue = textBox.Text;
                return false;
            }
            else if (!Regex.IsMatch(textBox.Text.ToString(), @"^\d+$"))
            {
                /* Reset the caret in TextBox otherwise land at 0 position */
                int caretPos = textBox.SelectionStart - 1;
                /* Reset the original value control */
                textBox.Text = originalStrValue;
                // Puts the caret one place before the old position, where it stood before the
                // rejected character: typing "a" after "12" gives caret 3, then the text reverts
                // to "12" with caret 2.
                textBox.SelectionStart = caretPos; // Land caret on previous position
                return false;
            }

            /* valid input! save to ValueString set OK  */
            originalStrValue = textBox.Text;
            // Only digits pass, so "0" and "007" are accepted while signs, spaces and decimals are
            // not; no range is checked.
            return true;
        }
        #endregion

        #region PUBLIC
        /// <summary>
        /// Sends one value to the GlobalSetting setter chosen by the tag and returns that setter's
        /// result; an unlisted tag changes nothing and returns false.
        /// </summary>
        public static bool setConfigValue(int Value, int itemTag)
        {
            /* get globalSettings instance */
            globalSettings = GlobalSetting.Instance;
            bool ret = false;

            // Value is cast to each setter's enum or to uint with no range check, so callers must
            // pass values taken from the display setup's value list.
            switch ((GlobalItemTag)itemTag)
            {
                case GlobalItemTag.ROAM_TRIGGER_ITEM:
                    ret = globalSettings.setRoamTrigger((ROAM_TRIG)Value);
                    break;

                case GlobalItemTag.ROAM_DELTA_ITEM:
                    ret = globalSettings.setRoamDelta((ROAM_DELTA)Value);
                    break;

                case GlobalItemTag.ROAM_PERIOD_ITEM:
                    ret = globalSettings.setRoamPeriod((ROAM_PERIOD)Value);
                    break;

                case GlobalItemTag.BG_CHANNEL_ITEM:
                    // The background channel item is stored through setbLRS.
                    ret = globalSettings.setbLRS((uint)Value);
                    break;

                case GlobalItemTag.DFS_CHANNEL_ITEM:
                    ret = globalSettings.setDFS((DFS_CHANNELS)Value);
                    break;

                case GlobalItemTag.ADHOC_CHANNEL_ITEM:
                    ret = globalSettings.setAdHoc((uint)Value);
                    break;
                case GlobalItemTag.AGGRESSIVE_SCAN_ITEM:
                    ret = globalSettings.setAgressiveScan((uint)Value);
                    break;

                case GlobalItemTag.CCX_FEATURES_ITEM:
                    ret = globalSettings.setCCXFeatures((CCX_FEATURES)Value);
                    break;

                case GlobalItemTag.WME_ITEM:
                    ret = globalSettings.setWME((uint)Value);
                    break;

                case GlobalItemTag.TTLS_INNER_ITEM:
                    ret = globalSettings.setTTLSMethod((TTLS_INNER_METHOD)Value);
                    break;
                case GlobalItemTag.PMK_CACHE_ITEM:
                    ret = globalSettings.setPMKCaching((uint)Value);
                    break;

                case GlobalItemTag.TX_DIVERSITY_ITEM:
                    ret = globalSettings.setTXDiversity((TX_DIV)(Value));
                    break;

                case GlobalItemTag.RX_DIVERSITY_ITEM:
                    ret = globalSettings.setRXDiversity((RX_DIV)(Value));
                    break;
                case GlobalItemTag.LED_ITEM:
                    ret = globalSettings.setLED((uint)Value);
                    break;

                case GlobalItemTag.TRAY_ICON_ITEM:
                    ret = globalSettings.setTrayIcon((uint)Value);
                    break;
                case GlobalItemTag.AUTO_PROF_ITEM:
                    // Only bit 0 of the auto-profile word is driven by this item; the other bits
                    // are read back and kept.
                    int autoProfile = (int)globalSettings.getAutoProfile();

                    // Example: a current value of 0x6 with Value 1 becomes 0x7; 0x7 with Value 0
                    // becomes 0x6.
                    if (Value == 0)
                        autoProfile &= ~0x0001;
                    else
                        autoProfile |= 0x0001;

                    ret = globalSettings.setAutoProfile((uint)autoProfile);

                    break;

                case GlobalItemTag.AUTH_SERVER_ITEM:
                    ret = globalSettings.setAuthServer((uint)Value);
                    break;

                default:
                    break;
            }

            return ret;

        }
        #endregion

        #region Save Button
        /// <summary>
        /// Any global change enables Save and sets the modified flag that the closing handler and
        /// AdminLoginControlSetup check.
        /// </summary>
        void globalSettings_GlobalChangedEvent()
        {
            saveButton.Enabled = true;
            globalSettings.SetGlobalsModified(true);
        }
        /// <summary>
        /// Save is disabled only when the write succeeds, so a failed write leaves it enabled for
        /// another try.
        /// </summary>
        private void saveButton_Click(object sender, EventArgs e)
        {
            if (globalSettings.WriteGlobalSettings())
            {
                saveButton.Enabled = false;
            }
            // The misc control's admin password box is reset after every Save, whether or not the
            // write succeeded, but only when the misc tab exists.
            if (_miscControl != null)
                _miscControl.resetAdminPasswordTextBox();
        }
        #endregion

        #region WifiGlobalsDialog_Closing
        /// <summary>
        /// Prompts only while the modified flag is set; unmodified globals close without a
        /// question.
        /// </summary>
        private void WifiGlobalsDialog_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (globalSettings.IsGlobalsModified() == true)
            {
                DialogResult result = MessageBox.Show(Program.GetString("WARN_SAVE_SETTINGS"), Program.GetString("WARNING"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);

                // On Yes the settings are written before the form closes; if the write fails the
                // form stays open with the edits.
                if (result == DialogResult.Yes)
                {
                    if (globalSettings.WriteGlobalSettings() != true)
                    {
                        e.Cancel = true;
                        return;
                    }
                }

                else if (result == DialogResult.Cancel)
                {
                    // Cancel keeps the form open and leaves the edits and the modified flag as
                    // they are.
                    e.Cancel = true;
                    return;
                }
                else if (result == DialogResult.No)
                {
                    // No closes the form after RefreshGlobalSettings, without writing the edits.
                    globalSettings.RefreshGlobalSettings();
                }
            }
        }
        #endregion

        #region Admin Login
        /// <summary>
        /// With admin override 0, every direct child of each existing tab layout is enabled only in
        /// admin mode and the lock icon shows the mode; otherwise the icon is greyed and disabled
        /// so the mode cannot be toggled here.
        /// </summary>
        private void AdminLoginControlSetup()
        {
            if (GlobalSetting.Instance.getAdminOverride() == 0)
            {
                // Only the layouts' direct children are switched; a null layout means its tab was
                // hidden and never built.
                if (_globalDialogRoamLayoutManager != null)
                    foreach (Control c in _globalDialogRoamLayoutManager.Controls)
                        c.Enabled = StateClass.Instance.InAdminMode();
                if (_globalDialogCCXAuthLayoutManager != null)
                    foreach (Control c in _globalDialogCCXAuthLayoutManager.Controls)
                        c.Enabled = StateClass.Instance.InAdminMode();
                if (_globalDialogChannelManager != null)
                    foreach (Control c in _globalDialogChannelManager.Controls)
                        c.Enabled = StateClass.Instance.InAdminMode();
                if (_globalDialogMiscManager != null)
                    foreach (Control c in _globalDialogMiscManager.Controls)
                        c.Enabled = StateClass.Instance.InAdminMode();

                // In admin mode Save follows the modified flag; outside admin mode Save is left in
                // whatever state it already has.
                if (StateClass.Instance.InAdminMode() == true)
                {
                    adminLoginPictureBox.Image = LCMManaged.Properties.Resources.Unlocked;
                    if (globalSettings.IsGlobalsModified() == true)
                        saveButton.Enabled = true;
                    else
                        saveButton.Enabled = false;
                }
                else
                {
                    adminLoginPictureBox.Image = LCMManaged.Properties.Resources.Locked;
                }
            }
            else
            {
                adminLoginPictureBox.Image = LCMManaged.Properties.Resources.Unlocked_disabled;
                adminLoginPictureBox.Enabled = false;
            }
        }
        /// <summary>
        /// Toggles admin mode: logging out needs no password, logging in needs one, and the control
        /// state is refreshed afterwards.
        /// </summary>
        private void adminLoginPictureBox_Click(object sender, EventArgs e)
        {
            if (StateClass.Instance.InAdminMode() == true)
            {
                /* log out of admin mode */
                adminLoginPictureBox.Image = LCMManaged.Properties.Resources.Locked;
                // Inside this branch the mode is true, so the negation passes false.
                StateClass.Instance.SetAdminMode(!StateClass.Instance.InAdminMode()); // change to false
            }
            else
            {
                /* start pwd window to log in */
                using (TextInputWindow adminPasswordWindow = new TextInputWindow(Program.GetString("INFO_ENTER_ADMIN_PASSWORD"), "", true, true))
                {
                    // Only OK goes on to the password check; any other result leaves the mode
                    // unchanged.
                    DialogResult response = adminPasswordWindow.ShowDialog();
                    if (response == DialogResult.OK)
                    {
                        string adminPassword = "";
                        adminPasswordWindow.GetEditBoxText(ref adminPassword);
                        // A wrong password shows an error and leaves the mode and the icon as they
                        // were.
                        if (GlobalSetting.Instance.checkPassword(adminPassword) == true)
                        {
                            adminLoginPictureBox.Image = LCMManaged.Properties.Resources.Unlocked;
                            StateClass.Instance.SetAdminMode(!StateClass.Instance.InAdminMode()); // change to true
                        }
                        else
                        {
                            MessageBox.Show(Program.GetString("INVALID_PASSWORD"), Program.GetString("ERROR"));
                        }
                    }
                }
            }
            // Runs after every path, including a cancelled or failed login, so the controls, icon
            // and Save button always match the current mode.
            AdminLoginControlSetup();
        }
        #endregion
        #region WifiGlobalsDialog_Closed
        /// <summary>
        /// Removing a new delegate works because delegate equality compares target and method, so
        /// this matches the one added in the constructor.
        /// </summary>
        private void WifiGlobalsDialog_Closed(object sender, System.EventArgs e)
        {
            globalSettings.GlobalChangedEvent -= new GS_GlobalChangeDelegate(globalSettings_GlobalChangedEvent);
        }
        #endregion
    }
}

/*
 * Lets the user copy wireless settings between a configuration file and the SDK, in either
 * direction, for three categories: globals, third-party config and profiles. The constructor
 * builds the controls and applies localized strings. It then starts in import mode with all three
 * categories and Replace checked, wraps each panel in a RubberLayout control, and sizes itself to
 * the working area. The Import flag is the shared state. The radio handlers flip it and call
 * updateFields, which shows or hides controls and relabels the execute button. The "..." button
 * uses the flag to pick an open or a save dialog, and the execute button uses it to call DoImport
 * or DoExport. Both operations read the file name and the checkbox states at click time, call the
 * SDK, and report results through message boxes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace LCMManaged
{
    /// <summary>
    /// Works against the ProfileManager and GlobalSetting instances fetched in the constructor
    /// through their Instance properties, so profile counts and saved settings come from those
    /// objects and not from this control.
    /// </summary>
    public class ImportExportForm : UserControl
    {
        /// <summary>
        /// Disposed in Dispose when not null; InitializeComponent never assigns it, so as shown
        /// Dispose skips it and relies on base.Dispose for the child controls.
        /// </summary>
        private IContainer components = null;

        private Panel operationpanel;
        private RadioButton importradioButton;
        private Button executebutton;
        private RadioButton replaceradioButton;
        private RadioButton addradioButton;
        private Button OpenFilebutton;
        private CheckBox profilescheckBox;
        private CheckBox thirdpartycheckBox;
        private CheckBox GlobalscheckBox;
        private TextBox filenametextBox;
        private RadioButton exportradioButton;
        private OpenFileDialog openFileDialog;
        private SaveFileDialog saveFileDialog;
        private Label profilelabel;
        private Label thrdpartylabel;
        private Label globallabel;
        private Panel importexportpanel;
        private Panel executePanel;
        /// <summary>
        /// Four LayoutControl wrappers: one for the whole control and one for each of the three
        /// panels. All are created in the constructor after InitializeComponent has built the
        /// panels they fill.
        /// </summary>
        private LayoutManager.LayoutControl _importExportLayoutManagerControl;
        private LayoutManager.LayoutControl _importExportPanelLayoutManager;
        private LayoutManager.LayoutControl _operationPanelLayoutManager;
        private LayoutManager.LayoutControl _executionPanelLayoutManager;

        /// <summary>
        /// True in import mode, false in export mode; updateFields, OpenFilebutton_Click,
        /// DisplayFileInfo and executebutton_Click all branch on it.
        /// </summary>
        bool Import;

        ProfileManager profileManager;
        GlobalSetting globalSettings;

        /// <summary>
        /// True only while the constructor sets the initial check states, so the CheckedChanged
        /// handlers ignore the events those assignments raise.
        /// </summary>
        bool InSetup;


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the components container is disposed here; child controls added to Controls are
            // released by base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.operationpanel = new System.Windows.Forms.Panel();
            this.profilelabel = new System.Windows.Forms.Label();
            this.thrdpartylabel = new System.Windows.Forms.Label();
            this.globallabel = new System.Windows.Forms.Label();
            this.OpenFilebutton = new System.Windows.Forms.Button();
            this.profilescheckBox = new System.Windows.Forms.CheckBox();
            this.thirdpartycheckBox = new System.Windows.Forms.CheckBox();
            this.GlobalscheckBox = new System.Windows.Forms.CheckBox();
            this.filenametextBox = new System.Windows.Forms.TextBox();
            this.executePanel = new System.Windows.Forms.Panel();
            this.executebutton = new System.Windows.Forms.Button();
            this.replaceradioButton = new System.Windows.Forms.RadioButton();
            this.addradioButton = new System.Windows.Forms.RadioButton();
            this.exportradioButton = new System.Windows.Forms.RadioButton();
            this.importradioButton = new System.Windows.Forms.RadioButton();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.importexportpanel = new System.Windows.Forms.Panel();
            this.operationpanel.SuspendLayout();
            this.executePanel.SuspendLayout();
            this.importexportpanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // operationpanel
            // 
            this.operationpanel.BackColor = System.Drawing.Color.Snow;
            this.operationpanel.Controls.Add(this.profilelabel);
            this.operationpanel.Controls.Add(this.replaceradioButton);
            this.operationpanel.Controls.Add(this.thrdpartylabel);
            this.operationpanel.Controls.Add(this.addradioButton);
            this.operationpanel.Controls.Add(this.globallabel);
            this.operationpanel.Controls.Add(this.OpenFilebutton);
            this.operationpanel.Controls.Add(this.profilescheckBox);
            this.operationpanel.Controls.Add(this.thirdpartycheckBox);
            this.operationpanel.Controls.Add(this.GlobalscheckBox);
            this.operationpanel.Controls.Add(this.filenametextBox);
            this.operationpanel.Location = new System.Drawing.Point(0, 28);
            this.operationpanel.Name = "operationpanel";
            this.operationpanel.Size = new System.Drawing.Size(240, 132);
            // 
            // profilelabel
            // 
            this.profilelabel.Location = new System.Drawing.Point(173, 84);
            this.profilelabel.Name = "profilelabel";
            this.profilelabel.Size = new System.Drawing.Size(61, 20);
            this.profilelabel.Text = "[present]";
            // 
            // thrdpartylabel
            // 
            this.thrdpartylabel.Location = new System.Drawing.Point(173, 58);
            this.thrdpartylabel.Name = "thrdpartylabel";
            this.thrdpartylabel.Size = new System.Drawing.Size(61, 20);
            this.thrdpartylabel.Text = "[present]";
            // 
            // globallabel
            // 
            this.globallabel.Location = new System.Drawing.Point(173, 32);
            this.globallabel.Name = "globallabel";
            this.globallabel.Size = new System.Drawing.Size(64, 20);
            this.globallabel.Text = "[present]";
            // 
            // OpenFilebutton
            // 
            this.OpenFilebutton.Location = new System.Drawing.Point(206, 3);
            this.OpenFilebutton.Name = "OpenFilebutton";
            this.OpenFilebutton.Size = new System.Drawing.Size(31, 23);
            this.OpenFilebutton.TabIndex = 6;
            this.OpenFilebutton.Text = "...";
            this.OpenFilebutton.Click += new System.EventHandler(this.OpenFilebutton_Click);
            // 
            // profilescheckBox
            // 
            this.profilescheckBox.Location = new System.Drawing.Point(3, 84);
            this.profilescheckBox.Name = "profilescheckBox";
            this.profilescheckBox.Size = new System.Drawing.Size(136, 20);
            this.profilescheckBox.TabIndex = 5;
            this.profilescheckBox.Text = "Profiles";
            // 
            // thirdpartycheckBox
            // 
            this.thirdpartycheckBox.Location = new System.Drawing.Point(3, 58);
            this.thirdpartycheckBox.Name = "thirdpartycheckBox";
            this.thirdpartycheckBox.Size = new System.Drawing.Size(136, 20);
            this.thirdpartycheckBox.TabIndex = 4;
            this.thirdpartycheckBox.Text = "ThirdPartyConfig";
            // 
            // GlobalscheckBox
            // 
            this.GlobalscheckBox.Location = new System.Drawing.Point(3, 32);
            this.GlobalscheckBox.Name = "GlobalscheckBox";
            this.GlobalscheckBox.Size = new System.Drawing.Size(136, 20);
            this.GlobalscheckBox.TabIndex = 3;
            this.GlobalscheckBox.Text = "Globals";
            // 
            // filenametextBox
            // 
            this.filenametextBox.Location = new System.Drawing.Point(3, 3);
            this.filenametextBox.Name = "filenametextBox";
            this.filenametextBox.Size = new System.Drawing.Size(200, 23);
            this.filenametextBox.TabIndex = 2;
            // 
            // executePanel
            // 
            this.executePanel.BackColor = System.Drawing.Color.LightGray;
            this.executePanel.Controls.Add(this.executebutton);
            this.executePanel.Location = new System.Drawing.Point(0, 159);
            this.executePanel.Name = "executePanel";
            this.executePanel.Size = new System.Drawing.Size(315, 36);
            // 
            // executebutton
            // 
            this.executebutton.Location = new System.Drawing.Point(159, 7);
            this.executebutton.Name = "executebutton";
            this.executebutton.Size = new System.Drawing.Size(78, 24);
            this.executebutton.TabIndex = 10;
            this.executebutton.Text = "Execute";
            this.executebutton.Click += new System.EventHandler(this.executebutton_Click);
            // 
            // replaceradioButton
            // 
            this.replaceradioButton.Location = new System.Drawing.Point(125, 110);
            this.replaceradioButton.Name = "replaceradioButton";
            this.replaceradioButton.Size = new System.Drawing.Size(112, 20);
            this.replaceradioButton.TabIndex = 8;
            this.replaceradioButton.Text = "Replace";
            // 
            // addradioButton
            // 
            this.addradioButton.Location = new System.Drawing.Point(3, 110);
            this.addradioButton.Name = "addradioButton";
            this.addradioButton.Size = new System.Drawing.Size(116, 20);
            this.addradioButton.TabIndex = 7;
            this.addradioButton.Text = "Add to Existing";
            // 
            // exportradioButton
            // 
            this.exportradioButton.Location = new System.Drawing.Point(132, 2);
            this.exportradioButton.Name = "exportradioButton";
            this.exportradioButton.Size = new System.Drawing.Size(105, 20);
            this.exportradioButton.TabIndex = 1;
            this.exportradioButton.Text = "Export to";
            this.exportradioButton.CheckedChanged += new System.EventHandler(this.exportradioButton_CheckedChanged);
            // 
            // importradioButton
            // 
            this.importradioButton.Location = new System.Drawing.Point(3, 3);
            this.importradioButton.Name = "importradioButton";
            this.importradioButton.Size = new System.Drawing.Size(105, 20);
            this.importradioButton.TabIndex = 0;
            this.importradioButton.Text = "Import from";
            this.importradioButton.CheckedChanged += new System.EventHandler(this.importradioButton_CheckedChanged);
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "openFileDialog1";
            // 
            // importexportpanel
            // 
            this.importexportpanel.BackColor = System.Drawing.Color.DodgerBlue;
            this.importexportpanel.Controls.Add(this.exportradioButton);
            this.importexportpanel.Controls.Add(this.importradioButton);
            this.importexportpanel.Location = new System.Drawing.Point(0, 0);
            this.importexportpanel.Name = "importexportpanel";
            this.importexportpanel.Size = new System.Drawing.Size(240, 25);
            // 
            // ImportExportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Snow;
            this.Controls.Add(this.executePanel);
            this.Controls.Add(this.importexportpanel);
            this.Controls.Add(this.operationpanel);
            this.Name = "ImportExportForm";
            this.Size = new System.Drawing.Size(240, 195);
            this.operationpanel.ResumeLayout(false);
            this.executePanel.ResumeLayout(false);
            this.importexportpanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion


        public ImportExportForm()
        {
            // Must run before InitializeMUIStrings, which writes Text on controls that
            // InitializeComponent creates.
            InitializeComponent();
            InitializeMUIStrings();

            InSetup = true;

            Import = true;

            // With Import true this takes the import branch, which never reads profileManager;
            // profileManager is still null until it is assigned below, so calling this in export
            // mode at this point would throw.
            updateFields();

            // Every category starts selected and Replace is the default import mode; InSetup keeps
            // the radio handler from reacting to these changes.
            SetButtonCheck(GlobalscheckBox, true);
            SetButtonCheck(thirdpartycheckBox, true);
            SetButtonCheck(profilescheckBox, true);

            SetButtonCheck(replaceradioButton, true);

            // Assigned only after the first updateFields call; from here on, export mode can read
            // NumberofProfiles.
            profileManager = ProfileManager.Instance;
            globalSettings = GlobalSetting.Instance;

            InSetup = false;


            // Adding executePanel to the new layout control's Controls moves it out of this
            // control, because a WinForms control has only one parent; ContrAdd is then called
            // with the same panel.
            _importExportLayoutManagerControl = new LayoutManager.LayoutControl
            (
                new LayoutManager.RubberLayout()
            );
            _importExportLayoutManagerControl.Dock = DockStyle.Fill;
            _importExportLayoutManagerControl.BackColor = System.Drawing.Color.White;
            this.Controls.Add(_importExportLayoutManagerControl);
            _importExportLayoutManagerControl.Controls.Add(executePanel);
            _importExportLayoutManagerControl.ContrAdd(executePanel);

            _importExportPanelLayoutManager = new LayoutManager.LayoutControl
            (
                new LayoutManager.RubberLayout()
            );
            _importExportPanelLayoutManager.Dock = DockStyle.Fill;
            _importExportPanelLayoutManager.BackColor = System.Drawing.Color.DodgerBlue;
            // The same pattern repeats for each panel: a LayoutControl docked to fill is added to
            // the panel, and the panel is then passed to AddControlsToLayout.
            this.importexportpanel.Controls.Add(_importExportPanelLayoutManager);
            _importExportPanelLayoutManager.AddControlsToLayout(this.importexportpanel);


            _operationPanelLayoutManager = new LayoutManager.LayoutControl
            (
                new LayoutManager.RubberLayout()
            );
            _operationPanelLayoutManager.Dock = DockStyle.Fill;
            _operationPanelLayoutManager.BackColor = System.Drawing.Color.White;
            this.operationpanel.Controls.Add(_operationPanelLayoutManager);
            _operationPanelLayoutManager.AddControlsToLayout(this.operationpanel);

            _executionPanelLayoutManager = new LayoutManager.LayoutControl
            (
                new LayoutManager.RubberLayout()
            );
            // Unlike the other three wrappers, this one keeps its default back color.
            _executionPanelLayoutManager.Dock = DockStyle.Fill;

            this.executePanel.Controls.Add(_executionPanelLayoutManager);
            _executionPanelLayoutManager.AddControlsToLayout(this.executePanel);

            // Registered last, after every panel has its own layout control.
            _importExportLayoutManagerControl.AddControlsToLayout(this);
            // At the designer height of 195, 195 is at most 390, so the control becomes
            // working-area width by working-area height minus 61; only a height above 390 takes
            // the full working-area height.
            if (this.Size.Height <= ( 400 - 10 ) )
            {
                this.Size = new Size(Program.GetWorkingAreaWidth(), Program.GetWorkingAreaHeight() - 61);
            }
            else
            {
                this.Size = new Size(Program.GetWorkingAreaWidth(), Program.GetWorkingAreaHeight());
            }
        }

        /// <summary>
        /// Replaces the designer texts with strings looked up by key through Program.GetString. The
        /// three status labels all start as PRESENT, and the file box is seeded with the default
        /// path.
        /// </summary>
        private void InitializeMUIStrings()
        {
            this.profilelabel.Text              = Program.GetString("PRESENT");
            this.thrdpartylabel.Text            = Program.GetString("PRESENT");
            this.globallabel.Text               = Program.GetString("PRESENT");

            this.profilescheckBox.Text          = Program.GetString("PROFILES");
            this.thirdpartycheckBox.Text        = Program.GetString("THIRDPARTYCONFIG");
            this.GlobalscheckBox.Text           = Program.GetString("GLOBALS");

            this.executebutton.Text             = Program.GetString("EXECUTE");

            this.replaceradioButton.Text        = Program.GetString("REPLACE");
            this.addradioButton.Text            = Program.GetString("ADD_TO_EXISTING");

            this.exportradioButton.Text         = Program.GetString("EXPORT_TO");
            this.importradioButton.Text         = Program.GetString("IMPORT_FROM");

            this.filenametextBox.Text           = Program.GetString("DEFAULT_FILE_PATH");
        }

        /// <summary>
        /// Sets Enabled and Visible independently; callers pass enable false with show true for the
        /// status labels, which are only for display.
        /// </summary>
        private void EnableControl(Control cntrl, bool enable, bool show)
        {
            cntrl.Enabled = enable;
            cntrl.Visible = show;
            return;
        }

        /// <summary>
        /// Two overloads are needed because CheckBox and RadioButton each declare their own Checked
        /// property. Assigning a new value raises CheckedChanged.
        /// </summary>
        private void SetButtonCheck(CheckBox cntrl, bool check)
        {
            cntrl.Checked = check;
        }

        private void SetButtonCheck(RadioButton cntrl, bool check)
        {
            cntrl.Checked = check;
        }

        /// <summary>
        /// Makes the radio buttons match Import and swaps the visible controls. Import mode shows
        /// Add/Replace and hides the status labels until DisplayFileInfo fills them from a chosen
        /// file. Export mode shows the checkboxes, hides Add/Replace, and shows only the profile
        /// count. The import branch leaves the checkboxes alone, so they keep the state export mode
        /// gave them.
        /// </summary>
        public void updateFields()
        {
            // Both radios are set explicitly, so a call from outside the handlers also moves the
            // selection.
            SetButtonCheck(importradioButton, Import);
            SetButtonCheck(exportradioButton, !Import);

            if(Import == true)
            {
                EnableControl(addradioButton, true, true);
                EnableControl(replaceradioButton, true, true);
                executebutton.Text = Program.GetString("IMPORT");

                EnableControl(globallabel, false, false);
                EnableControl(thrdpartylabel, false, false);
                EnableControl(profilelabel, false, false);
            }
            else
            {
                EnableControl(GlobalscheckBox, true, true);
                EnableControl(thirdpartycheckBox, true, true);
                EnableControl(profilescheckBox, true, true);
                EnableControl(addradioButton, false, false);
                EnableControl(replaceradioButton, false, false);
                executebutton.Text = Program.GetString("EXPORT");

                // show number of profiles
                profilelabel.Text = "[" + profileManager.NumberofProfiles + " in LCM]";
                EnableControl(globallabel, false, false);
                EnableControl(thrdpartylabel, false, false);
                // In export mode only the profile label is visible; with 3 profiles it reads "[3
                // in LCM]".
                EnableControl(profilelabel, false, true);
            }

        }

        /// <summary>
        /// Fires when the radio is checked or unchecked; the Import guard acts only on a real
        /// switch to import. When updateFields re-checks the radios, the nested events find Import
        /// already set and return, so there is no recursion.
        /// </summary>
        private void importradioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (InSetup == false && Import == false)
            {
                Import = true;
                updateFields();
            }
        }

        /// <summary>
        /// Mirror of the import handler: acts only when switching from import to export and outside
        /// setup.
        /// </summary>
        private void exportradioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (InSetup == false && Import == true)
            {
                Import = false;
                updateFields();
            }
        }

        /// <summary>
        /// The dialog type follows the mode. Both dialogs start at the resource default directory
        /// and file name, and both offer the same SDC/all-files filter.
        /// </summary>
        private void OpenFilebutton_Click(object sender, EventArgs e)
        {
            // import or export?
            if (Import == true)
            {
                // set paths...
                openFileDialog.InitialDirectory = LCMManaged.Properties.Resources.DEFAULT_DIR;
                openFileDialog.FileName = LCMManaged.Properties.Resources.DEFAULT_FILENAME;
                openFileDialog.Filter = "SDC files (*.sdc)|*.sdc|All files (*.*)|*.*";
                openFileDialog.FilterIndex = 0;
                // Modal; the file box changes only when the user confirms with OK.
                DialogResult dr = openFileDialog.ShowDialog();

                if (DialogResult.OK == dr)
                {
                    this.filenametextBox.Text = openFileDialog.FileName;
                    // Only the import path inspects the file. A path typed by hand, or chosen for
                    // export, is not read until Execute.
                    DisplayFileInfo();
                }

            }
            else
            {
                // set paths...
                saveFileDialog.InitialDirectory = LCMManaged.Properties.Resources.DEFAULT_DIR;
                saveFileDialog.FileName = LCMManaged.Properties.Resources.DEFAULT_FILENAME;
                saveFileDialog.Filter = "SDC files (*.sdc)|*.sdc|All files (*.*)|*.*";
                saveFileDialog.FilterIndex = 0;
                DialogResult dr = saveFileDialog.ShowDialog();

                if (DialogResult.OK == dr)
                {
                    this.filenametextBox.Text = saveFileDialog.FileName;
                }
            }
        }

        /// <summary>
        /// Reads the file header through GetConfigFileInfo and fills the three status labels. For
        /// example, numConfigs 4 with globals present and third-party absent shows "[ 4 in file]",
        /// PRESENT and ABSENT. On failure it warns and hides the labels. In export mode it does
        /// nothing.
        /// </summary>
        private void DisplayFileInfo()
        {
            Taldavia.WIFI.SDK.SDCERR Result;
            Taldavia.WIFI.SDK.CONFIG_FILE_INFO Info = new Taldavia.WIFI.SDK.CONFIG_FILE_INFO();

            if (Import == true)
            {
                Result = Taldavia.WIFI.SDK.GetConfigFileInfo(this.filenametextBox.Text, ref Info);
                if( Result == Taldavia.WIFI.SDK.SDCERR.SDCERR_SUCCESS )
                {
                    profilelabel.Text = "[ " + Info.numConfigs + " in file]";
                    globallabel.Text = ((Info.globalConfigPresent != 0) ? Program.GetString("PRESENT") : Program.GetString("ABSENT"));
                    thrdpartylabel.Text = ((Info.thirdPartyConfigPresent != 0) ? Program.GetString("PRESENT") : Program.GetString("ABSENT"));

                    EnableControl(globallabel, false, true);
                    EnableControl(thrdpartylabel, false, true);
                    EnableControl(profilelabel, false, true);
                }
                else
                {
                    MessageBox.Show(Program.GetString("INVALID_CONFIG_FILE"), Program.GetString("IMPORT_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    EnableControl(globallabel, false, false);
                    EnableControl(thrdpartylabel, false, false);
                    EnableControl(profilelabel, false, false);
                }
            }
        }

        /// <summary>
        /// Returns silently on an empty file name. Otherwise it first validates the file with
        /// GetConfigFileInfo, whose result later gates each category. ImportSettings then fills all
        /// three structures and nConfigs for the checked categories. Profiles, globals and
        /// third-party config are applied independently, each with its own warning, so one failing
        /// does not stop the others.
        /// </summary>
        private void DoImport()
        {
            string Filename;
            Taldavia.WIFI.SDK.CONFIG_FILE_INFO DN_info = new Taldavia.WIFI.SDK.CONFIG_FILE_INFO();
            Taldavia.WIFI.SDK.SDCGlobalConfig GlobalConfig = new Taldavia.WIFI.SDK.SDCGlobalConfig();
            Taldavia.WIFI.SDK.SDC3rdPartyConfig ThirdPartyConfig = new Taldavia.WIFI.SDK.SDC3rdPartyConfig();
            // Twenty slots, matching the limit of 20 profiles enforced by the add-to-existing
            // check below.
            Taldavia.WIFI.SDK.SDCConfig[] configs = new Taldavia.WIFI.SDK.SDCConfig[20];

            Taldavia.WIFI.SDK.SDCERR Result;

            bool importProfiles = false;
            bool importGlobals = false;
            bool import3rdParty = false;

            uint nConfigs = 0;


            Filename = this.filenametextBox.Text;
            if (Filename.Length > 0)
            {
                // Restored after the whole if/else chain, whichever message, if any, was shown.
                Cursor.Current = Cursors.WaitCursor;

                Result = Taldavia.WIFI.SDK.GetConfigFileInfo(Filename, ref DN_info);
                if (Result == Taldavia.WIFI.SDK.SDCERR.SDCERR_SUCCESS)
                {

                    importGlobals = GlobalscheckBox.Checked;
                    import3rdParty = thirdpartycheckBox.Checked;
                    importProfiles = profilescheckBox.Checked;

                    // When no category is checked, ImportSettings is not called and
                    // NOTHING_TO_IMPORT is shown.
                    if ((importGlobals == true) || (import3rdParty == true) || (importProfiles == true))
                    {
                        Result = Taldavia.WIFI.SDK.ImportSettings(Filename, ref ThirdPartyConfig, ref GlobalConfig, ref configs, import3rdParty, importGlobals,importProfiles, ref nConfigs);
                        if (Result == Taldavia.WIFI.SDK.SDCERR.SDCERR_SUCCESS)
                        {
                            // profiles
                            if(( importProfiles == true ) && ( nConfigs > 0 ) && ( DN_info.numConfigs > 0))
                            {
                                // Replace hands the whole imported set to SetAllConfigs. The
                                // cached profile list is refreshed only when that call succeeds.
                                if( replaceradioButton.Checked == true )
                                {
                                    // replace all
                                    Result = Taldavia.WIFI.SDK.SetAllConfigs(nConfigs, configs);
                                    if( Result == Taldavia.WIFI.SDK.SDCERR.SDCERR_SUCCESS )
                                    {
                                        profileManager.RefreshConfigs();
                                    }
                                    else
                                    {
                                        MessageBox.Show(Program.GetString("ERROR_IMPORTING_PROFILE"), Program.GetString("IMPORT_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                                    }

                                }
                                else // add to existing
                                {
                                    // The combined total may not exceed 20. For example, 5
                                    // existing plus 15 imported is 20 and is allowed, while 5 plus
                                    // 16 is 21, so nothing is added and INFO_TOO_MANY_PROFILES is
                                    // shown.
                                    if(( nConfigs + profileManager.NumberofProfiles ) <= 20)
                                    {
                                        // Starts as 30 spaces and is passed by ref; when
                                        // CreateUniqueProfileName returns true, the value it
                                        // leaves here becomes the config's new name.
                                        string GenericStringName = new string(' ', 30);
                                        int count=0;

                                        Result = Taldavia.WIFI.SDK.SDCERR.SDCERR_SUCCESS;
                                        // Stops at the first failure, and profiles already added
                                        // stay. For example, with 3 configs where the second
                                        // fails, count is 1, the list is refreshed, the error is
                                        // shown and the third is never tried.
                                        for (int i = 0; i < (int) nConfigs && Result == Taldavia.WIFI.SDK.SDCERR.SDCERR_SUCCESS; i++)
                                        {
                                            // An INVALID_NAME result gets one retry under a unique
                                            // name built from the SSID. Any other error, or a
                                            // failed rename, ends the loop.
                                            Result = Taldavia.WIFI.SDK.AddConfig(ref configs[i]);

                                            // name may already be in use, change name and try again
                                            if (Taldavia.WIFI.SDK.SDCERR.SDCERR_INVALID_NAME == Result)
                                            {
                                                if ( profileManager.CreateUniqueProfileName(configs[i].SSID, ref GenericStringName) == true )
                                                {
                                                    configs[i].configName = GenericStringName;
                                                    Result = Taldavia.WIFI.SDK.AddConfig(ref configs[i]);
                                                }
                                            }
                                            // Counts every profile added, at the first try or
                                            // after a rename.
                                            if (Result == Taldavia.WIFI.SDK.SDCERR.SDCERR_SUCCESS)
                                                count++;
                                        }

                                        // Refresh only when at least one profile was actually
                                        // added.
                                        if(0 < count)
                                        {
                                            profileManager.RefreshConfigs();
                                        }

                                        if (Taldavia.WIFI.SDK.SDCERR.SDCERR_SUCCESS != Result)
                                        {
                                            MessageBox.Show(Program.GetString("ERROR_DURING_IMPORT_OPERATION"), Program.GetString("IMPORT_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                                        }
                                    }
                                    else
                                    {
                                        MessageBox.Show(Program.GetString("INFO_TOO_MANY_PROFILES"), Program.GetString("IMPORT_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                                    }

                                }

                                // Called whenever the profile branch ran, including when the add
                                // was refused for the limit or stopped on an error.
                                profileManager.setActiveConfigToImportedConfig();
                            }

                            // GLOBALS
                            if ((importGlobals == true) && (DN_info.globalConfigPresent == 1))
                            {
                                // Globals are applied only when both the checkbox is set and the
                                // file reports them present; a false return from
                                // saveGlobalSettings brings up the warning.
                                if (false == globalSettings.saveGlobalSettings(ref GlobalConfig))
                                {
                                    MessageBox.Show(Program.GetString("ERROR_IMPORT_GLOBALS"), Program.GetString("IMPORT_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                                }
                            }

                            // THIRD PARTY CFG
                            if ((import3rdParty == true) && (DN_info.thirdPartyConfigPresent == 1))
                            {
                                // Same rule for the third-party config: checkbox set, present in
                                // the file, and a failed save is reported.
                                if (false == globalSettings.saveThirdPartyConfig(ref ThirdPartyConfig))
                                {
                                    MessageBox.Show(Program.GetString("ERROR_IMPORT_3RD_PARTY"), Program.GetString("IMPORT_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                                }
                            }
                        }
                        else
                        {
                             // ImportSettings failed, so none of the categories is applied.
                             MessageBox.Show(Program.GetString("ERROR_DURING_IMPORT"), Program.GetString("IMPORT_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                        }
                    }
                    else
                    {
                        MessageBox.Show(Program.GetString("NOTHING_TO_IMPORT"), Program.GetString("IMPORT_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    }

                }
                else
                {
                    // The file header could not be read; nothing was imported.
                    MessageBox.Show(Program.GetString("INVALID_CONFIG_FILE"), Program.GetString("IMPORT_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }

                Cursor.Current = Cursors.Default;
            }

        }

        /// <summary>
        /// Returns silently on an empty file name. Otherwise it collects each checked category from
        /// the live settings into local structures and writes them all with a single ExportSettings
        /// call.
        /// </summary>
        private void DoExport()
        {
            string Filename;
            bool exportProfiles = false;
            bool exportGlobals = false;
            bool export3rdParty = false;
            Taldavia.WIFI.SDK.SDCConfig[] configs;
            Taldavia.WIFI.SDK.SDC3rdPartyConfig ThirdPartyConfig = new Taldavia.WIFI.SDK.SDC3rdPartyConfig();
            Taldavia.WIFI.SDK.SDCGlobalConfig GlobalConfig = new Taldavia.WIFI.SDK.SDCGlobalConfig();
            Taldavia.WIFI.SDK.SDCERR Result;

            Filename = this.filenametextBox.Text;

            if ( Filename.Length > 0)
            {
                Cursor.Current = Cursors.WaitCursor;

                exportGlobals = GlobalscheckBox.Checked;
                if (exportGlobals == true)
                {
                    // Filled only when checked; an unchecked category's structure stays
                    // default-constructed.
                    globalSettings.getGlobalSettings(ref GlobalConfig);
                }

                export3rdParty = thirdpartycheckBox.Checked;
                if (export3rdParty == true)
                {
                    globalSettings.getThirdPartyConfig(ref ThirdPartyConfig);
                }

                exportProfiles = profilescheckBox.Checked;
                // Profiles are copied by index 0 to NumberofProfiles-1 into the 20-slot array.
                configs = new Taldavia.WIFI.SDK.SDCConfig[20];
                if (exportProfiles == true)
                {
                    // With Profiles checked but zero profiles, the flag is cleared; if nothing
                    // else is checked, the user then gets NOTHING_TO_EXPORT.
                    if (profileManager.NumberofProfiles != 0)
                    {
                        for (uint i = 0; i < profileManager.NumberofProfiles; i++)
                        {
                            profileManager.getConfig(ref configs[i], i);
                        }
                    }
                    else
                    {
                        exportProfiles = false;
                    }
                }

                if ((exportGlobals == true) || (exportProfiles == true) || (export3rdParty == true))
                {
                    // NumberofProfiles is passed even when profiles are unchecked. The
                    // exportProfiles flag decides whether the export writes them.
                    Result = Taldavia.WIFI.SDK.ExportSettings(Filename, ref ThirdPartyConfig, ref GlobalConfig, ref configs, profileManager.NumberofProfiles, export3rdParty,exportGlobals,exportProfiles);
                    if (Result != Taldavia.WIFI.SDK.SDCERR.SDCERR_SUCCESS)
                    {
                        MessageBox.Show(Program.GetString("ERROR_DURING_EXPORT"), Program.GetString("EXPORT_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                    }
                    else
                    {
                        // A success box is shown only in this branch, with default buttons and no
                        // icon.
                        MessageBox.Show(Program.GetString("EXPORT_SUCCESSFUL"), Program.GetString("EXPORT"));
                    }
                }
                else
                {
                    MessageBox.Show(Program.GetString("NOTHING_TO_EXPORT"), Program.GetString("EXPORT_ERROR"), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
                }

                Cursor.Current = Cursors.Default;
            }

        }

        /// <summary>
        /// The button is disabled for the whole synchronous operation, including any message boxes
        /// it shows, and re-enabled when DoImport or DoExport returns.
        /// </summary>
        private void executebutton_Click(object sender, EventArgs e)
        {
            executebutton.Enabled = false;
            if (Import == true)
            {
                DoImport();
            }
            else
            {
                DoExport();
            }
            executebutton.Enabled = true;
        }



    }
}

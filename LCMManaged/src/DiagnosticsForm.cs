/*
 * Builds the utilities window in a fixed order. Designer code creates a tab control holding three
 * empty pages. The constructor then localizes the titles, sets the menu or border for the
 * platform, and puts a control into each remaining page. The layout control wraps the form only
 * after every page has its content. The program's window size, location and font height are
 * applied last.
 */
namespace LCMManaged
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using LayoutManager;

    /// <summary>
    /// The Wi-Fi utilities: Ping, Wi-Fi Debug and Import/Export pages. Import/Export shows only
    /// when the global config's adminFiles is ADMIN_FILES_SHOW.
    /// </summary>
    public class DiagnosticsForm : System.Windows.Forms.Form
    {
        private LayoutControl _diagnosticsLayoutManagerControl;

        private DiagsPingControl _pingControl;
        private DiagsUtilitiesControl _utilitiesControl;
        /// <summary>
        /// Stays null when the admin setting removes the Import/Export page.
        /// </summary>
        private ImportExportForm _importExportControl;

        private void InitializeMUIStrings()
        {
            /* tab page */
            this.debugTabPage.Text = Program.GetString("WIFI") + " " + Program.GetString("DEBUG");
            // This is set while importExportTabPage still exists; the constructor may null it
            // afterwards.
            this.importExportTabPage.Text = Program.GetString("IMPORT") + "/" + Program.GetString("EXPORT");

            /* Form */
            this.Text = Program.GetString("UTILITIES");
        }

        public DiagnosticsForm()
        {
            // InitializeComponent creates the tab pages that InitializeMUIStrings writes to, so it
            // must run first.
            InitializeComponent();
            /* set MUI strings */
            InitializeMUIStrings();

            // On Windows Mobile the form gets the designer's main menu. Elsewhere it becomes a
            // fixed dialog instead of the borderless form the designer sets.
            if (Program.IsWindowsMobile())
            {
                this.Menu = mainMenu1;
            }
            else
            {
                this.FormBorderStyle = FormBorderStyle.FixedDialog;
            }

            this.MaximizeBox = Program.ShowMaxButton();
            this.MinimizeBox = Program.ShowMinButton();

            _pingControl = new DiagsPingControl();
            // Unlike the other two pages, the ping control is added without Dock, so it keeps its
            // own size.
            pingTabPage.Controls.Add(_pingControl);

            _utilitiesControl = new DiagsUtilitiesControl();
            _utilitiesControl.Dock = DockStyle.Fill;
            debugTabPage.Controls.Add(_utilitiesControl);

            if (GlobalSetting.Instance.getAdminFiles() == GlobalSetting.ADMIN_FILES_SHOW)
            {
                _importExportControl = new ImportExportForm();
                _importExportControl.Dock = DockStyle.Fill;
                importExportTabPage.Controls.Add(_importExportControl);
            }
            else
            {
                // The page is taken out of the tab control before it is disposed, and the field is
                // nulled. Any later use of importExportTabPage needs a null check.
                diagsTabControl.Controls.Remove(importExportTabPage);
                importExportTabPage.Dispose();
                importExportTabPage = null;
            }

            // create a "parent" custom layout for the tabs
            this._diagnosticsLayoutManagerControl = new LayoutControl(new RubberLayout());
            this._diagnosticsLayoutManagerControl.Dock = DockStyle.Fill;
            this.Controls.Add(this._diagnosticsLayoutManagerControl);
            // The layout control is added after the tab control, so the form's Controls hold both
            // when it takes in the form's controls.
            this._diagnosticsLayoutManagerControl.AddControlsToLayout(this);

            Program.SetWindowSize(this);
            Program.SetWindowLocation(this);

            // Runs after all page contents exist, so the font change reaches them as well.
            Program.ChangeFontHeight(this);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.diagsTabControl = new System.Windows.Forms.TabControl();
            this.pingTabPage = new System.Windows.Forms.TabPage();
            this.debugTabPage = new System.Windows.Forms.TabPage();
            this.importExportTabPage = new System.Windows.Forms.TabPage();
            this.diagsTabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // diagsTabControl
            // 
            this.diagsTabControl.Controls.Add(this.pingTabPage);
            this.diagsTabControl.Controls.Add(this.debugTabPage);
            this.diagsTabControl.Controls.Add(this.importExportTabPage);
            this.diagsTabControl.Location = new System.Drawing.Point(0, 0);
            this.diagsTabControl.Name = "diagsTabControl";
            this.diagsTabControl.SelectedIndex = 0;
            this.diagsTabControl.Size = new System.Drawing.Size(320, 220);
            this.diagsTabControl.TabIndex = 0;
            // 
            // pingTabPage
            // 
            this.pingTabPage.Location = new System.Drawing.Point(4, 25);
            this.pingTabPage.Name = "pingTabPage";
            this.pingTabPage.Size = new System.Drawing.Size(312, 191);
            this.pingTabPage.Text = "Ping";
            // 
            // debugTabPage
            // 
            this.debugTabPage.Location = new System.Drawing.Point(4, 25);
            this.debugTabPage.Name = "debugTabPage";
            this.debugTabPage.Size = new System.Drawing.Size(312, 191);
            this.debugTabPage.Text = "Wi-Fi Debug";
            // 
            // importExportTabPage
            // 
            this.importExportTabPage.Location = new System.Drawing.Point(4, 25);
            this.importExportTabPage.Name = "importExportTabPage";
            this.importExportTabPage.Size = new System.Drawing.Size(312, 191);
            this.importExportTabPage.Text = "Import/Export";
            // 
            // DiagnosticsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(320, 220);
            this.Controls.Add(this.diagsTabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DiagnosticsForm";
            this.Text = "Utilities";
            this.diagsTabControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.TabControl diagsTabControl;
        private System.Windows.Forms.TabPage pingTabPage;
        private System.Windows.Forms.TabPage debugTabPage;
        private System.Windows.Forms.TabPage importExportTabPage;
    }
}

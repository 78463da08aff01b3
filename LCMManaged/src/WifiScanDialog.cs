/*
 * Lists the Wi-Fi networks reported by a scan and creates a configuration for the one the user
 * picks. On Load the form subscribes to WifiStatusManager's scan-results event and starts
 * scanning; on Closing it stops the scan and unsubscribes. Each batch of results is queued with
 * BeginInvoke onto the list view's UI thread, where rows are merged by SSID. The Select button is
 * enabled only in admin mode with exactly one row selected. Clicking it adds an SDK config for
 * that SSID, then either offers to activate it or opens the security dialog, and closes.
 */
namespace LCMManaged
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;

    public class WifiScanDialog : Form
    {
        private Button Configurebutton;
        private IContainer components;
        private ColumnHeader columnHeaderRSSI;
        private ColumnHeader columnHeaderSecurity;
        private ColumnHeader columnHeaderSSID;
        private LayoutManager.LayoutControl _scanDialogLayoutManagerControl;
        private WifiStatusManager wifiManager;
        private ListView ScanListView;

        private delegate void ScanResultsDelegate(WifiScanResultsEventArgs e);

        public WifiScanDialog()
        {
            this.InitializeComponent();
            this.InitializeMUIStrings();
            if (Program.IsWindowsMobile())
            {
                this.Menu = new MainMenu();
            }
            else
            {
                this.FormBorderStyle = FormBorderStyle.FixedDialog;
            }
            this.MaximizeBox = Program.ShowMaxButton();
            this.MinimizeBox = Program.ShowMinButton();
            this.wifiManager = WifiStatusManager.Instance;
            // The layout host is added before the form is resized to the working area, so the
            // column widths below are taken from the list view's width after that resize.
            this._scanDialogLayoutManagerControl = new LayoutManager.LayoutControl(new LayoutManager.RubberLayout());
            this._scanDialogLayoutManagerControl.Dock = DockStyle.Fill;
            base.Controls.Add(this._scanDialogLayoutManagerControl);
            this._scanDialogLayoutManagerControl.AddControlsToLayout(this);
            base.Size = new Size(Program.GetWorkingAreaWidth(), Program.GetWorkingAreaHeight());
            // The columns split the width 40/40/20; a width of 314 gives 126, 126 and 63.
            this.ScanListView.Columns[0].Width = Convert.ToInt32(this.ScanListView.Width * 0.4);
            this.ScanListView.Columns[1].Width = Convert.ToInt32(this.ScanListView.Width * 0.4);
            this.ScanListView.Columns[2].Width = Convert.ToInt32(this.ScanListView.Width * 0.2);
            Program.SetWindowSize(this);
            Program.SetWindowLocation(this);
            Program.ChangeFontHeight(this);
        }

        private void Configurebutton_Click(object sender, EventArgs e)
        {
            // Zero rows or several selected rows both show the error and leave the dialog open.
            if ((this.ScanListView.SelectedIndices.Count > 1) || (this.ScanListView.SelectedIndices.Count < 1))
            {
                MessageBox.Show(Program.GetString("INFO_SELECT_ONE_PROFILE"), Program.GetString("ERROR"));
            }
            else
            {
                string ssid = this.ScanListView.Items[this.ScanListView.SelectedIndices[0]].Text;
                string configname = ssid;
                // A non-unique SSID prompts for another profile name, prefilled with the SSID.
                // Cancelling returns before any config is created; otherwise configname takes the
                // entered text.
                if (!this.wifiManager.IsProfileUnique(ssid))
                {
                    using (TextInputWindow window = new TextInputWindow(Program.GetString("WARN_UNIQUE_NAME"), ssid, new ProfileNameValidation()))
                    {
                        if (DialogResult.OK != window.ShowDialog())
                        {
                            return;
                        }
                        window.GetEditBoxText(ref configname);
                    }
                }
                // CreateConfig fills the struct passed by ref, and only afterwards are the name
                // and SSID set over it, so AddConfig stores those two values.
                Taldavia.WIFI.SDK.SDCConfig SDCConfig = new Taldavia.WIFI.SDK.SDCConfig();
                Taldavia.WIFI.SDK.SDCERR err = Taldavia.WIFI.SDK.CreateConfig(ref SDCConfig);
                if (err != Taldavia.WIFI.SDK.SDCERR.SUCCESS)
                {
                    MessageBox.Show(Program.GetString("ERR_FAILED_ADD_PROFILE"), Program.GetString("ERROR"));
                }
                else
                {
                    SDCConfig.configName = configname;
                    SDCConfig.SSID = ssid;
                    err = Taldavia.WIFI.SDK.AddConfig(ref SDCConfig);
                    if (err != Taldavia.WIFI.SDK.SDCERR.SUCCESS)
                    {
                        MessageBox.Show(Program.GetString("ERR_FAILED_ADD_PROFILE"), Program.GetString("ERROR"));
                    }
                    else
                    {
                        // The Tag holds the security type stored by the results worker. A WEP_OPEN
                        // network skips the security dialog and is only offered for activation;
                        // every other type opens WifiSecurityDialog with the new config.
                        if ((Taldavia.WIFI.SDK.WEPTYPE)this.ScanListView.Items[this.ScanListView.SelectedIndices[0]].Tag == Taldavia.WIFI.SDK.WEPTYPE.WEP_OPEN)
                        {
                            DialogResult dialogResult = MessageBox.Show(Program.GetString("WARN_MAKE_PROFILE_ACTIVE") + "(" + SDCConfig.configName + ")", "", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
                            if (DialogResult.Yes == dialogResult)
                            {
                                // The wait cursor covers only the ActivateConfig call, and a No
                                // answer leaves the profile added but not activated.
                                Cursor.Current = Cursors.WaitCursor;
                                Taldavia.WIFI.SDK.ActivateConfig(SDCConfig.configName);
                                Cursor.Current = Cursors.Default;
                            }
                        }
                        else
                        {
                            using (WifiSecurityDialog securityDialog = new WifiSecurityDialog(ref SDCConfig, (Taldavia.WIFI.SDK.WEPTYPE)this.ScanListView.Items[this.ScanListView.SelectedIndices[0]].Tag))
                            {
                                securityDialog.ShowDialog();
                            }
                        }
                        // Reached in both branches once AddConfig has succeeded; a failed create
                        // or add leaves the dialog open for another try.
                        base.Close();
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Configurebutton = new Button();
            this.ScanListView = new ListView();
            this.columnHeaderSSID = new ColumnHeader();
            this.columnHeaderSecurity = new ColumnHeader();
            this.columnHeaderRSSI = new ColumnHeader();
            base.SuspendLayout();
            this.Configurebutton.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.Configurebutton.Enabled = false;
            this.Configurebutton.Location = new Point(205, 192);
            this.Configurebutton.Name = "Configurebutton";
            this.Configurebutton.Size = new Size(112, 25);
            this.Configurebutton.TabIndex = 1;
            this.Configurebutton.Text = "Select";
            this.Configurebutton.Click += new EventHandler(this.Configurebutton_Click);
            this.ScanListView.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.ScanListView.Columns.Add(this.columnHeaderSSID);
            this.ScanListView.Columns.Add(this.columnHeaderSecurity);
            this.ScanListView.Columns.Add(this.columnHeaderRSSI);
            this.ScanListView.FullRowSelect = true;
            this.ScanListView.Location = new Point(3, 0);
            this.ScanListView.Name = "ScanListView";
            this.ScanListView.Size = new Size(314, 175);
            this.ScanListView.TabIndex = 2;
            this.ScanListView.View = View.Details;
            this.ScanListView.SelectedIndexChanged += new EventHandler(this.ScanListView_SelectedIndexChanged);
            this.columnHeaderSSID.Text = "Network";
            this.columnHeaderSSID.Width = 123;
            this.columnHeaderSecurity.Text = "Security";
            this.columnHeaderSecurity.Width = 123;
            this.columnHeaderRSSI.Text = "RSSI";
            this.columnHeaderRSSI.Width = 65;
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = SystemColors.Desktop;
            base.ClientSize = new Size(320, 220);
            base.Controls.Add(this.ScanListView);
            base.Controls.Add(this.Configurebutton);
            base.FormBorderStyle = FormBorderStyle.None;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "WifiScanDialog";
            this.Text = "Select a Wi-Fi Network";
            base.Load += new EventHandler(this.WifiScanDialog_Load);
            base.Closing += new CancelEventHandler(this.WifiScanDialog_Closing);
            base.ResumeLayout(false);
        }

        private void InitializeMUIStrings()
        {
            this.Configurebutton.Text = Program.GetString("SELECT");
            this.columnHeaderSSID.Text = Program.GetString("NETWORK_STR");
            this.columnHeaderSecurity.Text = Program.GetString("SECURITY");
            this.columnHeaderRSSI.Text = Program.GetString("RSSI");
            this.Text = Program.GetString("INFO_SELECT_NETWORK");
        }

        private void ScanListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Re-evaluated on each selection change, so the admin-mode check takes effect at the
            // next change of selection.
            if (StateClass.Instance.InAdminMode() && (this.ScanListView.SelectedIndices.Count == 1))
            {
                this.Configurebutton.Enabled = true;
            }
            else
            {
                this.Configurebutton.Enabled = false;
            }
        }

        private void _WSD_ScanResultsEventHandler(WifiScanResultsEventArgs e)
        {
            // Whatever thread raises the event, BeginInvoke queues the worker onto the list view's
            // UI thread without waiting, so rows are changed only there.
            this.ScanListView.BeginInvoke(new ScanResultsDelegate(this._WSD_ScanResultsEventHandlerWorker), new object[] { e });
        }

        private void _WSD_ScanResultsEventHandlerWorker(WifiScanResultsEventArgs e)
        {
            // The entry count is read from the first element of e.list. Each entry contributes
            // only its first BSSID's SSID, security text and RSSI.
            uint numberOfItems = e.list[0].NumberOfItems;
            int count = 0;
            bool found = false;
            for (int i = 0; i < numberOfItems; i++)
            {
                // The row count is taken for each entry, so access points sharing an SSID give
                // one row even in the first batch.
                count = this.ScanListView.Items.Count;
                found = false;
                ListViewItem item = new ListViewItem(e.list[i].Bssid[0].ssid.ToString());
                item.SubItems.Add(DisplayTranslation.findOptionString(ProfileItemTag.WEP_TYPE_ITEM, (int)e.list[i].Bssid[0].wepType));
                item.SubItems.Add(e.list[i].Bssid[0].rssi.ToString());
                // The security type is kept as an int in Tag, and Configurebutton_Click reads it
                // back to choose between activation and the security dialog.
                item.Tag = (int)e.list[i].Bssid[0].wepType;
                // An empty list has nothing to match against, so the row is added directly.
                if (count == 0)
                {
                    this.ScanListView.Items.Add(item);
                }
                else
                {
                    // Matching is by exact, case-sensitive SSID text. A match refreshes only the
                    // RSSI column, leaving the security text and Tag from the first sighting: "A"
                    // at -60 and later "A" at -50 give one row showing -50. Rows are never
                    // removed, so networks that drop out stay listed.
                    foreach (ListViewItem existingItem in this.ScanListView.Items)
                    {
                        if (existingItem.Text.Equals(e.list[i].Bssid[0].ssid.ToString()))
                        {
                            found = true;
                            existingItem.SubItems[2].Text = e.list[i].Bssid[0].rssi.ToString();
                            break;
                        }
                    }
                    if (!found)
                    {
                        this.ScanListView.Items.Add(item);
                    }
                }
            }
        }

        private void WifiScanDialog_Closing(object sender, CancelEventArgs e)
        {
            // Stopping the scan and detaching the handler means no further batches are queued to
            // this form once it closes.
            this.wifiManager.ScanStop();
            this.wifiManager.WSM_WifiScanResultsEvent -= new WSM_WiFiScanResultsDelegate(this._WSD_ScanResultsEventHandler);
        }

        private void WifiScanDialog_Load(object sender, EventArgs e)
        {
            // The handler is attached before ScanStart, so results raised as soon as scanning
            // begins already reach the list.
            this.wifiManager.WSM_WifiScanResultsEvent += new WSM_WiFiScanResultsDelegate(this._WSD_ScanResultsEventHandler);
            this.wifiManager.ScanStart();
        }
    }
}

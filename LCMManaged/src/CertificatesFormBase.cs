/*
 * Records where the Wi-Fi SDK should find a certificate and packs that choice into a fixed 48-byte
 * buffer. The radio buttons set certLocation and enable only the input that belongs to it. OK
 * reads that location and fills a fresh buffer with either the file name's ASCII bytes or the
 * chosen certificate's hash, then closes the dialog with DialogResult.OK. InitializeMUIStrings,
 * SetupLayoutManager and populateCertificateListView are protected and not called here; they write
 * to controls that InitializeComponent creates. FindCertificateName works the other way, turning a
 * saved location and buffer back into a display name.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Windows.Forms;

namespace LCMManaged
{
    /// <summary>
    /// Base of the certificate picker. It creates every control and wires the events; the
    /// orientation classes only place them and choose the stores and the starting location.
    /// OK keeps the choice: the location, the certificate bytes for the SDK (the file name for
    /// CL_FILE, the SHA-1 hash of the chosen certificate for CL_SELECTCERT) and a name to show.
    /// </summary>
    public class CertificatesFormBase : System.Windows.Forms.Form
    {
        protected MainMenu mainMenu1;
        protected TabControl certTabControl;
        protected TabPage tabPage1;
        protected TabPage tabPage2;
        protected Panel radioButtonPanel;
        protected ListView certListView;
        protected ListView middleCertListView;
        protected ColumnHeader columnHeader1;
        protected ColumnHeader columnHeader2;
        protected ColumnHeader columnHeader3;
        protected ColumnHeader columnHeader4;
        protected Button OKButton;
        protected RadioButton noneRadioButton;
        protected RadioButton fileNameRadioButton;
        protected RadioButton fullStoreRadioButton;
        protected RadioButton selectCertRadioButton;
        protected TextBox fileNameTextBox;

        protected Taldavia.WIFI.SDK.CERTLOCATION certLocation;
        /// <summary>
        /// Sized for the SDK's certificate field. OK replaces it with a new zeroed array on each
        /// accepted click, so no bytes from an earlier choice remain.
        /// </summary>
        private byte[] certificate = new byte[48];
        private string certificateName = "";

        private LayoutManager.LayoutControl _certificatesLayoutManagerControl;
        private LayoutManager.LayoutControl _radioButtonLayoutManagerControl;

        public CertificatesFormBase()
        {
            InitializeComponent();

            this.MaximizeBox = Program.ShowMaxButton();
            this.MinimizeBox = Program.ShowMinButton();
        }

        protected void InitializeMUIStrings()
        {
            this.noneRadioButton.Text = Program.GetString("NONE");
            this.fileNameRadioButton.Text = Program.GetString("FILE_NAME");
            this.fullStoreRadioButton.Text = Program.GetString("FULL_MS_STORE");
            this.selectCertRadioButton.Text = Program.GetString("SELECT_CERT");
            this.OKButton.Text = Program.GetString("OK");
        }

        protected void SetupLayoutManager()
        {
            // The outer layout control fills the form and takes in the form's own controls. The
            // second does the same inside radioButtonPanel, so the radio buttons are laid out
            // within their panel.
            this._certificatesLayoutManagerControl = new LayoutManager.LayoutControl(new LayoutManager.RubberLayout());
            this._certificatesLayoutManagerControl.Dock = DockStyle.Fill;
            this.Controls.Add(this._certificatesLayoutManagerControl);
            this._certificatesLayoutManagerControl.AddControlsToLayout(this);

            this._radioButtonLayoutManagerControl = new LayoutManager.LayoutControl(new LayoutManager.RubberLayout());
            this._radioButtonLayoutManagerControl.Dock = DockStyle.Fill;
            this.radioButtonPanel.Controls.Add(this._radioButtonLayoutManagerControl);
            this._radioButtonLayoutManagerControl.AddControlsToLayout(this.radioButtonPanel);
        }

        /// <summary>
        /// Lists the certificates of one store (current user) by issuer and expiration date; each
        /// row keeps its certificate in Tag.
        /// </summary>
        protected void populateCertificateListView(StoreName storeName, ListView listView)
        {
            // Rows are appended, never cleared, so calling this twice for one list view lists the
            // store twice. The store is opened read-only and closed in finally, even if reading a
            // certificate throws.
            X509Store store = new X509Store(storeName, StoreLocation.CurrentUser);
            try
            {
                store.Open(OpenFlags.ReadOnly);
                foreach (X509Certificate2 cert in store.Certificates)
                {
                    ListViewItem item = new ListViewItem(cert.GetNameInfo(X509NameType.SimpleName, true));
                    item.SubItems.Add(cert.NotAfter.ToShortDateString());
                    item.Tag = cert;
                    listView.Items.Add(item);
                }
            }
            finally
            {
                store.Close();
            }
        }

        public Taldavia.WIFI.SDK.CERTLOCATION GetCertificateLocation()
        {
            return this.certLocation;
        }

        public byte[] GetCertificate()
        {
            return this.certificate;
        }

        public string GetCertificateName()
        {
            return this.certificateName;
        }

        /// <summary>
        /// The name shown for stored certificate bytes: the file name for CL_FILE, the
        /// certificate with that hash in the stores the picker lists for CL_SELECTCERT.
        /// </summary>
        public static string FindCertificateName(Taldavia.WIFI.SDK.CERTLOCATION location, byte[] cert)
        {
            switch (location)
            {
                case Taldavia.WIFI.SDK.CERTLOCATION.CL_FILE:
                    // Trailing NULs are the zero padding of the 48-byte buffer. For example,
                    // "ca.cer" comes back as "ca.cer" rather than followed by 42 NUL characters.
                    return Encoding.ASCII.GetString(cert).TrimEnd('\0');
                case Taldavia.WIFI.SDK.CERTLOCATION.CL_FULLSTORE:
                    return Program.GetString("FULL_MS_STORE");
                case Taldavia.WIFI.SDK.CERTLOCATION.CL_SELECTCERT:
                    // The three current-user stores are searched in this order, and the first
                    // certificate whose hash matches wins. If none matches, the result is an empty
                    // string.
                    foreach (StoreName storeName in new StoreName[] { StoreName.My, StoreName.Root, StoreName.CertificateAuthority })
                    {
                        X509Store store = new X509Store(storeName, StoreLocation.CurrentUser);
                        store.Open(OpenFlags.ReadOnly);
                        foreach (X509Certificate2 storeCert in store.Certificates)
                        {
                            byte[] hash = storeCert.GetCertHash();
                            // Only the first hash.Length bytes of the buffer take part (20 for a
                            // SHA-1 hash), so the zero padding after them is ignored. Comparing
                            // the Base64 strings compares the bytes.
                            byte[] storedHash = new byte[hash.Length];
                            Array.Copy(cert, storedHash, hash.Length);
                            if (Convert.ToBase64String(hash).Equals(Convert.ToBase64String(storedHash)))
                            {
                                store.Close();
                                return storeCert.GetNameInfo(X509NameType.SimpleName, true);
                            }
                        }
                        store.Close();
                    }
                    return "";
                // CL_NONE and any location not listed give an empty name.
                default:
                    return "";
            }
        }

        private void radioButton_CheckedChanged(object sender, EventArgs e)
        {
            // At most one input is enabled: the text box for File Name, both list views for Select
            // Cert, and nothing for None or Full Store.
            this.fileNameTextBox.Enabled = this.fileNameRadioButton.Checked;
            this.certListView.Enabled = this.selectCertRadioButton.Checked;
            this.middleCertListView.Enabled = this.selectCertRadioButton.Checked;

            // A radio button being unchecked also raises this event. Because the chain reads the
            // current Checked states, the state after the last event matches the button now
            // checked. With none checked, certLocation keeps its previous value.
            if (this.noneRadioButton.Checked)
                this.certLocation = Taldavia.WIFI.SDK.CERTLOCATION.CL_NONE;
            else if (this.fileNameRadioButton.Checked)
                this.certLocation = Taldavia.WIFI.SDK.CERTLOCATION.CL_FILE;
            else if (this.fullStoreRadioButton.Checked)
                this.certLocation = Taldavia.WIFI.SDK.CERTLOCATION.CL_FULLSTORE;
            else if (this.selectCertRadioButton.Checked)
                this.certLocation = Taldavia.WIFI.SDK.CERTLOCATION.CL_SELECTCERT;
        }

        /// <summary>
        /// A source must be checked and, for Select Cert, a certificate chosen on the tab shown;
        /// until then OK does nothing.
        /// </summary>
        private void OKButton_Click(object sender, EventArgs e)
        {
            if (!this.noneRadioButton.Checked && !this.fileNameRadioButton.Checked && !this.fullStoreRadioButton.Checked && !this.selectCertRadioButton.Checked)
            {
                // Returning without setting DialogResult leaves the dialog open.
                return;
            }
            // A new zeroed buffer is made for each accepted click; CL_NONE and CL_FULLSTORE leave
            // it all zero.
            this.certificate = new byte[48];
            this.certificateName = "";

            if (this.certLocation == Taldavia.WIFI.SDK.CERTLOCATION.CL_FILE)
            {
                this.certificateName = this.fileNameTextBox.Text;
                byte[] name = Encoding.ASCII.GetBytes(this.certificateName);
                // At most 47 bytes are copied, so the last byte stays zero. A 60-character name
                // keeps only its first 47 bytes here, while certificateName keeps all 60.
                // Encoding.ASCII turns any non-ASCII character into '?'.
                Array.Copy(name, this.certificate, Math.Min(name.Length, this.certificate.Length - 1));
            }
            else if (this.certLocation == Taldavia.WIFI.SDK.CERTLOCATION.CL_FULLSTORE)
            {
                this.certificateName = Program.GetString("FULL_MS_STORE");
            }
            else if (this.certLocation == Taldavia.WIFI.SDK.CERTLOCATION.CL_SELECTCERT)
            {
                // Index 1 is the second tab, whose list is middleCertListView; any other tab uses
                // certListView. The selection always comes from the tab in front, even if the
                // other list also has a row selected.
                ListView listView = (this.certTabControl.SelectedIndex == 1) ? this.middleCertListView : this.certListView;
                if (listView.SelectedItems.Count == 0)
                {
                    return;
                }
                X509Certificate2 cert = (X509Certificate2)listView.SelectedItems[0].Tag;
                // GetCertHash returns the 20-byte SHA-1 hash. It fills the start of the 48-byte
                // buffer and leaves the rest zero, which is the layout FindCertificateName
                // compares against.
                byte[] hash = cert.GetCertHash();
                Array.Copy(hash, this.certificate, hash.Length);
                // The row text, the issuer's simple name, becomes the display name.
                this.certificateName = listView.SelectedItems[0].Text;
            }

            // Setting DialogResult closes a modal dialog and makes ShowDialog return OK.
            this.DialogResult = DialogResult.OK;
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Creates the controls, connects all four radio buttons to one shared handler, and
        /// connects OK to its click handler. No sizes, positions or texts are set here.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.certTabControl = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.radioButtonPanel = new System.Windows.Forms.Panel();
            this.certListView = new System.Windows.Forms.ListView();
            this.middleCertListView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.OKButton = new System.Windows.Forms.Button();
            this.noneRadioButton = new System.Windows.Forms.RadioButton();
            this.fileNameRadioButton = new System.Windows.Forms.RadioButton();
            this.fullStoreRadioButton = new System.Windows.Forms.RadioButton();
            this.selectCertRadioButton = new System.Windows.Forms.RadioButton();
            this.fileNameTextBox = new System.Windows.Forms.TextBox();
            this.certTabControl.SuspendLayout();
            this.radioButtonPanel.SuspendLayout();
            this.SuspendLayout();
            this.noneRadioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            this.fileNameRadioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            this.fullStoreRadioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            this.selectCertRadioButton.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
            this.OKButton.Click += new System.EventHandler(this.OKButton_Click);
            this.certTabControl.ResumeLayout(false);
            this.radioButtonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}

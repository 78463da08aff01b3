/*
 * Shows a portrait-sized certificate picker whose contents depend on the requested certificate
 * type and current location. The constructor first lays out the controls, then fills the list
 * views from the Windows certificate stores chosen by the type, hiding the options that do not
 * apply. It then checks the radio button and enables the file box or list to match the location,
 * and stores that location on the form. Last, Program sizes, places and rescales the window.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.IO;
using Taldavia;

namespace LCMManaged
{
    /// <summary>
    /// Certificate picker laid out for portrait screens. The constructor uses the certificate type
    /// passed in to decide which stores are listed and which source options are offered.
    /// </summary>
    public class CertificatesFormPortrait : CertificatesFormBase
    {
         #region Windows Form Designer generated code
 	    private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// CertName is only read for CL_FILE, where it fills the file name box. Every other
        /// location ignores it.
        /// </summary>
        public CertificatesFormPortrait(CertificateFormTag certType, Taldavia.WIFI.SDK.CERTLOCATION certLocation, string CertName)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Runs before the type-specific captions below, so the first tab's caption set there
            // is the one the user sees.
            InitializeMUIStrings();

            //
            // Setup our Menus
            //
            if (Program.IsWindowsMobile()) this.Menu = mainMenu1;
            else this.FormBorderStyle = FormBorderStyle.FixedDialog;

            SetupLayoutManager();

            //
            // The WiFiProfileDialog will supply which certificate type and location.
            // We will retrieve the available certificates and then populate the appropriate
            // values within this form.
            //
            if (certType.Equals(CertificateFormTag.CA_CERT_ITEM))
            {
                // Replaces the fixed "Root" caption that InitializeComponent gave the first tab
                // with a localized string.
                this.certTabControl.TabPages[0].Text = Program.GetString("ROOT");
                // CA certificates: trusted roots go on the first tab and intermediate authorities
                // on the second.
                populateCertificateListView(StoreName.Root, this.certListView);
                populateCertificateListView(StoreName.CertificateAuthority, this.middleCertListView);
            }
            else
            {
                this.certTabControl.TabPages[0].Text = Program.GetString("USER");
                // Any other type lists only the personal store, so the file and full-store sources
                // are hidden and the intermediate tab is dropped.
                populateCertificateListView(StoreName.My, this.certListView);
                this.fileNameRadioButton.Hide();
                this.fileNameTextBox.Hide();
                this.fullStoreRadioButton.Hide();
                // Index 1 is valid here because InitializeComponent always adds two pages, and the
                // first tab's caption has already been set.
                this.certTabControl.TabPages.RemoveAt(1);
            }

            // A location matching no case leaves every radio button unchecked and the file box and
            // list as they were before the switch. Only CL_SELECTCERT keeps the list usable.
            switch (certLocation)
            {
                case Taldavia.WIFI.SDK.CERTLOCATION.CL_NONE:
                    this.noneRadioButton.Checked = true;
                    this.fileNameTextBox.Enabled = false;
                    // Only the first tab's list is disabled in any case, so middleCertListView on
                    // the intermediate tab keeps its enabled state.
                    this.certListView.Enabled = false;
                    break;
                case Taldavia.WIFI.SDK.CERTLOCATION.CL_SELECTCERT:
                    this.selectCertRadioButton.Checked = true;
                    this.fileNameTextBox.Enabled = false;
                    break;
                case Taldavia.WIFI.SDK.CERTLOCATION.CL_FULLSTORE:
                    this.fullStoreRadioButton.Checked = true;
                    this.fileNameTextBox.Enabled = false;
                    this.certListView.Enabled = false;
                    break;
                case Taldavia.WIFI.SDK.CERTLOCATION.CL_FILE:
                    this.fileNameRadioButton.Checked = true;
                    // This is the only case that enables the file box, which InitializeComponent
                    // creates disabled.
                    this.fileNameTextBox.Enabled = true;
                    this.certListView.Enabled = false;
                    this.fileNameTextBox.Text = CertName;
                    break;
            }

            // Kept as passed in, even when it matched no case above.
            this.certLocation = certLocation;

            //
            // Size our window.
            //
            Program.SetWindowSize(this);

            //
            //Set our location.
            //
            Program.SetWindowLocation(this);

            //
            // Adjust fonts if necessary
            //
            Program.ChangeFontHeight(this);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // This is true when the call comes through Dispose() rather than a finalizer, and only
            // then is the components container released.
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            // Runs on both paths so the base form can release its own resources.
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.certTabControl.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.radioButtonPanel.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // certTabControl
            // 
            this.certTabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.certTabControl.Controls.Add(this.tabPage1);
            this.certTabControl.Controls.Add(this.tabPage2);
            this.certTabControl.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.certTabControl.Location = new System.Drawing.Point(0, 100);
            this.certTabControl.Size = new System.Drawing.Size(238, 195);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.certListView);
            this.tabPage1.Location = new System.Drawing.Point(4, 25);
            this.tabPage1.Size = new System.Drawing.Size(230, 166);
            this.tabPage1.Text = "Root";
            // 
            // certListView
            // 
            this.certListView.Columns.Add(this.columnHeader1);
            this.certListView.Columns.Add(this.columnHeader2);
            this.certListView.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.certListView.FullRowSelect = true;
            this.certListView.Size = new System.Drawing.Size(228, 166);
            this.certListView.View = System.Windows.Forms.View.Details;
            // 
            // OKButton
            // 
            this.OKButton.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.OKButton.Location = new System.Drawing.Point(110, 3);
            this.OKButton.Size = new System.Drawing.Size(120, 18);
            this.OKButton.TabIndex = 1;
            this.OKButton.Text = "OK";
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Issuer";
            this.columnHeader1.Width = 124;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Expiration Date";
            this.columnHeader2.Width = 99;
            // 
            // selectCertRadioButton
            // 
            this.selectCertRadioButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.selectCertRadioButton.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.selectCertRadioButton.Location = new System.Drawing.Point(3, 68);
            this.selectCertRadioButton.Size = new System.Drawing.Size(94, 20);
            this.selectCertRadioButton.TabIndex = 2;
            this.selectCertRadioButton.Text = "Select Cert";
            // 
            // fullStoreRadioButton
            // 
            this.fullStoreRadioButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.fullStoreRadioButton.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.fullStoreRadioButton.Location = new System.Drawing.Point(3, 46);
            this.fullStoreRadioButton.Size = new System.Drawing.Size(101, 20);
            this.fullStoreRadioButton.TabIndex = 3;
            this.fullStoreRadioButton.Text = "Full MS Store";
            // 
            // fileNameRadioButton
            // 
            this.fileNameRadioButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.fileNameRadioButton.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.fileNameRadioButton.Location = new System.Drawing.Point(3, 25);
            this.fileNameRadioButton.Size = new System.Drawing.Size(88, 20);
            this.fileNameRadioButton.TabIndex = 4;
            this.fileNameRadioButton.Text = "File Name";
            // 
            // radioButtonPanel
            // 
            this.radioButtonPanel.Controls.Add(this.noneRadioButton);
            this.radioButtonPanel.Controls.Add(this.fileNameTextBox);
            this.radioButtonPanel.Controls.Add(this.OKButton);
            this.radioButtonPanel.Controls.Add(this.selectCertRadioButton);
            this.radioButtonPanel.Controls.Add(this.fullStoreRadioButton);
            this.radioButtonPanel.Controls.Add(this.fileNameRadioButton);
            this.radioButtonPanel.Location = new System.Drawing.Point(4, 3);
            this.radioButtonPanel.Size = new System.Drawing.Size(234, 91);
            // 
            // fileNameTextBox
            // 
            this.fileNameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.fileNameTextBox.Enabled = false;
            this.fileNameTextBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.fileNameTextBox.Location = new System.Drawing.Point(110, 25);
            this.fileNameTextBox.Size = new System.Drawing.Size(120, 23);
            this.fileNameTextBox.TabIndex = 5;
            // 
            // noneRadioButton
            // 
            this.noneRadioButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.noneRadioButton.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.noneRadioButton.Location = new System.Drawing.Point(3, 3);
            this.noneRadioButton.Size = new System.Drawing.Size(93, 20);
            this.noneRadioButton.TabIndex = 6;
            this.noneRadioButton.Text = "None";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.middleCertListView);
            this.tabPage2.Location = new System.Drawing.Point(4, 25);
            this.tabPage2.Size = new System.Drawing.Size(230, 166);
            this.tabPage2.Text = "Intermediate";
            // 
            // middleCertListView
            // 
            this.middleCertListView.Columns.Add(this.columnHeader3);
            this.middleCertListView.Columns.Add(this.columnHeader4);
            this.middleCertListView.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.middleCertListView.FullRowSelect = true;
            this.middleCertListView.Size = new System.Drawing.Size(228, 166);
            this.middleCertListView.TabIndex = 1;
            this.middleCertListView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Issuer";
            this.columnHeader3.Width = 122;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Expiration Date";
            this.columnHeader4.Width = 150;
            // 
            // CertificatesFormPortrait
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(238, 295);
            this.Controls.Add(this.certTabControl);
            this.Controls.Add(this.radioButtonPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "CertificatesFormPortrait";
            this.Text = "Certificates";
            this.certTabControl.ResumeLayout(false);

            this.tabPage1.ResumeLayout(false);
            this.radioButtonPanel.ResumeLayout(false);

            this.tabPage2.ResumeLayout(false);

            this.ResumeLayout(false);
        }
        #endregion
        #endregion
    }
}

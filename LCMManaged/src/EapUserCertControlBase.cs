/*
 * Holds the user name, user certificate and CA certificate inputs of an EAP-TLS style panel and
 * forwards each edit or button press to the ProfileUIManager singleton. A derived class must call
 * SetupInstanceManagers before PopulateEapUserCertControls or before any event fires, because the
 * populate method and all three handlers use the manager field, which stays null until then.
 * InitializeMUIStrings fills the label captions, and SetupLayoutManager docks a rubber layout over
 * the whole control.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace LCMManaged
{
    /// <summary>
    /// Base for the EAP-TLS / PEAP-TLS panel: user name, user certificate and CA certificate.
    /// The constructor only builds controls and wires their events; derived classes place them
    /// and call the setup methods.
    /// </summary>
    public class EapUserCertControlBase : UserControl
    {
        protected Panel panel1;
        protected TextBox eapUcUserNameTextBox;
        protected TextBox eapUcUserCertTextBox;
        protected TextBox eapUcCaCertTextBox;
        protected Label ucUserNameLabel;
        protected Label ucUserCertLabel;
        protected Label ucCaCertLabel;
        protected Button eapUcUserCertButton;
        protected Button eapUcCaCertButton;
        private LayoutManager.LayoutControl _eapUserCertLayoutManagerControl;
        /// <summary>
        /// Assigned only by SetupInstanceManagers. It is the same instance that the password
        /// panel's SetEapUserName calls go to.
        /// </summary>
        private ProfileUIManager _profileUIManager;
        private Container components = null;

        public EapUserCertControlBase()
        {
            this.InitializeComponent();
        }

        protected void SetupInstanceManagers()
        {
            this._profileUIManager = ProfileUIManager.Instance;
        }

        protected void InitializeMUIStrings()
        {
            this.ucUserNameLabel.Text = Program.GetString("USER_NAME");
            this.ucUserCertLabel.Text = Program.GetString("USER_CERT");
            this.ucCaCertLabel.Text = Program.GetString("CA_CERT");
        }

        protected void SetupLayoutManager()
        {
            // The layout control is docked to Fill and added to Controls before
            // AddControlsToLayout receives this control, so it covers the whole panel area.
            this._eapUserCertLayoutManagerControl = new LayoutManager.LayoutControl(new LayoutManager.RubberLayout());
            this._eapUserCertLayoutManagerControl.Dock = DockStyle.Fill;
            this.Controls.Add(this._eapUserCertLayoutManagerControl);
            this._eapUserCertLayoutManagerControl.AddControlsToLayout(this);
        }

        public void PopulateEapUserCertControls()
        {
            // The three boxes are handed over, not their text. If the manager puts text into the
            // user name box, that raises the TextChanged handler below, which sends the value
            // straight back.
            this._profileUIManager.PopulateEapUserCertControl(this.eapUcUserNameTextBox, this.eapUcUserCertTextBox, this.eapUcCaCertTextBox);
        }

        protected void eapUcUserNameTextBox_TextChanged(object sender, EventArgs e)
        {
            // TextChanged fires for every change, including changes made by code, so the manager
            // receives the full user name after each keystroke.
            this._profileUIManager.SetEapUserName(this.eapUcUserNameTextBox.Text);
        }

        protected void eapUcUserCertButton_Click(object sender, EventArgs e)
        {
            // The text box itself is passed, in the same way the CA button passes its own box.
            this._profileUIManager.SelectUserCert(this.eapUcUserCertTextBox);
        }

        protected void eapUcCaCertButton_Click(object sender, EventArgs e)
        {
            this._profileUIManager.SelectCaCert(this.eapUcCaCertTextBox);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only when it exists and only on an explicit
            // Dispose. base.Dispose then releases the child controls.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Sets no position, size or text and adds nothing to Controls, so these fields appear only
        /// where a derived class puts them. Each SuspendLayout is paired with ResumeLayout(false),
        /// which resumes without forcing a layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.eapUcUserNameTextBox = new System.Windows.Forms.TextBox();
            this.eapUcUserCertTextBox = new System.Windows.Forms.TextBox();
            this.eapUcCaCertTextBox = new System.Windows.Forms.TextBox();
            this.ucUserNameLabel = new System.Windows.Forms.Label();
            this.ucUserCertLabel = new System.Windows.Forms.Label();
            this.ucCaCertLabel = new System.Windows.Forms.Label();
            this.eapUcUserCertButton = new System.Windows.Forms.Button();
            this.eapUcCaCertButton = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // eapUcUserNameTextBox
            // 
            this.eapUcUserNameTextBox.TextChanged += new System.EventHandler(this.eapUcUserNameTextBox_TextChanged);
            // 
            // eapUcUserCertButton
            // 
            this.eapUcUserCertButton.Click += new System.EventHandler(this.eapUcUserCertButton_Click);
            // 
            // eapUcCaCertButton
            // 
            this.eapUcCaCertButton.Click += new System.EventHandler(this.eapUcCaCertButton_Click);
            // 
            // panel1
            // 
            this.panel1.ResumeLayout(false);
            // 
            // EapUserCertControlBase
            // 
            this.ResumeLayout(false);
        }
        #endregion
    }
}

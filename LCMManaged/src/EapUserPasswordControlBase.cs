/*
 * Collects the user name, password and CA certificate for a password-based EAP panel and forwards
 * each change to the ProfileUIManager singleton. SetupInstanceManagers has to run before
 * PopulateEapUserPasswordControls and before any text or click event, because all of those use the
 * manager field, which is null until then. The user name goes through the same SetEapUserName call
 * as the certificate panel, so both panels feed one manager setter.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace LCMManaged
{
    /// <summary>
    /// Base for the PEAP-MSCHAP / PEAP-GTC / EAP-TTLS panel: user name, password and CA
    /// certificate. The constructor only builds controls and wires their events; derived classes
    /// place them and call the setup methods.
    /// </summary>
    public class EapUserPasswordControlBase : UserControl
    {
        protected Label label1;
        protected Label label2;
        protected Label eapPanelCaCertLabel;
        protected Panel panel1;
        protected TextBox eapPanelUserNameTextBox;
        protected TextBox eapPanelPasswordTextBox;
        protected TextBox eapPanelCaCertTextBox;
        protected Button caCertButton;
        private LayoutManager.LayoutControl _eapUserPasswordLayoutManagerControl;
        /// <summary>
        /// Null until SetupInstanceManagers runs. Nothing else in this class assigns it.
        /// </summary>
        private ProfileUIManager _profileUIManager;
        private Container components = null;

        public EapUserPasswordControlBase()
        {
            this.InitializeComponent();
        }

        protected void SetupInstanceManagers()
        {
            this._profileUIManager = ProfileUIManager.Instance;
        }

        protected void InitializeMUIStrings()
        {
            this.label1.Text = Program.GetString("USER_NAME");
            this.label2.Text = Program.GetString("PASSWORD");
            this.eapPanelCaCertLabel.Text = Program.GetString("CA_CERT");
        }

        protected void SetupLayoutManager()
        {
            // Docked to Fill and added to Controls first; AddControlsToLayout is then given this
            // whole control.
            this._eapUserPasswordLayoutManagerControl = new LayoutManager.LayoutControl(new LayoutManager.RubberLayout());
            this._eapUserPasswordLayoutManagerControl.Dock = DockStyle.Fill;
            this.Controls.Add(this._eapUserPasswordLayoutManagerControl);
            this._eapUserPasswordLayoutManagerControl.AddControlsToLayout(this);
        }

        public void PopulateEapUserPasswordControls()
        {
            // Hands over the three boxes. If the manager sets their text, the user name and
            // password handlers fire and pass those values back to it.
            this._profileUIManager.PopulateEapUserPasswordControl(this.eapPanelUserNameTextBox, this.eapPanelPasswordTextBox, this.eapPanelCaCertTextBox);
        }

        protected void eapPanelUserNameTextBox_TextChanged(object sender, EventArgs e)
        {
            // Runs on every text change, including changes made by code, and sends the full
            // current user name each time.
            this._profileUIManager.SetEapUserName(this.eapPanelUserNameTextBox.Text);
        }

        protected void eapPanelPasswordTextBox_TextChanged(object sender, EventArgs e)
        {
            // Each edit sends the whole current password. No trimming or check happens in this
            // method.
            this._profileUIManager.SetEapUserPassword(this.eapPanelPasswordTextBox.Text);
        }

        protected void caCertButton_Click(object sender, EventArgs e)
        {
            // This panel has no user certificate, so only the CA box goes to the selection call.
            this._profileUIManager.SelectCaCert(this.eapPanelCaCertTextBox);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            // Runs whether or not the designer container existed, so the child controls are still
            // released.
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Controls are only created and wired here: none gets a position, size or text, and none
        /// is added to Controls.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.eapPanelCaCertLabel = new System.Windows.Forms.Label();
            this.eapPanelUserNameTextBox = new System.Windows.Forms.TextBox();
            this.eapPanelPasswordTextBox = new System.Windows.Forms.TextBox();
            this.eapPanelCaCertTextBox = new System.Windows.Forms.TextBox();
            this.caCertButton = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // eapPanelUserNameTextBox
            // 
            this.eapPanelUserNameTextBox.TextChanged += new System.EventHandler(this.eapPanelUserNameTextBox_TextChanged);
            // 
            // eapPanelPasswordTextBox
            // 
            this.eapPanelPasswordTextBox.TextChanged += new System.EventHandler(this.eapPanelPasswordTextBox_TextChanged);
            // 
            // caCertButton
            // 
            this.caCertButton.Click += new System.EventHandler(this.caCertButton_Click);
            // 
            // panel1
            // 
            this.panel1.ResumeLayout(false);
            // 
            // EapUserPasswordControlBase
            // 
            this.ResumeLayout(false);
        }
        #endregion
    }
}

/*
 * Base user control for the EAP-FAST credential fields: user name, user password, PAC file name
 * and PAC password. The base constructor creates the labels, text boxes and panel and wires each
 * box's TextChanged event, while derived layouts position and style those controls in their own
 * InitializeComponent. Every edit is pushed at once to the shared ProfileUIManager, and
 * PopulateEapFastControls hands all four boxes to that manager. SetupInstanceManagers must run
 * before the boxes are populated or edited, because until then the manager reference is null.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using LayoutManager;



namespace LCMManaged
{
    public class EapFastUserControlBase : UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.eapPacUserNameLabel = new System.Windows.Forms.Label();
            this.eapPacUserNameTextBox = new System.Windows.Forms.TextBox();
            this.eapPacUserPasswordLabel = new System.Windows.Forms.Label();
            this.eapPacUserPasswordTextBox = new System.Windows.Forms.TextBox();
            this.eapPacFileNameLabel = new System.Windows.Forms.Label();
            this.eapPacFileNameTextBox = new System.Windows.Forms.TextBox();
            this.eapPacPacPasswordLabel = new System.Windows.Forms.Label();
            this.eapPacPacPasswordTextBox = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // eapPacUserNameTextBox
            // 
            this.eapPacUserNameTextBox.TextChanged += new System.EventHandler(this.eapPacUserNameTextBox_TextChanged);
            // 
            // eapPacUserPasswordTextBox
            // 
            this.eapPacUserPasswordTextBox.TextChanged += new System.EventHandler(this.eapPacUserPasswordTextBox_TextChanged);
            // 
            // eapPacFileNameTextBox
            // 
            this.eapPacFileNameTextBox.TextChanged += new System.EventHandler(this.eapPacFileNameTextBox_TextChanged);
            // 
            // eapPacPacPasswordTextBox
            // 
            this.eapPacPacPasswordTextBox.TextChanged += new System.EventHandler(this.eapPacPacPasswordTextBox_TextChanged);

            //
            // panel1
            // 
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// These are protected so derived layout classes can size, style and place them inside
        /// panel1; this class only creates them and hooks their events.
        /// </summary>
        protected System.Windows.Forms.Label eapPacUserNameLabel;
        protected System.Windows.Forms.TextBox eapPacUserNameTextBox;
        protected System.Windows.Forms.Label eapPacUserPasswordLabel;
        protected System.Windows.Forms.TextBox eapPacUserPasswordTextBox;
        protected System.Windows.Forms.Label eapPacFileNameLabel;
        protected System.Windows.Forms.TextBox eapPacFileNameTextBox;
        protected System.Windows.Forms.Label eapPacPacPasswordLabel;
        protected System.Windows.Forms.TextBox eapPacPacPasswordTextBox;
        protected System.Windows.Forms.Panel panel1;

        private LayoutControl _eapFastLayoutManagerControl;
        /// <summary>
        /// Null until SetupInstanceManagers runs; every TextChanged handler and
        /// PopulateEapFastControls dereference it.
        /// </summary>
        private ProfileUIManager _profileUIManager;

        public EapFastUserControlBase()
        {
            // This runs before any derived constructor, so all controls already exist when a
            // subclass such as EapFastUserControlLandscape styles them in its own
            // InitializeComponent.
            InitializeComponent();
        }

        // Gets the shared profile user interface manager for this instance.
        protected void SetupInstanceManagers()
        {
            _profileUIManager = ProfileUIManager.Instance;
        }

        // Load the MUI strings for controls residing in this user control.
        // Controls outside this user control will get handled by controls using this user control.
        protected void InitializeMUIStrings()
        {
            // Called after a derived InitializeComponent, these strings replace the designer's
            // label text, such as "User: " or "PAC Password: ".
            this.eapPacUserNameLabel.Text = Program.GetString("USER_NAME");
            this.eapPacUserPasswordLabel.Text = Program.GetString("PASSWORD");
            this.eapPacFileNameLabel.Text = Program.GetString("PAC_FILE");
            this.eapPacPacPasswordLabel.Text = Program.GetString("PAC_PASSWORD");
        }

        protected void SetupLayoutManager()
        {
            // Landscape calls this last, after panel1 is added to Controls, so the existing
            // children are handed to the layout control.
            _eapFastLayoutManagerControl = new LayoutControl(new RubberLayout());
            _eapFastLayoutManagerControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Controls.Add(_eapFastLayoutManagerControl);
            _eapFastLayoutManagerControl.AddControlsToLayout(this);
        }

        public void PopulateEapFastControls()
        {
            _profileUIManager.PopulateEapFastControl(eapPacUserNameTextBox, eapPacUserPasswordTextBox, eapPacFileNameTextBox, eapPacPacPasswordTextBox); 
        }   

        protected void eapPacUserNameTextBox_TextChanged(object sender, EventArgs e)
        {
            // The whole current text is pushed on every change, once per keystroke, with no check
            // here; an empty box sends an empty string.
            _profileUIManager.SetEapUserName(eapPacUserNameTextBox.Text);
        }

        protected void eapPacUserPasswordTextBox_TextChanged(object sender, EventArgs e)
        {
            _profileUIManager.SetEapUserPassword(eapPacUserPasswordTextBox.Text);
        }

        protected void eapPacFileNameTextBox_TextChanged(object sender, EventArgs e)
        {
            _profileUIManager.SetEapFastPacFileName(eapPacFileNameTextBox.Text);
        }

        protected void eapPacPacPasswordTextBox_TextChanged(object sender, EventArgs e)
        {
            _profileUIManager.SetEapFastPacFilePassword(eapPacPacPasswordTextBox.Text);
        }

    }
}

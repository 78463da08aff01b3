/*
 * Shows a user name text box and a password text box, labelled through Program.GetString, and
 * forwards every edit in them to the shared ProfileUIManager. The constructor only builds the
 * controls and wires the two TextChanged handlers. The protected setup methods are left to be
 * called afterwards. SetupInstanceManagers must run before PopulateLeapControls or any text
 * change, because all of them use the cached manager.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
namespace LCMManaged
{
    public class EapLeapControlBase : UserControl
    {
        protected Label label1;
        protected Label label2;
        protected Panel panel1;
        protected TextBox eapPanelUserNameTextBox;
        private LayoutManager.LayoutControl _eapLeapLayoutManagerControl;
        private ProfileUIManager _profileUIManager;
        protected TextBox eapPanelPasswordTextBox;
        private Container components = null;
        public EapLeapControlBase()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Caches the ProfileUIManager singleton in _profileUIManager, which stays null until this
        /// method runs.
        /// </summary>
        protected void SetupInstanceManagers()
        {
            this._profileUIManager = ProfileUIManager.Instance;
        }
        protected void InitializeMUIStrings()
        {
            this.label1.Text = Program.GetString("USER_NAME");
            this.label2.Text = Program.GetString("PASSWORD");
        }
        /// <summary>
        /// The layout host is docked to fill this control and added to Controls before
        /// AddControlsToLayout is given this control.
        /// </summary>
        protected void SetupLayoutManager()
        {
            this._eapLeapLayoutManagerControl = new LayoutManager.LayoutControl(new LayoutManager.RubberLayout());
            this._eapLeapLayoutManagerControl.Dock = DockStyle.Fill;
            this.Controls.Add(this._eapLeapLayoutManagerControl);
            this._eapLeapLayoutManagerControl.AddControlsToLayout(this);
        }
        public void PopulateLeapControls()
        {
            this._profileUIManager.PopulateLeapControl(this.eapPanelUserNameTextBox, this.eapPanelPasswordTextBox);
        }
        /// <summary>
        /// Runs on every edit, so the manager receives the box's full current text each time rather
        /// than just the change.
        /// </summary>
        protected void eapPanelUserNameTextBox_TextChanged(object sender, EventArgs e)
        {
            this._profileUIManager.SetEapUserName(this.eapPanelUserNameTextBox.Text);
        }
        protected void eapPanelPasswordTextBox_TextChanged(object sender, EventArgs e)
        {
            this._profileUIManager.SetEapUserPassword(this.eapPanelPasswordTextBox.Text);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if(components != null)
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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.eapPanelUserNameTextBox = new System.Windows.Forms.TextBox();
            this.eapPanelPasswordTextBox = new System.Windows.Forms.TextBox();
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
            // panel1
            // 
            this.panel1.ResumeLayout(false);
            // 
            // EapLeapControlBase
            // 
            this.ResumeLayout(false);
        }
        #endregion
    }
}

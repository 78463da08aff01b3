namespace LCMManaged
{
    partial class ProfileGeneralControlBase
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        protected System.Windows.Forms.Label ssidLabel;
        protected System.Windows.Forms.TextBox ssidTextBox;
        protected System.Windows.Forms.Label wpaLabel;
        protected System.Windows.Forms.Label encryptionLabel;
        protected System.Windows.Forms.Label authenticationLabel;
        protected System.Windows.Forms.ComboBox wpaComboBox;
        protected System.Windows.Forms.ComboBox encryptionComboBox;
        protected System.Windows.Forms.ComboBox authenticationComboBox;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.authenticationComboBox = new System.Windows.Forms.ComboBox();
            this.encryptionComboBox = new System.Windows.Forms.ComboBox();
            this.wpaComboBox = new System.Windows.Forms.ComboBox();
            this.authenticationLabel = new System.Windows.Forms.Label();
            this.encryptionLabel = new System.Windows.Forms.Label();
            this.wpaLabel = new System.Windows.Forms.Label();
            this.ssidTextBox = new System.Windows.Forms.TextBox();
            this.ssidLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // ssidTextBox
            // 
            this.ssidTextBox.TextChanged += new System.EventHandler(this.ssidTextBox_TextChanged);
          
            this.wpaComboBox.SelectedIndexChanged += new System.EventHandler(this.wpaComboBox_SelectedIndexChanged);
           
            this.encryptionComboBox.SelectedIndexChanged += new System.EventHandler(this.encryptionComboBox_SelectedIndexChanged);
          
            this.authenticationComboBox.SelectedIndexChanged += new System.EventHandler(this.authenticationComboBox_SelectedIndexChanged);
            
            this.ResumeLayout(false);
        }

        #endregion
    }
}

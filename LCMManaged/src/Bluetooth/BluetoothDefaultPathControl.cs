/*
 * Shows and edits a single folder path held in a BluetoothService passed to the constructor. The
 * text box is filled from the service's FilePath when the control is built. Browse opens a folder
 * dialog at that path, and a confirmed choice is written both to the text box and back to
 * FilePath.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace LCMManaged.Bluetooth
{
    /// <summary>
    /// Control that contains default configuration settings for the direct printing
    /// and reference profiles.
    /// </summary>
    public class BluetoothDefaultPathControl : UserControl
    {
        BluetoothService _serviceManager;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label pathLabel;
        private System.Windows.Forms.TextBox pathTextBox;
        private System.Windows.Forms.Button browseButton;
        /// <summary>
        /// A single dialog instance is created with the control and reused on every Browse click.
        /// </summary>
        BrowseFolderDialog fileDialog = new BrowseFolderDialog();

        /// <summary>
        ///Constructor
        /// </summary>
        public BluetoothDefaultPathControl(ref BluetoothService serviceManager)
        {
            InitializeComponent();
            // Must follow InitializeComponent, because it sets text on the label and button that
            // InitializeComponent creates.
            InitializeMUIStrings();
            _serviceManager = serviceManager;
            
            pathTextBox.Text = _serviceManager.FilePath;
        }

        /// <summary>
        /// Initializes the MUI strings.
        /// </summary>
        private void InitializeMUIStrings()
        {
            pathLabel.Text = Program.GetString("PATH");
            browseButton.Text = Program.GetString("BROWSE");
        }

        /// <summary>
        /// Open up a browse dialog that allows the user to select a new file path.
        /// </summary>
        private void browseButton_Click(object sender, EventArgs e)
        {
            // The dialog starts at the service's stored path, not at whatever is currently in the
            // text box.
            fileDialog.ShowDirectory(_serviceManager.FilePath);

            // If the dialog is cancelled, both the text box and FilePath stay unchanged.
            if (DialogResult.OK == fileDialog.ShowDialog())
            {
                pathTextBox.Text = fileDialog.CurrentDirectory;
                _serviceManager.FilePath = fileDialog.CurrentDirectory;

            }
        }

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
            this.pathLabel = new System.Windows.Forms.Label();
            this.pathTextBox = new System.Windows.Forms.TextBox();
            this.browseButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pathLabel
            // 
            this.pathLabel.Location = new System.Drawing.Point(3, 10);
            this.pathLabel.Name = "pathLabel";
            this.pathLabel.Size = new System.Drawing.Size(159, 20);
            this.pathLabel.Text = "Path:";
            // 
            // pathTextBox
            // 
            this.pathTextBox.Location = new System.Drawing.Point(3, 33);
            this.pathTextBox.Name = "pathTextBox";
            this.pathTextBox.Size = new System.Drawing.Size(288, 23);
            this.pathTextBox.TabIndex = 1;
            // 
            // browseButton
            // 
            this.browseButton.Location = new System.Drawing.Point(193, 68);
            this.browseButton.Name = "browseButton";
            this.browseButton.Size = new System.Drawing.Size(97, 23);
            this.browseButton.TabIndex = 3;
            this.browseButton.Text = "Browse";
            this.browseButton.Click += new System.EventHandler(this.browseButton_Click);
            // 
            // BluetoothDefaultPathControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Silver;
            this.Controls.Add(this.browseButton);
            this.Controls.Add(this.pathTextBox);
            this.Controls.Add(this.pathLabel);
            this.Name = "BluetoothDefaultPathControl";
            this.Size = new System.Drawing.Size(301, 108);
            this.ResumeLayout(false);

        }
        #endregion   
    }   
}

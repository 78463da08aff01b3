namespace LCMManaged
{
    partial class WifiConfiguartionControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                wifiStatusManager.WSM_WifiStatusEvent -= new WSM_WiFiStatusDelegate(this.Wifi_StatusEventHandler);

                if (components != null)
                {
                    components.Dispose();
                }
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
            this.ConfigWifiActivelabel = new System.Windows.Forms.Label();
            this.ConfigWifiProfileButton = new System.Windows.Forms.Button();
            this.ConfigWifiScanbutton = new System.Windows.Forms.Button();
            this.ConfigActiveBox = new System.Windows.Forms.ComboBox();
            this.ConfigWifiGlobalsButton = new System.Windows.Forms.Button();
            this.ConfigWifiAdvancedButton = new System.Windows.Forms.Button();
            this.ConfigWifiControlPanel = new System.Windows.Forms.Panel();
            this.ConfigWifiEnableBox = new System.Windows.Forms.CheckBox();
            this.ConfigWifiControlPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // ConfigWifiActivelabel
            // 
            this.ConfigWifiActivelabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ConfigWifiActivelabel.Location = new System.Drawing.Point(5, 25);
            this.ConfigWifiActivelabel.Name = "ConfigWifiActivelabel";
            this.ConfigWifiActivelabel.Size = new System.Drawing.Size(92, 23);
            this.ConfigWifiActivelabel.Text = "Active Profile:";
            this.ConfigWifiActivelabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // ConfigWifiProfileButton
            // 
            this.ConfigWifiProfileButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ConfigWifiProfileButton.BackColor = System.Drawing.Color.Silver;
            this.ConfigWifiProfileButton.Location = new System.Drawing.Point(5, 56);
            this.ConfigWifiProfileButton.Name = "ConfigWifiProfileButton";
            this.ConfigWifiProfileButton.Size = new System.Drawing.Size(51, 27);
            this.ConfigWifiProfileButton.TabIndex = 4;
            this.ConfigWifiProfileButton.Text = "Profiles";
            this.ConfigWifiProfileButton.Click += new System.EventHandler(this.ConfigWifiProfileButton_Click);
            // 
            // ConfigWifiScanbutton
            // 
            this.ConfigWifiScanbutton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.ConfigWifiScanbutton.BackColor = System.Drawing.Color.Silver;
            this.ConfigWifiScanbutton.Location = new System.Drawing.Point(183, 56);
            this.ConfigWifiScanbutton.Name = "ConfigWifiScanbutton";
            this.ConfigWifiScanbutton.Size = new System.Drawing.Size(52, 27);
            this.ConfigWifiScanbutton.TabIndex = 5;
            this.ConfigWifiScanbutton.Text = "Scan";
            this.ConfigWifiScanbutton.Click += new System.EventHandler(this.ConfigWifiScanbutton_Click);
            // 
            // ConfigActiveBox
            // 
            this.ConfigActiveBox.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.ConfigActiveBox.BackColor = System.Drawing.SystemColors.Control;
            this.ConfigActiveBox.ForeColor = System.Drawing.SystemColors.ControlText;
            this.ConfigActiveBox.Location = new System.Drawing.Point(101, 25);
            this.ConfigActiveBox.Name = "ConfigActiveBox";
            this.ConfigActiveBox.Size = new System.Drawing.Size(134, 23);
            this.ConfigActiveBox.TabIndex = 2;
            this.ConfigActiveBox.SelectedIndexChanged += new System.EventHandler(this.ConfigActiveBox_SelectedIndexChanged);
            // 
            // ConfigWifiGlobalsButton
            // 
            this.ConfigWifiGlobalsButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.ConfigWifiGlobalsButton.BackColor = System.Drawing.Color.Silver;
            this.ConfigWifiGlobalsButton.Location = new System.Drawing.Point(61, 56);
            this.ConfigWifiGlobalsButton.Name = "ConfigWifiGlobalsButton";
            this.ConfigWifiGlobalsButton.Size = new System.Drawing.Size(56, 27);
            this.ConfigWifiGlobalsButton.TabIndex = 8;
            this.ConfigWifiGlobalsButton.Text = "Globals";
            this.ConfigWifiGlobalsButton.Click += new System.EventHandler(this.ConfigWifiGlobalsButton_Click);
            // 
            // ConfigWifiAdvancedButton
            // 
            this.ConfigWifiAdvancedButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.ConfigWifiAdvancedButton.BackColor = System.Drawing.Color.Silver;
            this.ConfigWifiAdvancedButton.Location = new System.Drawing.Point(122, 56);
            this.ConfigWifiAdvancedButton.Name = "ConfigWifiAdvancedButton";
            this.ConfigWifiAdvancedButton.Size = new System.Drawing.Size(56, 27);
            this.ConfigWifiAdvancedButton.TabIndex = 10;
            this.ConfigWifiAdvancedButton.Text = "Utilities";
            this.ConfigWifiAdvancedButton.Click += new System.EventHandler(this.ConfigWifiUtilitiesButton_Click);
            // 
            // ConfigWifiControlPanel
            // 
            this.ConfigWifiControlPanel.BackColor = System.Drawing.Color.White;
            this.ConfigWifiControlPanel.Controls.Add(this.ConfigWifiAdvancedButton);
            this.ConfigWifiControlPanel.Controls.Add(this.ConfigWifiGlobalsButton);
            this.ConfigWifiControlPanel.Controls.Add(this.ConfigActiveBox);
            this.ConfigWifiControlPanel.Controls.Add(this.ConfigWifiEnableBox);
            this.ConfigWifiControlPanel.Controls.Add(this.ConfigWifiScanbutton);
            this.ConfigWifiControlPanel.Controls.Add(this.ConfigWifiProfileButton);
            this.ConfigWifiControlPanel.Controls.Add(this.ConfigWifiActivelabel);
            this.ConfigWifiControlPanel.Location = new System.Drawing.Point(0, 0);
            this.ConfigWifiControlPanel.Name = "ConfigWifiControlPanel";
            this.ConfigWifiControlPanel.Size = new System.Drawing.Size(240, 89);
            // 
            // ConfigWifiEnableBox
            // 
            this.ConfigWifiEnableBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ConfigWifiEnableBox.BackColor = System.Drawing.Color.DodgerBlue;
            this.ConfigWifiEnableBox.ForeColor = System.Drawing.Color.Snow;
            this.ConfigWifiEnableBox.Location = new System.Drawing.Point(0, 0);
            this.ConfigWifiEnableBox.Name = "ConfigWifiEnableBox";
            this.ConfigWifiEnableBox.Size = new System.Drawing.Size(240, 20);
            this.ConfigWifiEnableBox.TabIndex = 6;
            this.ConfigWifiEnableBox.Text = "Wi-Fi (On/Off)";
            this.ConfigWifiEnableBox.CheckStateChanged += new System.EventHandler(this.ConfigWifiEnableBox_CheckStateChanged);
            // 
            // WifiConfiguartionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.ConfigWifiControlPanel);
            this.Name = "WifiConfiguartionControl";
            this.Size = new System.Drawing.Size(240, 89);
            this.ConfigWifiControlPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label ConfigWifiActivelabel;
        private System.Windows.Forms.Button ConfigWifiProfileButton;
        private System.Windows.Forms.Button ConfigWifiScanbutton;
        private System.Windows.Forms.ComboBox ConfigActiveBox;
        private System.Windows.Forms.Button ConfigWifiGlobalsButton;
        private System.Windows.Forms.Button ConfigWifiAdvancedButton;
        private System.Windows.Forms.Panel ConfigWifiControlPanel;
        private System.Windows.Forms.CheckBox ConfigWifiEnableBox;

        private ProfileManager profileManager;
        private WifiStatusManager wifiStatusManager;
    }
}

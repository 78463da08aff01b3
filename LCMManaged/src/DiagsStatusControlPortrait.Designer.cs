namespace LCMManaged
{
    public class DiagsStatusControlPortrait : DiagsStatusControlBase
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public DiagsStatusControlPortrait()
        {
            InitializeComponent();
            SetupLayoutManager();
            SetupInstanceManagers();
            DiagStatusUpdate();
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
            this.SuspendLayout();
            // 
            // profileLabel
            // 
            this.profileLabel.Location = new System.Drawing.Point(3, 40);
            this.profileLabel.Name = "profileLabel";
            this.profileLabel.Size = new System.Drawing.Size(234, 18);
            this.profileLabel.Text = "Profile: ";
            // 
            // apNameLabel
            // 
            this.apNameLabel.Location = new System.Drawing.Point(3, 120);
            this.apNameLabel.Name = "apNameLabel";
            this.apNameLabel.Size = new System.Drawing.Size(234, 20);
            this.apNameLabel.Text = "AP Name: ";
            //
            // clientIPLabel
            //
            this.clientIPLabel.Location = new System.Drawing.Point(10, 60);
            this.clientIPLabel.Name = "clientIPLabel";
            this.clientIPLabel.Size = new System.Drawing.Size(227, 20);
            this.clientIPLabel.Text = "IP: ";
            //
            // clientMacLabel
            //
            this.clientMacLabel.Location = new System.Drawing.Point(10, 80);
            this.clientMacLabel.Name = "clientMacLabel";
            this.clientMacLabel.Size = new System.Drawing.Size(227, 20);
            this.clientMacLabel.Text = "MAC: ";
            //
            // apIPLabel
            //
            this.apIPLabel.Location = new System.Drawing.Point(10, 140);
            this.apIPLabel.Name = "apIPLabel";
            this.apIPLabel.Size = new System.Drawing.Size(227, 20);
            this.apIPLabel.Text = "IP: ";
            //
            // apMacLabel
            //
            this.apMacLabel.Location = new System.Drawing.Point(10, 160);
            this.apMacLabel.Name = "apMacLabel";
            this.apMacLabel.Size = new System.Drawing.Size(227, 20);
            this.apMacLabel.Text = "MAC: ";

            //
            // channelLabel
            // 
            this.channelLabel.Location = new System.Drawing.Point(10, 180);
            this.channelLabel.Name = "channelLabel";
            this.channelLabel.Size = new System.Drawing.Size(95, 20);
            this.channelLabel.Text = "Channel: ";
            //
            // bitrateLabel
            //
            this.bitrateLabel.Location = new System.Drawing.Point(105, 180);
            this.bitrateLabel.Name = "bitrateLabel";
            this.bitrateLabel.Size = new System.Drawing.Size(135, 20);
            this.bitrateLabel.Text = "Bit Rate: ";
            //
            // txPowerLabel
            //
            this.txPowerLabel.Location = new System.Drawing.Point(10, 100);
            this.txPowerLabel.Name = "txPowerLabel";
            this.txPowerLabel.Size = new System.Drawing.Size(227, 20);
            this.txPowerLabel.Text = "Tx Power: ";
            //
            // beaconPeriodLabel
            //
            this.beaconPeriodLabel.Location = new System.Drawing.Point(105, 200);
            this.beaconPeriodLabel.Name = "beaconPeriodLabel";
            this.beaconPeriodLabel.Size = new System.Drawing.Size(135, 20);
            this.beaconPeriodLabel.Text = "Beacon Period: ";
            //
            // dtimLabel
            //
            this.dtimLabel.Location = new System.Drawing.Point(10, 200);
            this.dtimLabel.Name = "dtimLabel";
            this.dtimLabel.Size = new System.Drawing.Size(95, 20);
            this.dtimLabel.Text = "DTIM: ";
            //
            // regDomainLabel
            //
            this.regDomainLabel.Location = new System.Drawing.Point(3, 220);
            this.regDomainLabel.Name = "regDomainLabel";
            this.regDomainLabel.Size = new System.Drawing.Size(234, 16);
            this.regDomainLabel.Text = "Reg Domain: ";
            //
            // WifiStatusLabel
            //
            this.WifiStatusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.WifiStatusLabel.BackColor = System.Drawing.Color.DodgerBlue;
            this.WifiStatusLabel.ForeColor = System.Drawing.Color.Snow;
            this.WifiStatusLabel.Location = new System.Drawing.Point(0, 0);
            this.WifiStatusLabel.Name = "WifiStatusLabel";
            this.WifiStatusLabel.Size = new System.Drawing.Size(240, 20);
            this.WifiStatusLabel.Text = "Status:Not Associated";
            //
            // SSIDLabel
            //
            this.SSIDLabel.Location = new System.Drawing.Point(3, 20);
            this.SSIDLabel.Name = "SSIDLabel";
            this.SSIDLabel.Size = new System.Drawing.Size(234, 20);
            this.SSIDLabel.Text = "SSID:  ";
            //
            // WiFiprogressBar
            //
            this.WiFiprogressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.WiFiprogressBar.BackgroundLeadingSize = 12;
            this.WiFiprogressBar.BackgroundTrailingSize = 12;
            this.WiFiprogressBar.ForegroundLeadingSize = 12;
            this.WiFiprogressBar.ForegroundTrailingSize = 12;
            this.WiFiprogressBar.Location = new System.Drawing.Point(3, 237);
            this.WiFiprogressBar.MarqueeWidth = 10;
            this.WiFiprogressBar.Maximum = 100;
            this.WiFiprogressBar.Minimum = 0;
            this.WiFiprogressBar.Name = "WiFiprogressBar";
            this.WiFiprogressBar.OverlayLeadingSize = 12;
            this.WiFiprogressBar.OverlayTrailingSize = 12;
            this.WiFiprogressBar.Size = new System.Drawing.Size(234, 20);
            this.WiFiprogressBar.Value = 0;
            // 
            // DiagsStatusControlPortrait
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;            
            this.BackColor = System.Drawing.Color.Snow;
            this.Controls.Add(this.SSIDLabel);
            this.Controls.Add(this.WifiStatusLabel);
            this.Controls.Add(this.regDomainLabel);
            this.Controls.Add(this.WiFiprogressBar);
            this.Controls.Add(this.dtimLabel);
            this.Controls.Add(this.beaconPeriodLabel);
            this.Controls.Add(this.txPowerLabel);
            this.Controls.Add(this.bitrateLabel);
            this.Controls.Add(this.channelLabel);
            this.Controls.Add(this.apMacLabel);
            this.Controls.Add(this.apIPLabel);
            this.Controls.Add(this.clientMacLabel);
            this.Controls.Add(this.clientIPLabel);
            this.Controls.Add(this.apNameLabel);
            this.Controls.Add(this.profileLabel);
            this.Name = "DiagsStatusControlPortrait";
            this.Size = new System.Drawing.Size(240, 260);
            this.ResumeLayout(false);
        }

        #endregion
    }
}

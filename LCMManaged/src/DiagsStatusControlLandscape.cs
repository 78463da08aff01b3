/*
 * Lays out the Wi-Fi diagnostics labels and signal bar at fixed positions in a 320-by-170 area,
 * then runs the base class's setup and first update.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LCMManaged
{
	public class DiagsStatusControlLandscape : DiagsStatusControlBase
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// profileLabel
			// 
			this.profileLabel.Location = new System.Drawing.Point(3, 40);
			this.profileLabel.Name = "profileLabel";
			this.profileLabel.Size = new System.Drawing.Size(136, 18);
			this.profileLabel.Text = "Profile: ";
			// 
			// apNameLabel
			// 
			this.apNameLabel.Location = new System.Drawing.Point(154, 40);
			this.apNameLabel.Name = "apNameLabel";
			this.apNameLabel.Size = new System.Drawing.Size(168, 17);
			this.apNameLabel.Text = "AP Name: ";
			// 
			// clientIPLabel
			// 
			this.clientIPLabel.Location = new System.Drawing.Point(10, 55);
			this.clientIPLabel.Name = "clientIPLabel";
			this.clientIPLabel.Size = new System.Drawing.Size(138, 20);
			this.clientIPLabel.Text = "IP: ";
			// 
			// clientMacLabel
			// 
			this.clientMacLabel.Location = new System.Drawing.Point(10, 72);
			this.clientMacLabel.Name = "clientMacLabel";
			this.clientMacLabel.Size = new System.Drawing.Size(156, 20);
			this.clientMacLabel.Text = "MAC: ";
			// 
			// apIPLabel
			// 
			this.apIPLabel.Location = new System.Drawing.Point(162, 55);
			this.apIPLabel.Name = "apIPLabel";
			this.apIPLabel.Size = new System.Drawing.Size(158, 20);
			this.apIPLabel.Text = "IP: ";
			// 
			// apMacLabel
			// 
			this.apMacLabel.Location = new System.Drawing.Point(162, 72);
			this.apMacLabel.Name = "apMacLabel";
			this.apMacLabel.Size = new System.Drawing.Size(158, 20);
			this.apMacLabel.Text = "MAC: ";
			// 
			// channelLabel
			// 
			this.channelLabel.Location = new System.Drawing.Point(162, 90);
			this.channelLabel.Name = "channelLabel";
			this.channelLabel.Size = new System.Drawing.Size(122, 20);
			this.channelLabel.Text = "Channel: ";
			// 
			// bitrateLabel
			// 
			this.bitrateLabel.Location = new System.Drawing.Point(10, 90);
			this.bitrateLabel.Name = "bitrateLabel";
			this.bitrateLabel.Size = new System.Drawing.Size(146, 20);
			this.bitrateLabel.Text = "Bit Rate: ";
			// 
			// txPowerLabel
			// 
			this.txPowerLabel.Location = new System.Drawing.Point(10, 108);
			this.txPowerLabel.Name = "txPowerLabel";
			this.txPowerLabel.Size = new System.Drawing.Size(138, 20);
			this.txPowerLabel.Text = "Tx Power: ";
			// 
			// beaconPeriodLabel
			// 
			this.beaconPeriodLabel.Location = new System.Drawing.Point(162, 108);
			this.beaconPeriodLabel.Name = "beaconPeriodLabel";
			this.beaconPeriodLabel.Size = new System.Drawing.Size(142, 20);
			this.beaconPeriodLabel.Text = "Beacon Period: ";
			// 
			// dtimLabel
			// 
			this.dtimLabel.Location = new System.Drawing.Point(162, 125);
			this.dtimLabel.Name = "dtimLabel";
			this.dtimLabel.Size = new System.Drawing.Size(142, 16);
			this.dtimLabel.Text = "DTIM: ";
			// 
			// regDomainLabel
			// 
			this.regDomainLabel.Location = new System.Drawing.Point(3, 125);
			this.regDomainLabel.Name = "regDomainLabel";
			this.regDomainLabel.Size = new System.Drawing.Size(158, 18);
			this.regDomainLabel.Text = "Reg Domain: ";
			// 
			// WifiStatusLabel
			// 
			this.WifiStatusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.WifiStatusLabel.BackColor = System.Drawing.Color.DodgerBlue;
			this.WifiStatusLabel.ForeColor = System.Drawing.Color.Snow;
			this.WifiStatusLabel.Location = new System.Drawing.Point(0, 0);
			this.WifiStatusLabel.Name = "WifiStatusLabel";
			this.WifiStatusLabel.Size = new System.Drawing.Size(320, 20);
			this.WifiStatusLabel.Text = "Status:Not Associated";
			// 
			// SSIDLabel
			// 
			this.SSIDLabel.Location = new System.Drawing.Point(3, 22);
			this.SSIDLabel.Name = "SSIDLabel";
			this.SSIDLabel.Size = new System.Drawing.Size(300, 18);
			this.SSIDLabel.Text = "SSID:  ";
			// 
			// WiFiprogressBar
			// 
			this.WiFiprogressBar.BackgroundLeadingSize = 12;
			this.WiFiprogressBar.BackgroundTrailingSize = 12;
			this.WiFiprogressBar.ForegroundLeadingSize = 12;
			this.WiFiprogressBar.ForegroundTrailingSize = 12;
			this.WiFiprogressBar.Location = new System.Drawing.Point(18, 145);
			this.WiFiprogressBar.MarqueeWidth = 10;
			this.WiFiprogressBar.Maximum = 100;
			this.WiFiprogressBar.Minimum = 0;
			this.WiFiprogressBar.Name = "WiFiprogressBar";
			this.WiFiprogressBar.OverlayLeadingSize = 12;
			this.WiFiprogressBar.OverlayTrailingSize = 12;
			this.WiFiprogressBar.Size = new System.Drawing.Size(266, 20);
			this.WiFiprogressBar.Value = 0;
			// 
			// DiagsStatusControlLandscape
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
			this.Name = "DiagsStatusControlLandscape";
			this.Size = new System.Drawing.Size(320, 170);
			this.ResumeLayout(false);
		}

	#endregion

        public DiagsStatusControlLandscape() : base()
        {
            this.InitializeComponent();
			
			this.SetupLayoutManager ();
			this.SetupInstanceManagers ();

			// Comes last, so the managers exist and localized text replaces the designer's English
			// captions.
			this.DiagStatusUpdate ();
        }

	}
}

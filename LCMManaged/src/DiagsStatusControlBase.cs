/*
 * Shows Wi-Fi diagnostics on a user control. The base constructor creates the labels and the
 * signal bar and gives them localized captions. A derived class then positions them and calls
 * SetupLayoutManager, SetupInstanceManagers and finally DiagStatusUpdate. DiagStatusUpdate reads
 * one status snapshot from the Wi-Fi manager and the active profile from the profile manager, then
 * rewrites every label, with dashes in the fields that need an association when the card has none.
 * Both managers are kept in fields, so SetupInstanceManagers has to run before any update. MAC
 * bytes are turned into text by ByteArayToStringMAC.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using LayoutManager;
using Taldavia.WIFI;

namespace LCMManaged
{
	public class DiagsStatusControlBase : UserControl
	{
		/// <summary>
		/// Signal bar bounds in dBm; the minimum is also the value the bar drops to when the card
		/// is not associated.
		/// </summary>
		protected const int WIFI_PROGRESS_BAR_MIN = -100;
		protected const int WIFI_PROGRESS_BAR_MAX = 0;

        private System.ComponentModel.IContainer components = null;

		protected System.Windows.Forms.Label profileLabel;
		protected System.Windows.Forms.Label apNameLabel;
		protected System.Windows.Forms.Label clientIPLabel;
		protected System.Windows.Forms.Label clientMacLabel;
		protected System.Windows.Forms.Label apIPLabel;
		protected System.Windows.Forms.Label apMacLabel;
		protected System.Windows.Forms.Label channelLabel;
		protected System.Windows.Forms.Label bitrateLabel;
		protected System.Windows.Forms.Label txPowerLabel;
		protected System.Windows.Forms.Label beaconPeriodLabel;
		protected System.Windows.Forms.Label dtimLabel;
		protected LCMManaged.ProgressBar WiFiprogressBar;
		protected System.Windows.Forms.Label regDomainLabel;
		protected System.Windows.Forms.Label WifiStatusLabel;
		protected System.Windows.Forms.Label SSIDLabel;

		/// <summary>
		/// Created by SetupLayoutManager and docked to fill this control.
		/// </summary>
		private LayoutControl _diagsStatusLayoutManagerControl;
		/// <summary>
		/// Singletons captured by SetupInstanceManagers; DiagStatusUpdate dereferences both, so
		/// they stay null until that call.
		/// </summary>
		private WifiStatusManager _wifiManager;
		private ProfileManager _profileManager;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

		/// <summary>
		/// Only constructs the controls, so that InitializeMUIStrings can set their text; position,
		/// size and adding them to Controls are left to the derived class's own
		/// InitializeComponent.
		/// </summary>
		private void InitializeComponent()
		{
			this.profileLabel = new System.Windows.Forms.Label();
			this.apNameLabel = new System.Windows.Forms.Label();
			this.clientIPLabel = new System.Windows.Forms.Label();
			this.clientMacLabel = new System.Windows.Forms.Label();
			this.apIPLabel = new System.Windows.Forms.Label();
			this.apMacLabel = new System.Windows.Forms.Label();
			this.channelLabel = new System.Windows.Forms.Label();
			this.bitrateLabel = new System.Windows.Forms.Label();
			this.txPowerLabel = new System.Windows.Forms.Label();
			this.beaconPeriodLabel = new System.Windows.Forms.Label();
			this.dtimLabel = new System.Windows.Forms.Label();
			this.regDomainLabel = new System.Windows.Forms.Label();
			this.WifiStatusLabel = new System.Windows.Forms.Label();
			this.SSIDLabel = new System.Windows.Forms.Label();
			this.WiFiprogressBar = new LCMManaged.ProgressBar ();
			this.SuspendLayout();
			this.ResumeLayout(false);
		}

	#endregion

		/// <summary>
		/// Runs before the derived constructor, so the labels exist and carry localized text but
		/// have no position, layout or managers yet.
		/// </summary>
		public DiagsStatusControlBase() : base() {
			this.InitializeComponent ();

			this.InitializeMUIStrings ();
		}

		protected void SetupInstanceManagers() {
			_profileManager = ProfileManager.Instance;
			_wifiManager  = WifiStatusManager.Instance;
		}

		/// <summary>
		/// Captions are fetched by resource key through Program.GetString; the status label starts
		/// out as not associated until the first update.
		/// </summary>
		private void InitializeMUIStrings() {
			this.profileLabel.Text = Program.GetString ("PROFILE") + ": ";
			this.apNameLabel.Text = Program.GetString ("AP_NAME") + ": ";

			this.clientIPLabel.Text = Program.GetString ("IP") + ": ";
			this.clientMacLabel.Text = Program.GetString ("MAC") + ": ";
			this.apIPLabel.Text = Program.GetString ("IP") + ": ";
			this.apMacLabel.Text = Program.GetString ("MAC") + ": ";
			this.channelLabel.Text = Program.GetString ("CHANNEL") + ": ";
			this.bitrateLabel.Text = Program.GetString ("BIT_RATE") + ": ";
			this.txPowerLabel.Text = Program.GetString ("TX_POWER") + ": ";
			this.beaconPeriodLabel.Text = Program.GetString ("BEACON_PERIOD") + ": ";
			this.dtimLabel.Text = Program.GetString ("DTIM") + ": ";
			this.regDomainLabel.Text = Program.GetString ("REG_DOMAIN") + ": ";
			this.WifiStatusLabel.Text = Program.GetString ("STATUS") + ":" + Program.GetString ("NOT_ASSOCIATED");
			this.SSIDLabel.Text = Program.GetString ("SSID") + ":  ";
		}		

		/// <summary>
		/// Sets the bar's images and draw modes, then its range, which replaces whatever range the
		/// derived designer set. It passes this control to the layout control, so it should run
		/// after the derived class has added its labels.
		/// </summary>
		protected void SetupLayoutManager() {
			this.WiFiprogressBar.BackgroundDrawMethod = ProgressBar.DrawMethod.Stretch;
			this.WiFiprogressBar.ForegroundDrawMethod = ProgressBar.DrawMethod.Stretch;
			this.WiFiprogressBar.Marquee = ProgressBar.MarqueeStyle.TileWrap;
			this.WiFiprogressBar.OverlayDrawMethod = ProgressBar.DrawMethod.Stretch;
			this.WiFiprogressBar.Type = ProgressBar.BarType.Progress;

			this.WiFiprogressBar.BackgroundPicture = Properties.Resources.progressBar_BackgroundPicture;
			this.WiFiprogressBar.ForegroundPicture = Properties.Resources.progressBar_Foreground_Green;
			this.WiFiprogressBar.OverlayPicture = Properties.Resources.progressBar_OverlayPicture;

			this.WiFiprogressBar.Value = -20;
			this.WiFiprogressBar.Minimum = WIFI_PROGRESS_BAR_MIN;
			// RSSI is written to Value as it comes, so the range is in dBm: -100 at the empty end
			// and -20 at the full end.
			this.WiFiprogressBar.Maximum = -20;

			// Layout Manager
			this._diagsStatusLayoutManagerControl = new LayoutControl (new RubberLayout ());
			this._diagsStatusLayoutManagerControl.Dock = DockStyle.Fill;			
			this._diagsStatusLayoutManagerControl.BackColor = Color.White;
			this.Controls.Add (_diagsStatusLayoutManagerControl);
			
			this._diagsStatusLayoutManagerControl.AddControlsToLayout (this);
		}
		
		/// <summary>
		/// Takes one status snapshot, then updates SSID, profile, AP IP, AP name, client MAC and
		/// regulatory domain in every case; the remaining fields depend on the card being
		/// associated.
		/// </summary>
		public void DiagStatusUpdate() {
			SDK.CF10G_STATUS status = _wifiManager.GetStatus ();
			this.SSIDLabel.Text      = Program.GetString("SSID") + ":  " + _profileManager.GetActiveProfileConnectedSSID ();
			this.profileLabel.Text   = Program.GetString("PROFILE") + ": " + _profileManager.GetActiveProfileName ();

			// When associated, the status first reads the card state plus the config name; once a
			// client IP is known, an authentication-specific message replaces it below.
			if (status.cardState == SDK.CARDSTATE.CARD_ASSOCIATED) {
				WifiStatusLabel.Text = Program.GetString("STATUS") + ": " + DisplayTranslation.getWifiStatus (status.cardState) + " " + Program.GetString("TO") + " " + status.configName;

				if ((status.client_IP[0] | status.client_IP[1] | status.client_IP[2] | status.client_IP[3])==0) {
					clientIPLabel.Text = Program.GetString ("IP") + ":--.--.--.--";
				} else {
					clientIPLabel.Text = Program.GetString ("IP") + ": " + status.client_IP [0] + "." + status.client_IP [1] + "." + status.client_IP [2] + "." + status.client_IP [3];
                    // The active profile's authentication type picks the message: each listed EAP
                    // or PEAP variant names itself with AUTHENTICATED_TO, and any other type falls
                    // to CONNECTED_TO.
                    AUTHENTICATION_TYPE authType = _profileManager.GetActiveProfile().getAuthenticationType();
                    switch (authType)
                    {
                        case AUTHENTICATION_TYPE.LEAP:
                            WifiStatusLabel.Text = Program.GetString("STATUS") + ": " + Program.GetString("LEAP") + " " + Program.GetString("AUTHENTICATED_TO") + " " + status.configName;
                            break;
                        case AUTHENTICATION_TYPE.EAPFAST:
                            WifiStatusLabel.Text = Program.GetString("STATUS") + ": " + Program.GetString("EAP_FAST") + " " + Program.GetString("AUTHENTICATED_TO") + " " + status.configName;
                            break;
                        case AUTHENTICATION_TYPE.EAPTLS:
                            WifiStatusLabel.Text = Program.GetString("STATUS") + ": " + Program.GetString("EAP_TLS") + " " + Program.GetString("AUTHENTICATED_TO") + " " + status.configName;
                            break;
                        case AUTHENTICATION_TYPE.EAPTTLS:
                            WifiStatusLabel.Text = Program.GetString("STATUS") + ": " + Program.GetString("EAP_TTLS") + " " + Program.GetString("AUTHENTICATED_TO") + " " + status.configName;
                            break;
						case AUTHENTICATION_TYPE.PEAPGTC:
							WifiStatusLabel.Text = Program.GetString ("STATUS") + ": " + Program.GetString ("PEAP_GTC") + " " + Program.GetString ("AUTHENTICATED_TO") + " " + status.configName;
							break;
						case AUTHENTICATION_TYPE.PEAPMSCHAP:
							WifiStatusLabel.Text = Program.GetString ("STATUS") + ": " + Program.GetString ("PEAP_MSCHAP") + " " + Program.GetString ("AUTHENTICATED_TO") + " " + status.configName;
							break;
						case AUTHENTICATION_TYPE.PEAPTLS:
							WifiStatusLabel.Text = Program.GetString ("STATUS") + ": " + Program.GetString ("PEAP_TLS") + " " + Program.GetString ("AUTHENTICATED_TO") + " " + status.configName;
							break;
                        default:
                            WifiStatusLabel.Text = Program.GetString("STATUS") + ": " + Program.GetString("CONNECTED_TO") + " " + status.configName;
                            break;
                    }
				}
				// The thresholds are inclusive: -90 or weaker turns the bar red, -89 to -70
				// yellow, and -69 or stronger green, so -75 gives yellow and -90 red.
				WiFiprogressBar.Value = status.rssi;

				if(status.rssi <= -90) {
					WiFiprogressBar.ForegroundPicture = Properties.Resources.progressBar_Foreground_Red;
				}
				else if(status.rssi <= -70) {
					WiFiprogressBar.ForegroundPicture = Properties.Resources.progressBar_Foreground_Yellow;
				}
				else {
					WiFiprogressBar.ForegroundPicture = Properties.Resources.progressBar_Foreground_Green;
				}
				WiFiprogressBar.Text = Program.GetString("SIGNAL_STRENGTH") + ":" + " " + status.rssi.ToString () + Program.GetString("DBM");
                this.channelLabel.Text = Program.GetString("CHANNEL") + ": " + status.channel;

				bitrateLabel.Text = Program.GetString("BIT_RATE") + ": " + DisplayTranslation.getWifiBitRateString (status.bitRate) + Program.GetString("MBPS");
				// The D format prints txPower as a plain decimal integer.
				txPowerLabel.Text= Program.GetString ("TX_POWER") + ": " + status.txPower.ToString ("D") + Program.GetString ("MW");
				beaconPeriodLabel.Text = Program.GetString ("BEACON_PERIOD") + ": " + status.beaconPeriod;
				dtimLabel.Text = Program.GetString ("DTIM") + ": " + status.DTIM;

				String apMac = LCMManaged.DiagsStatusControlBase.ByteArayToStringMAC (status.AP_MAC);
				apMacLabel.Text = Program.GetString ("MAC") + ": " + apMac;
			} else {
				// When not associated, every field that depends on an association shows dashes and
				// the bar drops to its minimum, so values from an earlier connection do not
				// linger.
				WifiStatusLabel.Text = Program.GetString("STATUS") + ":\t " + DisplayTranslation.getWifiStatus (status.cardState);
				clientIPLabel.Text = Program.GetString ("IP") + ": --.--.--.--";
				WiFiprogressBar.Value = WIFI_PROGRESS_BAR_MIN;
				WiFiprogressBar.Text = Program.GetString("SIGNAL_STRENGTH") + ": --";
				channelLabel.Text = Program.GetString ("CHANNEL") + ": --";
				bitrateLabel.Text = Program.GetString ("BIT_RATE") + ": --";
				txPowerLabel.Text = Program.GetString ("TX_POWER") + ": --";
				beaconPeriodLabel.Text = Program.GetString ("BEACON_PERIOD") + ": --";
				dtimLabel.Text = Program.GetString ("DTIM") + ": --";
				apMacLabel.Text = Program.GetString ("MAC") + ": --";
			}

			// The AP IP is shown whatever the association state; an all-zero address prints as
			// dashes, by the same test as the client IP.
			if((status.AP_IP[0] | status.AP_IP[1] | status.AP_IP[2] | status.AP_IP[3])==0) {
				apIPLabel.Text = Program.GetString ("IP") + ": --.--.--.--";
			} else {				
				apIPLabel.Text = Program.GetString ("IP") + ": " + status.AP_IP[0] + "." + status.AP_IP[1] + "." + status.AP_IP[2] + "." + status.AP_IP[3];
			}
			apNameLabel.Text = Program.GetString ("AP_NAME") + ": " + status.APName;

			// The client MAC is formatted whether or not the card is associated.
			String clientMac = LCMManaged.DiagsStatusControlBase.ByteArayToStringMAC (status.client_MAC);
			clientMacLabel.Text = Program.GetString ("MAC") + ": " + clientMac;


			// Get the Region-Domain
			String regDomain = GlobalSetting.Instance.getRegDomain(SDK.GetCurrentDomainEx());

			regDomainLabel.Text = Program.GetString ("REG_DOMAIN") + ": " + regDomain;

		}

		/// <summary>
		/// Writes each byte as two lowercase hex digits plus a dot, then trims the final dot:
		/// {0x00, 0x1A, 0x2B} becomes 00.1a.2b. The array must hold at least one byte, because an
		/// empty one would set Length to -1, which StringBuilder rejects.
		/// </summary>
		protected static String ByteArayToStringMAC(byte[] ba)
		{
			// The capacity is only a starting size; the dots make the real length three characters
			// per byte minus one.
			StringBuilder hex = new StringBuilder (ba.Length * 2);
			foreach (byte b in ba)
				hex.AppendFormat ("{0:x2}.", b);
			hex.Length -= 1;
			return hex.ToString ();
		}
	}
}

/*
 * Shows the Wi-Fi card's state, IP address and signal strength in a small WinForms control. The
 * constructor builds the widgets, swaps in translated texts and sets the bar's range to dBm. It
 * then subscribes to the status event of the shared WifiStatusManager. Each event is passed to the
 * UI thread through BeginInvoke on the inner panel, where the worker rewrites the labels and the
 * bar. The Advanced button opens a modeless dialog and stays disabled until that dialog closes.
 * Dispose removes the event subscription.
 */
using System;
using System.Text;
using System.ComponentModel;
using static Taldavia.WIFI.SDK;
using System.Drawing;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using LCMManaged.Properties;
using Taldavia;
using Microsoft.Win32;
using Taldavia.Bluetooth;

namespace LCMManaged
{
    public class WifiStatusControl : UserControl
    {
        /// <summary>
        /// -100 dBm is the bar's lower end and also the value the bar is reset to whenever the card
        /// is not associated.
        /// </summary>
        private const int WIFI_PROGRESS_BAR_MIN = -100;
        private const int WIFI_PROGRESS_BAR_MAX = 0;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel StatusWifiControlPanel;
        private System.Windows.Forms.Label WifiStatusLabel;
        private System.Windows.Forms.Label StatusWiFiPanelLabel;
        private ProgressBar WiFiprogressBar;
        private System.Windows.Forms.Label WifiIPLlabel;
        private System.Windows.Forms.Button advancedStatusButton;
        /// <summary>
        /// Lays out all widgets inside one 240x89 white panel; the constructor later overrides the
        /// texts, the bar's range, its value and its pictures.
        /// </summary>
        private void InitializeComponent()
        {
            this.StatusWifiControlPanel = new System.Windows.Forms.Panel();
            this.advancedStatusButton = new System.Windows.Forms.Button();
            this.WifiStatusLabel = new System.Windows.Forms.Label();
            this.StatusWiFiPanelLabel = new System.Windows.Forms.Label();
            this.WifiIPLlabel = new System.Windows.Forms.Label();
            this.WiFiprogressBar = new ProgressBar();
            this.StatusWifiControlPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // StatusWifiControlPanel
            // 
            this.StatusWifiControlPanel.BackColor = System.Drawing.Color.White;
            this.StatusWifiControlPanel.Controls.Add(this.advancedStatusButton);
            this.StatusWifiControlPanel.Controls.Add(this.WifiStatusLabel);
            this.StatusWifiControlPanel.Controls.Add(this.StatusWiFiPanelLabel);
            this.StatusWifiControlPanel.Controls.Add(this.WiFiprogressBar);
            this.StatusWifiControlPanel.Controls.Add(this.WifiIPLlabel);
            this.StatusWifiControlPanel.Location = new System.Drawing.Point(0, 0);
            this.StatusWifiControlPanel.Size = new System.Drawing.Size(240, 89);
            this.StatusWifiControlPanel.Name = "StatusWifiControlPanel";
            // 
            // advancedStatusButton
            // 
            this.advancedStatusButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.advancedStatusButton.Location = new System.Drawing.Point(157, 40);
            this.advancedStatusButton.Name = "advancedStatusButton";
            this.advancedStatusButton.Size = new System.Drawing.Size(66, 19);
            this.advancedStatusButton.TabIndex = 4;
            this.advancedStatusButton.Text = "Advanced";
            this.advancedStatusButton.Click += new System.EventHandler(advancedStatusButton_Click);
            // 
            // WifiStatusLabel
            // 
            this.WifiStatusLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.WifiStatusLabel.Location = new System.Drawing.Point(19, 22);
            this.WifiStatusLabel.Name = "WifiStatusLabel";
            this.WifiStatusLabel.Text = "Status:";
            this.WifiStatusLabel.Size = new System.Drawing.Size(205, 20);
            this.WifiStatusLabel.BackColor = System.Drawing.Color.White;
            // 
            // StatusWiFiPanelLabel
            // 
            this.StatusWiFiPanelLabel.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Top;
            this.StatusWiFiPanelLabel.BackColor = System.Drawing.Color.DodgerBlue;
            this.StatusWiFiPanelLabel.ForeColor = System.Drawing.Color.Snow;
            this.StatusWiFiPanelLabel.Location = new System.Drawing.Point(0, 0);
            this.StatusWiFiPanelLabel.Name = "StatusWiFiPanelLabel";
            this.StatusWiFiPanelLabel.Size = new System.Drawing.Size(240, 20);
            this.StatusWiFiPanelLabel.Text = "Wi-Fi";
            // 
            // WifiIPLlabel
            // 
            this.WifiIPLlabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.WifiIPLlabel.Location = new System.Drawing.Point(19, 42);
            this.WifiIPLlabel.Name = "WifiIPLlabel";
            this.WifiIPLlabel.Text = "IP:\t";
            this.WifiIPLlabel.Size = new System.Drawing.Size(132, 19);
            this.WifiIPLlabel.BackColor = System.Drawing.Color.White;
            // 
            // WiFiprogressBar
            // 
            this.WiFiprogressBar.Anchor = System.Windows.Forms.AnchorStyles.Left |
                                          System.Windows.Forms.AnchorStyles.Right;
            this.WiFiprogressBar.BackgroundLeadingSize = 12;
            this.WiFiprogressBar.BackgroundTrailingSize = 12;
            this.WiFiprogressBar.ForegroundLeadingSize = 12;
            this.WiFiprogressBar.ForegroundPicture = null;
            this.WiFiprogressBar.ForegroundTrailingSize = 12;
            this.WiFiprogressBar.Location = new System.Drawing.Point(19, 67);
            this.WiFiprogressBar.MarqueeWidth = 10;
            this.WiFiprogressBar.Maximum = 100;
            this.WiFiprogressBar.Minimum = 0;
            this.WiFiprogressBar.Name = "WiFiprogressBar";
            this.WiFiprogressBar.OverlayLeadingSize = 12;
            this.WiFiprogressBar.OverlayTrailingSize = 12;
            this.WiFiprogressBar.Size = new System.Drawing.Size(204, 18);
            this.WiFiprogressBar.Value = 0;
            // 
            // WifiStatusControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.StatusWifiControlPanel);
            this.Name = "WifiStatusControl";
            this.Size = new System.Drawing.Size(240, 89);
            this.StatusWifiControlPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        WifiStatusManager wifiManager;
        StateClass stateManager;
        ProfileManager profileManager;
        /// <summary>
        /// Holds the card state from the most recent status event; it starts as the enum's default
        /// value.
        /// </summary>
        CARDSTATE lastCardState;
        public WifiStatusControl()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the translated texts replace the designer's fixed
            // English ones.
            InitializeMUIStrings();
            WiFiprogressBar.BackgroundDrawMethod = ProgressBar.DrawMethod.Stretch;
            WiFiprogressBar.ForegroundDrawMethod = ProgressBar.DrawMethod.Stretch;
            WiFiprogressBar.Marquee = ProgressBar.MarqueeStyle.TileWrap;
            WiFiprogressBar.OverlayDrawMethod = ProgressBar.DrawMethod.Stretch;
            WiFiprogressBar.Type = ProgressBar.BarType.Progress;
            WiFiprogressBar.BackgroundPicture = Resources.progressBar_BackgroundPicture;
            WiFiprogressBar.ForegroundPicture = Resources.progressBar_Foreground_Green;
            // The bar's own range is set after Value; Value of -20 is given before the range moves
            // from 0..100 to -100..-20, so the range ends as -100 to -20 with the bar full.
            WiFiprogressBar.Value = -20;
            // The bar works directly in dBm: Minimum is -100 and Maximum -20, so an RSSI of -60
            // fills it halfway.
            WiFiprogressBar.Minimum = WIFI_PROGRESS_BAR_MIN;
            WiFiprogressBar.Maximum = -20;
            lastCardState = default(CARDSTATE);

            // These are process-wide instances reached through Instance, so every copy of this
            // control shares the same managers.
            stateManager = StateClass.Instance;
            profileManager = ProfileManager.Instance;
            wifiManager = WifiStatusManager.Instance;
            // Subscribes to the status event; Dispose removes this handler again so the manager
            // does not keep calling a disposed control.
            wifiManager.WSM_WifiStatusEvent += new WSM_WiFiStatusDelegate(_MainForm_StatusEventHandler);
        }
        // Initialize any strings that require MUI
        private void InitializeMUIStrings()
        {
            advancedStatusButton.Text = Program.GetString("ADVANCED");
            WifiStatusLabel.Text = Program.GetString("STATUS") + ":";
            WifiIPLlabel.Text = Program.GetString("IP") + ":\t";
        }
        /// <summary>
        /// Gives callers the inner panel that holds every Wi-Fi widget; that same panel is the
        /// target of BeginInvoke.
        /// </summary>
        public System.Windows.Forms.Panel GetWifiPanel()
        {
            return StatusWifiControlPanel;
        }
        /// <summary>
        /// Matches the worker's signature so the worker can be queued through BeginInvoke with the
        /// event args as its single argument.
        /// </summary>
        private delegate void MainForm_StatusEventHandlerDelegate(WifiStatusEventArgs e);
        private void _MainForm_StatusEventHandler(WifiStatusEventArgs e)
        {
            // The status event may arrive after the control is disposed; BeginInvoke on a disposed
            // control would throw, so the event is dropped.
            if (IsDisposed)
            {
                return;
            }

            // Marshals onto the UI thread, because the event can be raised from another thread and
            // labels may only be changed on the thread that created them.
            StatusWifiControlPanel.BeginInvoke(new MainForm_StatusEventHandlerDelegate(_MainForm_StatusEventHandlerWorker), new object[] { e });
        }
        /// <summary>
        /// Runs on the UI thread and fully rewrites both labels and the bar on each event, so no
        /// earlier event affects what is shown.
        /// </summary>
        private void _MainForm_StatusEventHandlerWorker(WifiStatusEventArgs e)
        {
                if (e.status.cardState == CARDSTATE.CARDSTATE_ASSOCIATED)
                {
                    // An all-zero address means associated but no IP yet, so the placeholder is
                    // shown and the state text comes from the translated card state instead of
                    // "connected to".
                    if ((e.status.client_IP[0] | e.status.client_IP[1] | e.status.client_IP[2] | e.status.client_IP[3]) == 0)
                    {
                        this.WifiIPLlabel.Text = Program.GetString("IP") + ":\t --.--.--.--";
                        this.WifiStatusLabel.Text = Program.GetString("STATUS") + ":\t " + DisplayTranslation.getWifiStatus(e.status.cardState) + " to " + profileManager.GetActiveProfileConnectedSSID();
                    }
                    else
                    {
                        this.WifiIPLlabel.Text = Program.GetString("IP") + ":\t " + e.status.client_IP[0] + "." + e.status.client_IP[1] + "." + e.status.client_IP[2] + "." + e.status.client_IP[3];
                        this.WifiStatusLabel.Text = Program.GetString("STATUS") + ":\t " + Program.GetString("CONNECTED_TO") + " " + profileManager.GetActiveProfileConnectedSSID();
                    }
                    // SET PROGRESS BAR
                    this.WiFiprogressBar.Value = e.status.rssi;
                    // Colour bands: -90 dBm or below is red, -89 to -70 yellow, above -70 green.
                    if (e.status.rssi <= -90)       // Weak
                    {
                        this.WiFiprogressBar.ForegroundPicture = Resources.progressBar_Foreground_Red;
                    }
                    else if (e.status.rssi <= -70)  // OK
                    {
                        this.WiFiprogressBar.ForegroundPicture = Resources.progressBar_Foreground_Yellow;
                    }
                    else                            // Strong
                    {
                        this.WiFiprogressBar.ForegroundPicture = Resources.progressBar_Foreground_Green;
                    }

                    // For an RSSI of -65 this gives the translated prefix, then ":-65 dBm"; note
                    // there is no space after the colon, unlike the disconnected text.
                    this.WiFiprogressBar.Text = Program.GetString("SIGNAL_STRENGTH") + ":" + e.status.rssi + " dBm";
                }
                else
                {
                    // Any state other than associated shows only the translated state name, with
                    // no SSID, and blanks the IP.
                    this.WifiStatusLabel.Text = Program.GetString("STATUS") + ":\t " + DisplayTranslation.getWifiStatus(e.status.cardState);
                    this.WifiIPLlabel.Text = Program.GetString("IP") + ":\t --.--.--.--";

                    // RESET PROGRESS BAR
                    this.WiFiprogressBar.Value = WIFI_PROGRESS_BAR_MIN;
                    this.WiFiprogressBar.Text = Program.GetString("SIGNAL_STRENGTH") + ": --dBm";
                }
                lastCardState = e.status.cardState;
        }

        private void advancedStatusButton_Click(object sender, EventArgs e)
        {
            // A new dialog is created on every click, and Show is modeless, so this method returns
            // right away while the dialog stays open.
            WifiAdvancedStatusDialog statusForm = new WifiAdvancedStatusDialog();

            // Disabled while the dialog is open so only one dialog can be opened at a time;
            // re-enabled when it closes.
            advancedStatusButton.Enabled = false;

            // The Closed handler is attached before Show, so closing the dialog by any means
            // re-enables the button.
            statusForm.Closed += new EventHandler(statusDialog_Closed);

            statusForm.Show();
        }

        private void statusDialog_Closed(object sender, EventArgs e)
        {
            advancedStatusButton.Enabled = true;
        }

        protected override void Dispose(bool disposing)
        {

            if (disposing)
            {
                // A new delegate instance can remove the earlier one because delegates compare
                // equal when their target and method match.
                wifiManager.WSM_WifiStatusEvent -= new WSM_WiFiStatusDelegate(_MainForm_StatusEventHandler);

                if (components != null)
                {
                    components.Dispose();
                }
            }
            // Runs on both paths, so base cleanup still happens when disposing is false, even
            // though the unsubscribe above is then skipped.
            base.Dispose(disposing);
        }
    }
}

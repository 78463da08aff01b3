/*
 * Shows the product name and three version lines on a fixed-size panel. The constructor builds the
 * labels and gives them localized captions with no values. Initialize then asks the Wi-Fi SDK
 * status for the driver version, and reads the program's and the SDK assembly's versions by
 * reflection. It rewrites each caption with its value appended. Until Initialize runs, the version
 * lines show only their captions.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace LCMManaged
{
    /// <summary>
    /// The About tab: the program's version, the Wi-Fi driver's version and the SDK's version.
    /// The versions are read by Initialize, which the main window calls when the tab is first
    /// chosen.
    /// </summary>
    public class AboutUserControl : UserControl
    {
        private System.Windows.Forms.Label AboutPanelLabel;
        private System.Windows.Forms.Label productLabel;
        private System.Windows.Forms.Label versionLabel;
        private System.Windows.Forms.Label driverLabel;
        private System.Windows.Forms.Label sdkLabel;

        public AboutUserControl()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates the labels it writes to.
            InitializeMUIStrings();
        }

        private void InitializeMUIStrings()
        {
            AboutPanelLabel.Text = Program.GetString("ABOUT");
            versionLabel.Text = Program.GetString("VERSION") + ":";
            driverLabel.Text = Program.GetString("DRIVER") + ":";
            sdkLabel.Text = Program.GetString("SDK") + ":";
        }

        public void Initialize()
        {
            Taldavia.WIFI.SDK.CF10G_STATUS status = new Taldavia.WIFI.SDK.CF10G_STATUS();
            // This stays as the shown driver version when the status query does not return
            // SDC_SUCCESS.
            string driverVersion = "--";

            // The driver version packs major, minor and bug into the lower three bytes.
            if (Taldavia.WIFI.SDK.GetCurrentStatus(ref status) == Taldavia.WIFI.SDK.SDCERR.SDC_SUCCESS)
            {
                // For example, 0x00030512 gives "v3.5.18"; the top byte is masked off and never
                // shown.
                driverVersion = "v" + ((status.driverVersion >> 16) & 0xff) + "." +
                                ((status.driverVersion >> 8) & 0xff) + "." +
                                (status.driverVersion & 0xff);
            }

            versionLabel.Text = Program.GetString("VERSION") + ": v" + Assembly.GetExecutingAssembly().GetName().Version.ToString();
            driverLabel.Text = Program.GetString("DRIVER") + ": " + driverVersion;
            sdkLabel.Text = Program.GetString("SDK") + ": v" + typeof(Taldavia.WIFI.SDK).Assembly.GetName().Version.ToString();
        }

        private void InitializeComponent()
        {
            this.AboutPanelLabel = new System.Windows.Forms.Label();
            this.productLabel = new System.Windows.Forms.Label();
            this.versionLabel = new System.Windows.Forms.Label();
            this.driverLabel = new System.Windows.Forms.Label();
            this.sdkLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // AboutPanelLabel
            // 
            this.AboutPanelLabel.BackColor = System.Drawing.Color.DodgerBlue;
            this.AboutPanelLabel.ForeColor = System.Drawing.Color.Snow;
            this.AboutPanelLabel.Location = new System.Drawing.Point(0, 0);
            this.AboutPanelLabel.Name = "AboutPanelLabel";
            this.AboutPanelLabel.Size = new System.Drawing.Size(200, 20);
            this.AboutPanelLabel.Text = "About";
            // 
            // productLabel
            // 
            this.productLabel.Location = new System.Drawing.Point(10, 24);
            this.productLabel.Name = "productLabel";
            this.productLabel.Size = new System.Drawing.Size(180, 18);
            this.productLabel.Text = "Taldavia Connection Manager";
            // 
            // versionLabel
            // 
            this.versionLabel.Location = new System.Drawing.Point(10, 43);
            this.versionLabel.Name = "versionLabel";
            this.versionLabel.Size = new System.Drawing.Size(180, 18);
            this.versionLabel.Text = "Version:";
            // 
            // driverLabel
            // 
            this.driverLabel.Location = new System.Drawing.Point(10, 62);
            this.driverLabel.Name = "driverLabel";
            this.driverLabel.Size = new System.Drawing.Size(180, 18);
            this.driverLabel.Text = "Driver:";
            // 
            // sdkLabel
            // 
            this.sdkLabel.Location = new System.Drawing.Point(10, 81);
            this.sdkLabel.Name = "sdkLabel";
            this.sdkLabel.Size = new System.Drawing.Size(180, 18);
            this.sdkLabel.Text = "SDK:";
            // 
            // AboutUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.AboutPanelLabel);
            this.Controls.Add(this.productLabel);
            this.Controls.Add(this.versionLabel);
            this.Controls.Add(this.driverLabel);
            this.Controls.Add(this.sdkLabel);
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Name = "AboutUserControl";
            this.Size = new System.Drawing.Size(200, 100);
            this.ResumeLayout(false);
        }
    }
}

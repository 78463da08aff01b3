/*
 * Shows a status control that fits the screen orientation and refreshes it once per second through
 * a Windows Forms timer. The timer is enabled at Load and disabled at Closing, then disposed and
 * its field set to null at Closed. The constructor chooses a portrait or landscape status control
 * and docks it to fill the form. It then adds a LayoutControl with a RubberLayout and passes the
 * form's controls to it. Program helpers set the final size, position and font height.
 */
namespace LCMManaged
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Shows advanced link status, refreshed by a one-second timer while the dialog is open.
    /// </summary>
    public class WifiAdvancedStatusDialog : Form
    {
        private DiagsStatusControlBase statusControl;
        private LayoutManager.LayoutControl _statusDialogLayoutManagerControl;
        private IContainer components;
        private MainMenu mainMenu1;
        private Timer statusTimer;

        public WifiAdvancedStatusDialog()
        {
            this.InitializeComponent();
            // On Windows Mobile the form gets the menu. On other platforms it gets a fixed dialog
            // border in place of the None set by InitializeComponent.
            if (Program.IsWindowsMobile())
            {
                this.Menu = this.mainMenu1;
            }
            else
            {
                this.FormBorderStyle = FormBorderStyle.FixedDialog;
            }
            // These calls replace the false values set in InitializeComponent.
            this.MaximizeBox = Program.ShowMaxButton();
            this.MinimizeBox = Program.ShowMinButton();
            // The orientation is checked once, at construction. Rotating afterwards does not swap
            // the status control.
            if (Program.IsPortrait())
            {
                this.statusControl = new DiagsStatusControlPortrait();
            }
            else
            {
                this.statusControl = new DiagsStatusControlLandscape();
            }
            this.statusControl.Dock = DockStyle.Fill;
            // The status control is added first, so it is already among the form's controls when
            // AddControlsToLayout(this) runs below.
            base.Controls.Add(this.statusControl);
            this._statusDialogLayoutManagerControl = new LayoutManager.LayoutControl(new LayoutManager.RubberLayout());
            this._statusDialogLayoutManagerControl.Dock = DockStyle.Fill;
            base.Controls.Add(this._statusDialogLayoutManagerControl);
            this._statusDialogLayoutManagerControl.AddControlsToLayout(this);
            // Size, position and font height are applied after the layout control is set up.
            Program.SetWindowSize(this);
            Program.SetWindowLocation(this);
            Program.ChangeFontHeight(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mainMenu1 = new MainMenu();
            this.statusTimer = new Timer();
            base.SuspendLayout();
            this.statusTimer.Interval = 1000;
            this.statusTimer.Tick += new EventHandler(this.statusTimer_Tick);
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.ClientSize = new Size(320, 220);
            base.FormBorderStyle = FormBorderStyle.None;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "WifiAdvancedStatusDialog";
            this.Text = "Wi-Fi Advanced Status";
            base.Load += new EventHandler(this.WifiAdvancedStatusDialog_Load);
            base.Closed += new EventHandler(this.WifiAdvancedStatusDialog_Closed);
            base.Closing += new CancelEventHandler(this.WifiAdvancedStatusDialog_Closing);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// A Windows Forms timer raises Tick on the UI thread, so DiagStatusUpdate can update
        /// controls directly.
        /// </summary>
        private void statusTimer_Tick(object sender, EventArgs e)
        {
            this.statusControl.DiagStatusUpdate();
        }

        private void WifiAdvancedStatusDialog_Closed(object sender, EventArgs e)
        {
            this.statusTimer.Dispose();
            this.statusTimer = null;
        }

        private void WifiAdvancedStatusDialog_Closing(object sender, CancelEventArgs e)
        {
            // Stopping the timer at Closing means no tick runs during teardown. Closed then
            // disposes it after it is already stopped.
            this.statusTimer.Enabled = false;
        }

        private void WifiAdvancedStatusDialog_Load(object sender, EventArgs e)
        {
            // Ticks begin at Load with a 1000 ms interval, so the first refresh comes one second
            // after the dialog appears.
            this.statusTimer.Enabled = true;
        }
    }
}

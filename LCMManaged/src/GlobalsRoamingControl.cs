/*
 * Shows four labelled combo boxes for the roaming settings in a fixed 320 by 150 panel. The
 * constructor builds the controls and swaps in localized label text. It then reads the current
 * values from GlobalSetting.Instance and passes each box, its item tag and its value to
 * WifiGlobalsDialog.BuildListViewItem to fill it. After that, every selection change is forwarded
 * to WifiGlobalsDialog.UpdateComboBoxSelectionChange. Any effect of a change happens in that
 * helper, not here.
 */
namespace LCMManaged
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;

    /// <summary>
    /// Edits the four global roaming settings, starting from the current values in GlobalSetting.
    /// </summary>
    public class GlobalsRoamingControl : UserControl
    {
        private System.Windows.Forms.ComboBox aggressiveScanComboBox;
        private IContainer components;
        private GlobalSetting globalSettings;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private System.Windows.Forms.ComboBox roamDeltaComboBox;
        private System.Windows.Forms.ComboBox roamPeriodComboBox;
        private System.Windows.Forms.ComboBox roamTriggerComboBox;

        public GlobalsRoamingControl()
        {
            this.InitializeComponent();
            // This must follow InitializeComponent, because the labels it writes to are created
            // there.
            this.InitializeMUIStrings();
            // The settings must be fetched before the combo boxes are filled from them.
            this.globalSettings = GlobalSetting.Instance;
            // The change handlers are already attached in InitializeComponent. If filling sets a
            // selection, it goes through UpdateComboBoxSelectionChange too.
            WifiGlobalsDialog.BuildListViewItem(this.aggressiveScanComboBox, GlobalItemTag.AGGRESSIVE_SCAN_ITEM, (int)this.globalSettings.getAgressiveScan());
            // Each getter's value is cast to int because the shared builder takes an int. The same
            // call pattern repeats for all four settings with their own tags.
            WifiGlobalsDialog.BuildListViewItem(this.roamDeltaComboBox, GlobalItemTag.ROAM_DELTA_ITEM, (int)this.globalSettings.getRoamDelta());
            WifiGlobalsDialog.BuildListViewItem(this.roamPeriodComboBox, GlobalItemTag.ROAM_PERIOD_ITEM, (int)this.globalSettings.getRoamPeriod());
            WifiGlobalsDialog.BuildListViewItem(this.roamTriggerComboBox, GlobalItemTag.ROAM_TRIGGER_ITEM, (int)this.globalSettings.getRoamTrigger());
        }

        private void aggressiveScanComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every change is handed to the shared WifiGlobalsDialog helper, and this control
            // keeps no value itself.
            WifiGlobalsDialog.UpdateComboBoxSelectionChange(this.aggressiveScanComboBox);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Tab indices 7, 12, 13 and 14 follow the boxes from top to bottom. Each box sits 28
        /// pixels below the previous one, starting at y 3. The English label texts set here are
        /// replaced by InitializeMUIStrings.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.aggressiveScanComboBox = new System.Windows.Forms.ComboBox();
            this.roamDeltaComboBox = new System.Windows.Forms.ComboBox();
            this.roamPeriodComboBox = new System.Windows.Forms.ComboBox();
            this.roamTriggerComboBox = new System.Windows.Forms.ComboBox();
            base.SuspendLayout();
            this.label1.Location = new Point(3, 87);
            this.label1.Name = "label1";
            this.label1.Size = new Size(156, 40);
            this.label1.Text = "Roam Trigger";
            this.label1.TextAlign = ContentAlignment.TopRight;
            this.label2.Location = new Point(3, 31);
            this.label2.Name = "label2";
            this.label2.Size = new Size(156, 19);
            this.label2.Text = "Roam Delta";
            this.label2.TextAlign = ContentAlignment.TopRight;
            this.label3.Location = new Point(3, 59);
            this.label3.Name = "label3";
            this.label3.Size = new Size(156, 19);
            this.label3.Text = "Roam Period";
            this.label3.TextAlign = ContentAlignment.TopRight;
            this.label4.Location = new Point(3, 3);
            this.label4.Name = "label4";
            this.label4.Size = new Size(156, 19);
            this.label4.Text = "Aggressive Scan";
            this.label4.TextAlign = ContentAlignment.TopRight;
            this.aggressiveScanComboBox.Location = new Point(165, 3);
            this.aggressiveScanComboBox.Name = "aggressiveScanComboBox";
            this.aggressiveScanComboBox.Size = new Size(140, 23);
            this.aggressiveScanComboBox.TabIndex = 7;
            this.aggressiveScanComboBox.SelectedIndexChanged += new EventHandler(this.aggressiveScanComboBox_SelectedIndexChanged);
            this.roamDeltaComboBox.Location = new Point(165, 31);
            this.roamDeltaComboBox.Name = "roamDeltaComboBox";
            this.roamDeltaComboBox.Size = new Size(140, 23);
            this.roamDeltaComboBox.TabIndex = 12;
            this.roamDeltaComboBox.SelectedIndexChanged += new EventHandler(this.roamDeltaComboBox_SelectedIndexChanged);
            this.roamPeriodComboBox.Location = new Point(165, 59);
            this.roamPeriodComboBox.Name = "roamPeriodComboBox";
            this.roamPeriodComboBox.Size = new Size(140, 23);
            this.roamPeriodComboBox.TabIndex = 13;
            this.roamPeriodComboBox.SelectedIndexChanged += new EventHandler(this.roamPeriodComboBox_SelectedIndexChanged);
            this.roamTriggerComboBox.Location = new Point(165, 87);
            this.roamTriggerComboBox.Name = "roamTriggerComboBox";
            this.roamTriggerComboBox.Size = new Size(140, 23);
            this.roamTriggerComboBox.TabIndex = 14;
            this.roamTriggerComboBox.SelectedIndexChanged += new EventHandler(this.roamTriggerComboBox_SelectedIndexChanged);
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.Silver;
            base.Controls.Add(this.roamTriggerComboBox);
            base.Controls.Add(this.roamPeriodComboBox);
            base.Controls.Add(this.roamDeltaComboBox);
            base.Controls.Add(this.aggressiveScanComboBox);
            base.Controls.Add(this.label4);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.label1);
            base.Name = "GlobalsRoamingControl";
            base.Size = new Size(320, 150);
            base.ResumeLayout(false);
        }

        private void InitializeMUIStrings()
        {
            // The label numbers do not follow screen order. label4 sits at the top beside
            // Aggressive Scan and label1 at the bottom beside Roam Trigger.
            this.label1.Text = Program.GetString("ROAM_TRIGGER");
            this.label2.Text = Program.GetString("ROAM_DELTA");
            this.label3.Text = Program.GetString("ROAM_PERIOD");
            this.label4.Text = Program.GetString("AGGRESSIVE_SCAN");
        }

        /// <summary>
        /// The handler works the same as the Aggressive Scan one, passing only its own combo box to
        /// the helper.
        /// </summary>
        private void roamDeltaComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            WifiGlobalsDialog.UpdateComboBoxSelectionChange(this.roamDeltaComboBox);
        }

        private void roamPeriodComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            WifiGlobalsDialog.UpdateComboBoxSelectionChange(this.roamPeriodComboBox);
        }

        private void roamTriggerComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            WifiGlobalsDialog.UpdateComboBoxSelectionChange(this.roamTriggerComboBox);
        }
    }
}

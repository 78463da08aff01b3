/*
 *  GlobalsChannelControl.cs
 * 
 *  Globals tab control for displaying and saving channel settings.
 * 
 */

using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace LCMManaged
{
    /// <summary>
    /// Channel Globals Control.
    /// </summary>
    public class GlobalsChannelControl : UserControl
    {
        private System.ComponentModel.IContainer components;
        private Label bgChannelLabel;
        private ComboBox bgChannelComboBox;
        private Label aChannelLabel;
        private Button aChannelButton;
        private Label dfsChannelsLabel;
        private ComboBox dfsChannelsComboBox;
        private Label dfsScanTimeLabel;
        private TextBox dfsScanTimeTextBox;
        private Label adhocChannelLabel;
        private ComboBox adhocChannelComboBox;

        /// <summary>
        /// This is the GlobalSetting singleton, the same instance GlobalsMiscControl reads, so
        /// edits from both tabs go to one object.
        /// </summary>
        private GlobalSetting globalSettings;
        /// <summary>
        /// Holds the last text accepted for the scan time. It is passed by ref to
        /// WifiGlobalsDialog.IsNumeric on each edit and is set from the stored scan time in the
        /// constructor.
        /// </summary>
        private string dfsScanTimeStr;

        protected override void Dispose(bool disposing)
        {
            // The designer container is released only on an explicit Dispose and only when it was
            // created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Rows step down at y 3, 29, 56, 84 and 111. The last box ends at 111 + 23 = 134, inside
        /// the 168 pixel height, so no scrolling is set. Every input's handler is attached here,
        /// before the constructor fills the boxes, so filling them can already run those handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.bgChannelLabel = new System.Windows.Forms.Label();
            this.bgChannelComboBox = new System.Windows.Forms.ComboBox();
            this.aChannelLabel = new System.Windows.Forms.Label();
            this.aChannelButton = new System.Windows.Forms.Button();
            this.dfsChannelsLabel = new System.Windows.Forms.Label();
            this.dfsChannelsComboBox = new System.Windows.Forms.ComboBox();
            this.dfsScanTimeLabel = new System.Windows.Forms.Label();
            this.dfsScanTimeTextBox = new System.Windows.Forms.TextBox();
            this.adhocChannelLabel = new System.Windows.Forms.Label();
            this.adhocChannelComboBox = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // bgChannelLabel
            // 
            this.bgChannelLabel.Location = new System.Drawing.Point(3, 3);
            this.bgChannelLabel.Name = "bgChannelLabel";
            this.bgChannelLabel.Size = new System.Drawing.Size(156, 19);
            this.bgChannelLabel.Text = "BG Channel Set:";
            this.bgChannelLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // bgChannelComboBox
            // 
            this.bgChannelComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.bgChannelComboBox.Location = new System.Drawing.Point(165, 3);
            this.bgChannelComboBox.Name = "bgChannelComboBox";
            this.bgChannelComboBox.Size = new System.Drawing.Size(140, 23);
            this.bgChannelComboBox.TabIndex = 1;
            this.bgChannelComboBox.SelectedIndexChanged += new System.EventHandler(this.bgChannelComboBox_SelectedIndexChanged);
            // 
            // aChannelLabel
            // 
            this.aChannelLabel.Location = new System.Drawing.Point(3, 29);
            this.aChannelLabel.Name = "aChannelLabel";
            this.aChannelLabel.Size = new System.Drawing.Size(156, 19);
            this.aChannelLabel.Text = "A Channel Set:";
            this.aChannelLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // aChannelButton
            // 
            this.aChannelButton.Location = new System.Drawing.Point(165, 29);
            this.aChannelButton.Name = "aChannelButton";
            this.aChannelButton.Size = new System.Drawing.Size(140, 23);
            this.aChannelButton.TabIndex = 2;
            this.aChannelButton.Text = "Channels...";
            this.aChannelButton.Click += new System.EventHandler(this.aChannelButton_Click);
            // 
            // dfsChannelsLabel
            // 
            this.dfsChannelsLabel.Location = new System.Drawing.Point(3, 56);
            this.dfsChannelsLabel.Name = "dfsChannelsLabel";
            this.dfsChannelsLabel.Size = new System.Drawing.Size(156, 19);
            this.dfsChannelsLabel.Text = "DFS Channels:";
            this.dfsChannelsLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // dfsChannelsComboBox
            // 
            this.dfsChannelsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dfsChannelsComboBox.Location = new System.Drawing.Point(165, 56);
            this.dfsChannelsComboBox.Name = "dfsChannelsComboBox";
            this.dfsChannelsComboBox.Size = new System.Drawing.Size(140, 23);
            this.dfsChannelsComboBox.TabIndex = 3;
            this.dfsChannelsComboBox.SelectedIndexChanged += new System.EventHandler(this.dfsChannelsComboBox_SelectedIndexChanged);
            // 
            // dfsScanTimeLabel
            // 
            this.dfsScanTimeLabel.Location = new System.Drawing.Point(3, 84);
            this.dfsScanTimeLabel.Name = "dfsScanTimeLabel";
            this.dfsScanTimeLabel.Size = new System.Drawing.Size(156, 19);
            this.dfsScanTimeLabel.Text = "DFS Scan Time(ms):";
            this.dfsScanTimeLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // dfsScanTimeTextBox
            // 
            this.dfsScanTimeTextBox.Location = new System.Drawing.Point(165, 84);
            this.dfsScanTimeTextBox.Name = "dfsScanTimeTextBox";
            this.dfsScanTimeTextBox.Size = new System.Drawing.Size(140, 23);
            this.dfsScanTimeTextBox.TabIndex = 4;
            this.dfsScanTimeTextBox.TextChanged += new System.EventHandler(this.dfsScanTimeTextBox_TextChanged);
            // 
            // adhocChannelLabel
            // 
            this.adhocChannelLabel.Location = new System.Drawing.Point(3, 111);
            this.adhocChannelLabel.Name = "adhocChannelLabel";
            this.adhocChannelLabel.Size = new System.Drawing.Size(156, 19);
            this.adhocChannelLabel.Text = "Ad Hoc Channel:";
            this.adhocChannelLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // adhocChannelComboBox
            // 
            this.adhocChannelComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.adhocChannelComboBox.Location = new System.Drawing.Point(165, 111);
            this.adhocChannelComboBox.Name = "adhocChannelComboBox";
            this.adhocChannelComboBox.Size = new System.Drawing.Size(140, 23);
            this.adhocChannelComboBox.TabIndex = 5;
            this.adhocChannelComboBox.SelectedIndexChanged += new System.EventHandler(this.adhocChannelComboBox_SelectedIndexChanged);
            // 
            // GlobalsChannelControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Silver;
            this.Controls.Add(this.adhocChannelComboBox);
            this.Controls.Add(this.adhocChannelLabel);
            this.Controls.Add(this.dfsScanTimeTextBox);
            this.Controls.Add(this.dfsScanTimeLabel);
            this.Controls.Add(this.dfsChannelsComboBox);
            this.Controls.Add(this.dfsChannelsLabel);
            this.Controls.Add(this.aChannelButton);
            this.Controls.Add(this.aChannelLabel);
            this.Controls.Add(this.bgChannelComboBox);
            this.Controls.Add(this.bgChannelLabel);
            this.Name = "GlobalsChannelControl";
            this.Size = new System.Drawing.Size(320, 168);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Setup Globals Control during instantiation.
        /// Get channel global settings to display
        /// and update.
        /// </summary>
        public GlobalsChannelControl()
        {
            // designer created method
            InitializeComponent();

            // setup the MUI strings
            InitializeMUIStrings();

            // retrieve instance globals
            globalSettings = GlobalSetting.Instance;

            // populate the controls
            WifiGlobalsDialog.BuildListViewItem(bgChannelComboBox,
                                                GlobalItemTag.BG_CHANNEL_ITEM,
                                                (int)globalSettings.getbLRS());

            // Each call takes the tag naming the setting and its stored value cast to int. The BG
            // handler casts its box's Tag to DisplaySetup, so that Tag must be in place before any
            // index change is handled.
            WifiGlobalsDialog.BuildListViewItem(dfsChannelsComboBox,
                                                GlobalItemTag.DFS_CHANNEL_ITEM,
                                                (int)globalSettings.getDFS());

            WifiGlobalsDialog.BuildListViewItem(adhocChannelComboBox,
                                                GlobalItemTag.ADHOC_CHANNEL_ITEM,
                                                (int)globalSettings.getAdHoc());

            // Text is assigned first and raises TextChanged, so the handler runs while
            // dfsScanTimeStr still holds its default. The field receives the same string only
            // after that handler returns.
            dfsScanTimeStr = dfsScanTimeTextBox.Text = globalSettings.getDFSTime().ToString();
        }

        private void InitializeMUIStrings()
        {
            // Each caption is the localized string plus a fixed ':' suffix. The constructor calls
            // this after InitializeComponent, so these captions replace the designer's English
            // text.
            bgChannelLabel.Text = Program.GetString("BG_CHANNEL_SET") + ":";
            aChannelLabel.Text = Program.GetString("A_CHANNEL_SET") + ":";
            aChannelButton.Text = Program.GetString("CHANNELS") + "...";
            dfsChannelsLabel.Text = Program.GetString("DFS_CHANNELS") + ":";
            dfsScanTimeLabel.Text = Program.GetString("DFS_SCAN_TIME") + "(ms):";
            adhocChannelLabel.Text = Program.GetString("ADHOC_CHANNEL") + ":";
        }

        /// <summary>
        /// Choosing Custom opens the channel selection form, unless Custom is already the active
        /// entry (as when the box is first filled). The ticked channels become the Custom value;
        /// a cancelled form puts the previous entry back.
        /// </summary>
        private void bgChannelComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The handler relies on Tag holding a DisplaySetup. CUSTOM_CHANNELS serves both as a
            // combo index and as an index into valuelist, so the item order must follow the enum.
            DisplaySetup displaySetup = (DisplaySetup)bgChannelComboBox.Tag;
            int custom = (int)GlobalSetting.CHANNEL_SETTING_ID.CUSTOM_CHANNELS;

            // When the selection is set back below and Custom is already active, this test fails
            // and the form is not opened a second time.
            if (bgChannelComboBox.SelectedIndex == custom && displaySetup.ActiveIndex != custom)
            {
                using (ChannelSelectionForm channelForm = new ChannelSelectionForm())
                {
                    if (channelForm.ShowDialog() != DialogResult.OK)
                    {
                        // For example, if ActiveIndex is 2 and the user picks Custom then cancels,
                        // SelectedIndex returns to 2. The handler re-enters with a non-Custom
                        // index and only runs UpdateComboBoxSelectionChange.
                        bgChannelComboBox.SelectedIndex = displaySetup.ActiveIndex;
                        return;
                    }
                    // The ticked channels are stored as an int in the Custom slot before the
                    // update call below runs.
                    displaySetup.valuelist[custom] = (int)channelForm.channelList;
                }
                WifiGlobalsDialog.UpdateComboBoxSelectionChange(bgChannelComboBox);
                // A ticked set that equals a preset shows as that preset.
                bgChannelComboBox.SelectedIndex = displaySetup.ActiveIndex;
                // Returning skips the trailing update call, which has already run for this pick.
                return;
            }
            WifiGlobalsDialog.UpdateComboBoxSelectionChange(bgChannelComboBox);
        }

        private void aChannelButton_Click(object sender, EventArgs e)
        {
            // The dialog writes the ticked A channels itself when OK is pressed.
            using (WifiChannelSetDialog channelDialog = new WifiChannelSetDialog(WifiChannelSetDialog.ChannelType.CHANNEL_A))
            {
                // The using block is needed because a form shown with ShowDialog is not disposed
                // when it closes.
                channelDialog.ShowDialog();
            }
        }

        /// <summary>
        /// Unlike the BG box, there is no dialog step: every index change goes straight to the
        /// shared helper.
        /// </summary>
        private void dfsChannelsComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            WifiGlobalsDialog.UpdateComboBoxSelectionChange(dfsChannelsComboBox);
        }

        private void adhocChannelComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            WifiGlobalsDialog.UpdateComboBoxSelectionChange(adhocChannelComboBox);
        }

        private void dfsScanTimeTextBox_TextChanged(object sender, EventArgs e)
        {
            // Runs on each keystroke. The write depends on IsNumeric accepting the text, since
            // Convert.ToUInt32 throws FormatException on empty or non-digit text and
            // OverflowException above 4294967295.
            if (WifiGlobalsDialog.IsNumeric(dfsScanTimeTextBox, ref dfsScanTimeStr))
            {
                globalSettings.setDFSTime(Convert.ToUInt32(dfsScanTimeTextBox.Text));
            }
        }
    }
}

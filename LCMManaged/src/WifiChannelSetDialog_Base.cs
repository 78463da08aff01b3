using System;
using System.Windows.Forms;
using LayoutManager;

namespace LCMManaged
{
    /// <summary>
    /// Form to configure the wifi channels or DFS channel settings.
    /// </summary>
    public partial class WifiChannelSetDialog : Form
    {
        /// <summary>
        /// The low 14 bits are channels 1 to 14, one bit each in list order.
        /// </summary>
        private const UInt32 BG_CHANNEL_MASK = 0x00003fff;
        /// <summary>
        /// The low 24 bits map one to one onto the 24 entries of A_Channel. Bit 0 is channel 36 and
        /// bit 23 is channel 165.
        /// </summary>
        private const UInt32 A_CHANNEL_MASK = 0x00ffffff;
        private static UInt32[] A_Channel = { 36, 40, 44, 48, 52, 56, 60, 64, 
                              100, 104, 108, 112, 116, 120, 124, 128, 132, 136, 140, 
                              149, 153, 157, 161, 165 };

        // Wi-Fi channel type.
        public enum ChannelType
        {
            CHANNEL_BG,                 // 2.4GHZ Band
            CHANNEL_A                   // 5GHZ Band
        }

        private LayoutControl _channelDialogLayoutManagerControl;
        private ChannelType _channelType;
        /// <summary>
        /// Must match BG_CHANNEL_MASK's bit count, because okButton_Click places the first item at
        /// bit (count - 1) and shifts it down.
        /// </summary>
        private int bgChannelCount = 14;
        private int aChannelCount = A_Channel.Length;

        /// <summary>
        /// Initializes the view components.
        /// </summary>
        /// <param name="channelType"></param>
        public WifiChannelSetDialog(ChannelType channelType)
        {
            InitializeComponent();
            InitializeMUIStrings();

            // Set the channel type; CHANNEL_BG or CHANNEL_A.
            _channelType = channelType;

            
            if (Program.IsWindowsMobile())
            {
                this.Menu = mainMenu1;
            }
            else
            {
                this.FormBorderStyle = FormBorderStyle.FixedDialog;
            }

            // Only show a control box if required to optimize space.
            MaximizeBox = Program.ShowMaxButton();
            MinimizeBox = Program.ShowMinButton();

            // Configure the channel list view.
            PrepareListView();

            // Populate the channel list items.
            PopulateListView();

            _channelDialogLayoutManagerControl = new LayoutControl(new RubberLayout());
            // Required for all dialogs to ensure autosizing for WM6.0 and WM6.5
            _channelDialogLayoutManagerControl.Dock = DockStyle.Fill;
            Controls.Add(_channelDialogLayoutManagerControl);
            _channelDialogLayoutManagerControl.AddControlsToLayout(this);

            Program.SetWindowSize(this);
            Program.SetWindowLocation(this);
            Program.ChangeFontHeight(this);
        }

        /// <summary>
        /// Initializes the MUI strings.
        /// </summary>
        private void InitializeMUIStrings()
        {
            this.selectAllCheckBox.Text = Program.GetString("SELECT_ALL");
            this.okButton.Text = Program.GetString("OK");
            this.cancelButton.Text = Program.GetString("CANCEL");
            this.Text = Program.GetString("WIFI_CHANNEL_SET");
        }

        ///<summary>
        /// Configures the CheckListView based on the channel type.
        /// </summary>
        private void PrepareListView()
        {
            // Prepare 2.4GHZ / BG band wifi channel list.
            if (_channelType == ChannelType.CHANNEL_BG)
            {
                for (int i = 1; i <= bgChannelCount; ++i)
                {
                    channelListView.Items.Add(new ListViewItem(Program.GetString("CHANNEL") + i.ToString()));
                }
            }
            // Prepare 5GHZ / A band wifi channel list.
            else
            {
                for (int i = 0; i < A_Channel.Length; ++i)
                {
                    channelListView.Items.Add(new ListViewItem(Program.GetString("CHANNEL") + A_Channel[i].ToString()));
                }
            }
        }

        /// <summary>
        /// Populate the channel checked list items base on the channel type.
        /// </summary>
        private void PopulateListView()
        {
            // The item at index i is checked when bit i is set. For example, 0x5 checks channels 1
            // and 3 on BG.
            UInt32 channel = 0;
            UInt32 bitShift = 1;

            // Remove check listner before performing any update.
            channelListView.ItemCheck -= new ItemCheckEventHandler(channelListView_ItemCheck);

            // Populate 2.4GHZ / BG band wifi channel list.
            if (_channelType == ChannelType.CHANNEL_BG)
            {
                channel = GlobalSetting.Instance.getbLRS();
                // Select All starts checked only when every band bit is set. Extra high bits are
                // ignored.
                if ((BG_CHANNEL_MASK & channel) == BG_CHANNEL_MASK)
                {
                    selectAllCheckBox.Checked = true;
                }
            }
            // Populate 5GHZ / A band wifi channel list.
            else
            {
                channel = GlobalSetting.Instance.getaLRS();
                if ((A_CHANNEL_MASK & channel) == A_CHANNEL_MASK)
                {
                    selectAllCheckBox.Checked = true;
                }
            }

            // Check each item in the List View.
            foreach (ListViewItem item in channelListView.Items)
            {
                if (Convert.ToBoolean(bitShift & channel))
                {
                    item.Checked = true;
                }
                // Items are walked in the same order PrepareListView added them, so list index
                // equals bit index.
                bitShift = bitShift << 1;
            }

            // Restore the checked list event change listner.
            channelListView.ItemCheck += new ItemCheckEventHandler(channelListView_ItemCheck);
        }

        /// <summary>
        /// Check or Uncheck checkbox is clicked, Update channelListView.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void selectAllCheckBox_CheckStateChanged(object sender, EventArgs e)
        {
            // Check all the list item if checkbox is check.
            foreach (ListViewItem item in channelListView.Items)
            {
                // The item handler is detached during each change so it does not clear Select All
                // while the box is setting every item.
                channelListView.ItemCheck -= new ItemCheckEventHandler(channelListView_ItemCheck);
                item.Checked = selectAllCheckBox.Checked;
                channelListView.ItemCheck += new ItemCheckEventHandler(channelListView_ItemCheck);
            }
        }

        /// <summary>
        /// Uncheck the select all checkbox if an item in the list view is unchecked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void channelListView_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // Uncheck select all if item unchecked.
            if (selectAllCheckBox.Checked == true)
            {
                // The checkbox handler is detached so clearing Select All does not go on to
                // uncheck every item. ItemCheck fires on any change, including a check, so Select
                // All is cleared either way.
                selectAllCheckBox.CheckStateChanged -= new System.EventHandler(this.selectAllCheckBox_CheckStateChanged);
                selectAllCheckBox.CheckState = CheckState.Unchecked;
                selectAllCheckBox.CheckStateChanged += new System.EventHandler(this.selectAllCheckBox_CheckStateChanged);
            }
        }

        /// <summary>
        /// Exit the window when cancel button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Save the channel set when ok button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void okButton_Click(object sender, EventArgs e)
        {
            UInt32 channel = 0;
            UInt32 bitFilter = 1;

            if (_channelType == ChannelType.CHANNEL_BG)
            {
                // Each item ORs in the top bit, and later shifts move it down. After N items, the
                // first item ends in bit 0. For BG, bitFilter is 1<<13, and with only channel 1
                // checked the result is 0x1 after 14 shifts.
                bitFilter = bitFilter << (bgChannelCount - 1);
            }
            else
            {
                bitFilter = bitFilter << (aChannelCount - 1);
            }

            foreach (ListViewItem item in channelListView.Items)
            {
                // Shifting before the OR means the last item stays at bit N-1. The result never
                // sets bits above the band's mask.
                channel = channel >> 1;
                if (item.Checked == true)
                {
                    channel = channel | bitFilter;
                }
            }

            // Save the setting to local variable.
            if (_channelType == ChannelType.CHANNEL_BG)
            {
                GlobalSetting.Instance.setbLRS(channel);
            }
            else
            {
                GlobalSetting.Instance.setaLRS(channel);
            }

            // Saving done, exit window.
            Close();
        }
    }
}

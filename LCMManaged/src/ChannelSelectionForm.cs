/*
 * Lets the user pick which of 14 channels are allowed, held as a bit mask in channelList. The
 * constructor ticks the boxes whose bits are set in the global bLRS value. Each box's
 * CheckedChanged handler then sets or clears its own bit through handleSettingChange, so
 * channelList follows the boxes as they change. Select All and Unselect All go through SetCheckBox
 * and ClearCheckBox, so they reach channelList through the same handlers. The OK and Cancel
 * buttons close the dialog with their DialogResult, and callers read channelList afterwards.
 */
using System;
using System.Windows.Forms;
using System.Resources;

namespace LCMManaged
{
    public partial class ChannelSelectionForm : Form
    {
        /// <summary>
        /// Bit mask of allowed channels where channel n is bit n-1, as in the global bLRS:
        /// channel 1 is 0x0001 and channel 14 is 0x2000. Channels 1 and 14 together give
        /// 0x2001.
        /// </summary>
        public UInt32 channelList { get; set; }

        public ChannelSelectionForm()
        {
            // InitializeComponent must run first, because it creates the boxes and wires the
            // handlers that the loop below depends on.
            InitializeComponent();
            InitializeMUIStrings();
            // Only bits 0 to 13 are tested, so higher bits of bLRS never reach channelList, which
            // starts at 0. For example, bLRS 0x0005 ticks boxes 1 and 3 and leaves channelList at
            // 0x0005.
            UInt32 currentChannels = GlobalSetting.Instance.getbLRS();
            Int32 checkBitMask = 1;
            for (int channelIndex = 0; channelIndex < 14; channelIndex++)
            {
                if ((currentChannels & checkBitMask) == checkBitMask)
                {
                    // Setting Checked raises that box's CheckedChanged handler, which writes
                    // the same bit into channelList.
                    SetCheckBox(channelIndex + 1);
                }
                // The shift moves the test from channel n to channel n+1; after 14 rounds the mask
                // is 0x4000 and is no longer used.
                checkBitMask = checkBitMask << 1;
            }
            Program.SetWindowSize(this);
            Program.SetWindowLocation(this);
            Program.ChangeFontHeight(this);
        }

        /// <summary>
        /// Replaces the designer texts with strings looked up by key through Program.GetString, so
        /// it can only run once InitializeComponent has created the controls.
        /// </summary>
        private void InitializeMUIStrings()
        {
            OKbutton.Text = Program.GetString("OK");
            cancelbutton.Text = Program.GetString("CANCEL");
            checkBox14.Text = Program.GetString("CHANNEL_14");
            checkBox13.Text = Program.GetString("CHANNEL_13");
            checkBox12.Text = Program.GetString("CHANNEL_12");
            checkBox11.Text = Program.GetString("CHANNEL_11");
            checkBox10.Text = Program.GetString("CHANNEL_10");
            checkBox9.Text = Program.GetString("CHANNEL_9");
            checkBox8.Text = Program.GetString("CHANNEL_8");
            checkBox7.Text = Program.GetString("CHANNEL_7");
            checkBox6.Text = Program.GetString("CHANNEL_6");
            checkBox5.Text = Program.GetString("CHANNEL_5");
            checkBox4.Text = Program.GetString("CHANNEL_4");
            checkBox3.Text = Program.GetString("CHANNEL_3");
            checkBox2.Text = Program.GetString("CHANNEL_2");
            checkBox1.Text = Program.GetString("CHANNEL_1");
            UnselectAllcheckBox.Text = Program.GetString("UNSELECT_ALL");
            SelectAllcheckBox.Text = Program.GetString("SELECT_ALL");
            this.Text = Program.GetString("CHANNEL_SELECTION");
        }

        /// <summary>
        /// Maps a channel number from 1 to 14 to its box and ticks it; any other number does
        /// nothing. A box that is already ticked raises no CheckedChanged, so channelList is
        /// touched only on a real change.
        /// </summary>
        private void SetCheckBox(int Index)
        {
            switch (Index)
            {
                case 1:
                    checkBox1.Checked = true;
                    break;
                case 2:
                    checkBox2.Checked = true;
                    break;
                case 3:
                    checkBox3.Checked = true;
                    break;
                case 4:
                    checkBox4.Checked = true;
                    break;
                case 5:
                    checkBox5.Checked = true;
                    break;
                case 6:
                    checkBox6.Checked = true;
                    break;
                case 7:
                    checkBox7.Checked = true;
                    break;
                case 8:
                    checkBox8.Checked = true;
                    break;
                case 9:
                    checkBox9.Checked = true;
                    break;
                case 10:
                    checkBox10.Checked = true;
                    break;
                case 11:
                    checkBox11.Checked = true;
                    break;
                case 12:
                    checkBox12.Checked = true;
                    break;
                case 13:
                    checkBox13.Checked = true;
                    break;
                case 14:
                    checkBox14.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Works like SetCheckBox but unticks. Clearing a ticked box raises its handler, which
        /// removes that box's bit from channelList.
        /// </summary>
        private void ClearCheckBox(int Index)
        {
            switch (Index)
            {
                case 1:
                    checkBox1.Checked = false;
                    break;
                case 2:
                    checkBox2.Checked = false;
                    break;
                case 3:
                    checkBox3.Checked = false;
                    break;
                case 4:
                    checkBox4.Checked = false;
                    break;
                case 5:
                    checkBox5.Checked = false;
                    break;
                case 6:
                    checkBox6.Checked = false;
                    break;
                case 7:
                    checkBox7.Checked = false;
                    break;
                case 8:
                    checkBox8.Checked = false;
                    break;
                case 9:
                    checkBox9.Checked = false;
                    break;
                case 10:
                    checkBox10.Checked = false;
                    break;
                case 11:
                    checkBox11.Checked = false;
                    break;
                case 12:
                    checkBox12.Checked = false;
                    break;
                case 13:
                    checkBox13.Checked = false;
                    break;
                case 14:
                    checkBox14.Checked = false;
                    break;
            }
        }


        /// <summary>
        /// Reads channelList, changes only the bits in Bit and writes it back. For example, from
        /// 0x0005, setting 0x0008 gives 0x000D, and clearing 0x0001 from that gives 0x000C.
        /// </summary>
        private void handleSettingChange(UInt32 Bit, Boolean set)
        {
            UInt32 currentSetting = channelList;
            if (set == true)
            {
                currentSetting |= Bit;
            }
            else
            {
                currentSetting &= ~(Bit);
            }
            channelList = currentSetting;
        }

        /// <summary>
        /// This handler is also attached to the Select All box's CheckStateChanged. It reads
        /// checkBox1.Checked, not the sender, so that call only rewrites bit 0 with checkBox1's
        /// current state.
        /// </summary>
        private void checkBox1_CheckStateChanged(object sender, EventArgs e)
        {
            handleSettingChange(0x0001, checkBox1.Checked);
        }

        /// <summary>
        /// Channel 14 is bit 13.
        /// </summary>
        private void checkBox14_CheckStateChanged(object sender, EventArgs e)
        {
            handleSettingChange(0x2000, checkBox14.Checked);
        }

        private void checkBox13_CheckStateChanged(object sender, EventArgs e)
        {
            handleSettingChange(0x1000, checkBox13.Checked);
        }

        /// <summary>
        /// After every box is ticked, bits 0 to 13 are set, which is 0x3FFF. Both select boxes are
        /// then reset to unchecked so they behave like buttons and look the same on every click.
        /// </summary>
        private void SelectAllcheckBox_Click(object sender, EventArgs e)
        {
            for (int Index = 0; Index < 14; Index++)
            {
                SetCheckBox(Index + 1);
            }
            // Unchecking Select All raises its CheckStateChanged, which runs checkBox1's handler
            // again and leaves bit 0 matching checkBox1.
            UnselectAllcheckBox.Checked = false;
            SelectAllcheckBox.Checked = false;
        }

        /// <summary>
        /// Clears only bits 0 to 13. Bits above 13 keep their values.
        /// </summary>
        private void UnselectAllcheckBox_Click(object sender, EventArgs e)
        {
            // Each ClearCheckBox call raises a handler only for a box that was ticked, so only
            // those bits are cleared.
            for (int Index = 0; Index < 14; Index++)
            {
                ClearCheckBox(Index + 1);
            }
            UnselectAllcheckBox.Checked = false;
            SelectAllcheckBox.Checked = false;
        }

        /// <summary>
        /// Channels 2 to 12 use the masks 0x0002 up to 0x0800, doubling with each channel number.
        /// </summary>
        private void checkBox2_CheckStateChanged(object sender, EventArgs e)
        {
            handleSettingChange(0x0002, checkBox2.Checked);
        }

        private void checkBox3_CheckStateChanged(object sender, EventArgs e)
        {
            handleSettingChange(0x0004, checkBox3.Checked);
        }

        private void checkBox4_CheckStateChanged(object sender, EventArgs e)
        {
            handleSettingChange(0x0008, checkBox4.Checked);
        }

        private void checkBox5_CheckStateChanged(object sender, EventArgs e)
        {
            handleSettingChange(0x0010, checkBox5.Checked);
        }

        private void checkBox6_CheckStateChanged(object sender, EventArgs e)
        {
            handleSettingChange(0x0020, checkBox6.Checked);
        }

        private void checkBox7_CheckStateChanged(object sender, EventArgs e)
        {
            handleSettingChange(0x0040, checkBox7.Checked);
        }

        private void checkBox8_CheckStateChanged(object sender, EventArgs e)
        {
            handleSettingChange(0x0080, checkBox8.Checked);
        }

        private void checkBox9_CheckStateChanged(object sender, EventArgs e)
        {
            handleSettingChange(0x0100, checkBox9.Checked);
        }

        private void checkBox10_CheckStateChanged(object sender, EventArgs e)
        {
            handleSettingChange(0x0200, checkBox10.Checked);
        }

        private void checkBox11_CheckStateChanged(object sender, EventArgs e)
        {
            handleSettingChange(0x0400, checkBox11.Checked);
        }

        private void checkBox12_CheckStateChanged(object sender, EventArgs e)
        {
            handleSettingChange(0x0800, checkBox12.Checked);
        }
    }
}

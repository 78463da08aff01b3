/*
 * Shows and edits the advanced wireless settings of one Profile: a client name text box and four
 * drop-down lists for transmit power, power save, radio mode and authentication. SetCurrentProfile
 * fills every box from the profile's getters, and from then on text and selection changes are
 * written straight back through the matching setter. The four lists share one SelectedIndexChanged
 * handler, which finds the setting and the enum value through the DisplaySetup stored in each
 * box's Tag. The designed panel is moved into a LayoutControl with a RubberLayout, so it is
 * rescaled with this control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Taldavia.WIFI;

namespace LCMManaged
{
    /// <summary>
    /// Advanced tab of the profile dialog: client name, transmit power, power save, radio mode
    /// and 802.11 authentication of the profile given to SetCurrentProfile, edited in place. Each
    /// box lists the values of its SDK type, the SDK name without its prefix.
    /// </summary>
    public class ProfileAdvancedControl : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private Panel panel1;
        private Label clientNameLabel;
        private Label txPowerLabel;
        private Label powerSaveLabel;
        private Label radioModeLabel;
        private Label authTypeLabel;
        private TextBox clientNameTextBox;
        private ComboBox txPowerComboBox;
        private ComboBox powerSaveComboBox;
        private ComboBox radioModeComboBox;
        private ComboBox authTypeComboBox;
        private LayoutManager.LayoutControl _advancedLayoutManagerControl;

        /// <summary>
        /// Null while the boxes are being filled, so filling them writes nothing back.
        /// </summary>
        private Profile _profile;

        /// <summary>
        /// The order matters: the labels must exist before their texts are set, and panel1 must
        /// already be a child before SetupLayoutManager moves the children.
        /// </summary>
        public ProfileAdvancedControl()
        {
            InitializeComponent();
            InitializeMUIStrings();
            SetupLayoutManager();
            this.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Replaces the designer's English texts with the strings Program.GetString returns for
        /// these keys.
        /// </summary>
        private void InitializeMUIStrings()
        {
            this.clientNameLabel.Text = Program.GetString("CLIENT_NAME");
            this.txPowerLabel.Text = Program.GetString("TX_POWER");
            this.powerSaveLabel.Text = Program.GetString("POWER_SAVE");
            this.radioModeLabel.Text = Program.GetString("RADIO_MODE");
            this.authTypeLabel.Text = Program.GetString("AUTH_TYPE");
        }

        private void SetupLayoutManager()
        {
            this._advancedLayoutManagerControl = new LayoutManager.LayoutControl(new LayoutManager.RubberLayout());
            this._advancedLayoutManagerControl.Dock = DockStyle.Fill;
            this.Controls.Add(this._advancedLayoutManagerControl);
            // AddControlsToLayout skips the layout control itself, so panel1 is the only child
            // moved in; it is registered at its designed bounds, and its labels and boxes keep
            // their positions inside it.
            this._advancedLayoutManagerControl.AddControlsToLayout(this);
        }

        public void SetCurrentProfile(Profile profile)
        {
            this._profile = null;
            this.clientNameTextBox.Text = profile.getClientName();
            BuildComboBox(this.txPowerComboBox, ProfileItemTag.TX_POWER_ITEM, typeof(SDK.TXPOWER), (int)profile.getTxPower());
            BuildComboBox(this.powerSaveComboBox, ProfileItemTag.POWER_SAVE_ITEM, typeof(SDK.POWERSAVE), (int)profile.getPowerSave());
            BuildComboBox(this.radioModeComboBox, ProfileItemTag.RADIO_MODE_ALL_ITEM, typeof(SDK.RADIOMODE), (int)profile.getRadioMode());
            BuildComboBox(this.authTypeComboBox, ProfileItemTag.AUTH_TYPE_ITEM, typeof(SDK.AUTH), (int)profile.getAuthType());
            this._profile = profile;
        }

        /// <summary>
        /// Builds parallel arrays: options[i] is the text shown at list index i and valueList[i] is
        /// the enum value it stands for.
        /// </summary>
        private static void BuildComboBox(ComboBox comboBox, ProfileItemTag tag, Type enumType, int value)
        {
            Array values = Enum.GetValues(enumType);
            String[] options = new String[values.Length];
            Int32[] valueList = new Int32[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                String name = Enum.GetName(enumType, values.GetValue(i));
                // Drops the prefix up to the first underscore and shows the other underscores as
                // spaces: "A_B_C" shows as "B C"; a name with no underscore gives IndexOf -1, so
                // it is kept whole.
                options[i] = name.Substring(name.IndexOf('_') + 1).Replace('_', ' ');
                // Unboxing the enum value to int needs an underlying type of int, or the cast
                // throws.
                valueList[i] = (int)values.GetValue(i);
            }

            DisplaySetup displaySetup = new DisplaySetup(tag, options, valueList, value);
            // Clearing first keeps a second SetCurrentProfile call from appending the options
            // twice.
            comboBox.Items.Clear();
            comboBox.Items.AddRange(options);
            // The Tag is set before SelectedIndex, so any handler run by the selection change
            // finds this box's DisplaySetup.
            comboBox.Tag = displaySetup;
            comboBox.SelectedIndex = displaySetup.ActiveIndex;
        }

        private void clientNameTextBox_TextChanged(object sender, EventArgs e)
        {
            if (this._profile != null)
            {
                // Written on every keystroke; MaxLength limits the name to 16 characters.
                this._profile.setClientName(this.clientNameTextBox.Text);
            }
        }

        /// <summary>
        /// setAuthType raises no change event of its own, so it is raised here when the value
        /// changes, like every other setting of the tab.
        /// </summary>
        private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboBox comboBox = (ComboBox)sender;
            // SelectedIndex is -1 when the box has no selection, and there is no entry to map
            // then.
            if (this._profile == null || comboBox.SelectedIndex < 0)
            {
                return;
            }
            DisplaySetup displaySetup = (DisplaySetup)comboBox.Tag;
            // The selected index points into the same position of valuelist as of the shown
            // options.
            int value = displaySetup.valuelist[comboBox.SelectedIndex];
            switch (displaySetup.itemTag)
            {
                case ProfileItemTag.TX_POWER_ITEM:
                    this._profile.setTxPower((SDK.TXPOWER)value);
                    break;
                case ProfileItemTag.POWER_SAVE_ITEM:
                    this._profile.setPowerSave((SDK.POWERSAVE)value);
                    break;
                case ProfileItemTag.RADIO_MODE_ALL_ITEM:
                    this._profile.setRadioMode((SDK.RADIOMODE)value);
                    break;
                case ProfileItemTag.AUTH_TYPE_ITEM:
                    if (this._profile.setAuthType((SDK.AUTH)value))
                    {
                        this._profile.FireProfileChangeEvent();
                    }
                    break;
            }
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
        /// Label and box rows are 26 pixels apart inside panel1, which is then the only direct
        /// child of the control.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.clientNameLabel = new System.Windows.Forms.Label();
            this.txPowerLabel = new System.Windows.Forms.Label();
            this.powerSaveLabel = new System.Windows.Forms.Label();
            this.radioModeLabel = new System.Windows.Forms.Label();
            this.authTypeLabel = new System.Windows.Forms.Label();
            this.clientNameTextBox = new System.Windows.Forms.TextBox();
            this.txPowerComboBox = new System.Windows.Forms.ComboBox();
            this.powerSaveComboBox = new System.Windows.Forms.ComboBox();
            this.radioModeComboBox = new System.Windows.Forms.ComboBox();
            this.authTypeComboBox = new System.Windows.Forms.ComboBox();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // clientNameLabel
            // 
            this.clientNameLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.clientNameLabel.Location = new System.Drawing.Point(3, 3);
            this.clientNameLabel.Size = new System.Drawing.Size(100, 23);
            this.clientNameLabel.Text = "Client Name";
            this.clientNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // clientNameTextBox
            // 
            this.clientNameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.clientNameTextBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.clientNameTextBox.Location = new System.Drawing.Point(106, 3);
            this.clientNameTextBox.MaxLength = 16;
            this.clientNameTextBox.Size = new System.Drawing.Size(121, 23);
            this.clientNameTextBox.TabIndex = 0;
            this.clientNameTextBox.TextChanged += new System.EventHandler(this.clientNameTextBox_TextChanged);
            // 
            // txPowerLabel
            // 
            this.txPowerLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.txPowerLabel.Location = new System.Drawing.Point(3, 29);
            this.txPowerLabel.Size = new System.Drawing.Size(100, 23);
            this.txPowerLabel.Text = "Tx Power";
            this.txPowerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txPowerComboBox
            // 
            this.txPowerComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.txPowerComboBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.txPowerComboBox.Location = new System.Drawing.Point(106, 29);
            this.txPowerComboBox.Size = new System.Drawing.Size(121, 23);
            this.txPowerComboBox.TabIndex = 1;
            this.txPowerComboBox.SelectedIndexChanged += new System.EventHandler(this.comboBox_SelectedIndexChanged);
            // 
            // powerSaveLabel
            // 
            this.powerSaveLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.powerSaveLabel.Location = new System.Drawing.Point(3, 55);
            this.powerSaveLabel.Size = new System.Drawing.Size(100, 23);
            this.powerSaveLabel.Text = "Power Save";
            this.powerSaveLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // powerSaveComboBox
            // 
            this.powerSaveComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.powerSaveComboBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.powerSaveComboBox.Location = new System.Drawing.Point(106, 55);
            this.powerSaveComboBox.Size = new System.Drawing.Size(121, 23);
            this.powerSaveComboBox.TabIndex = 2;
            this.powerSaveComboBox.SelectedIndexChanged += new System.EventHandler(this.comboBox_SelectedIndexChanged);
            // 
            // radioModeLabel
            // 
            this.radioModeLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.radioModeLabel.Location = new System.Drawing.Point(3, 81);
            this.radioModeLabel.Size = new System.Drawing.Size(100, 23);
            this.radioModeLabel.Text = "Radio Mode";
            this.radioModeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // radioModeComboBox
            // 
            this.radioModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.radioModeComboBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.radioModeComboBox.Location = new System.Drawing.Point(106, 81);
            this.radioModeComboBox.Size = new System.Drawing.Size(121, 23);
            this.radioModeComboBox.TabIndex = 3;
            this.radioModeComboBox.SelectedIndexChanged += new System.EventHandler(this.comboBox_SelectedIndexChanged);
            // 
            // authTypeLabel
            // 
            this.authTypeLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.authTypeLabel.Location = new System.Drawing.Point(3, 107);
            this.authTypeLabel.Size = new System.Drawing.Size(100, 23);
            this.authTypeLabel.Text = "802.11 Auth";
            this.authTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // authTypeComboBox
            // 
            this.authTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.authTypeComboBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.authTypeComboBox.Location = new System.Drawing.Point(106, 107);
            this.authTypeComboBox.Size = new System.Drawing.Size(121, 23);
            this.authTypeComboBox.TabIndex = 4;
            this.authTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.comboBox_SelectedIndexChanged);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Silver;
            this.panel1.Controls.Add(this.clientNameLabel);
            this.panel1.Controls.Add(this.clientNameTextBox);
            this.panel1.Controls.Add(this.txPowerLabel);
            this.panel1.Controls.Add(this.txPowerComboBox);
            this.panel1.Controls.Add(this.powerSaveLabel);
            this.panel1.Controls.Add(this.powerSaveComboBox);
            this.panel1.Controls.Add(this.radioModeLabel);
            this.panel1.Controls.Add(this.radioModeComboBox);
            this.panel1.Controls.Add(this.authTypeLabel);
            this.panel1.Controls.Add(this.authTypeComboBox);
            this.panel1.Size = new System.Drawing.Size(230, 133);
            // 
            // ProfileAdvancedControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Silver;
            this.Controls.Add(this.panel1);
            this.Name = "ProfileAdvancedControl";
            this.Size = new System.Drawing.Size(230, 133);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion
    }
}

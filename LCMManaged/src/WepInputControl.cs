/*
 * The control reads and writes the WEP settings through the shared ProfileUIManager instance.
 * PopulateWepControls has the manager fill the index list and the key box, and each user change
 * goes straight back to it: the combo box's zero-based position becomes key index 1-4, and the key
 * text is sent on every edit. The designer layout fixes the four indexes and caps the key at 26
 * characters, the longest allowed form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LCMManaged.Util
{
  /// <summary>
  /// Panel for the static WEP key: the transmit key index (1-4) and the key itself, 5 or 13
  /// characters or 10 or 26 hex digits. A stored key is shown as a mask and never as its text.
  /// </summary>
  public class WepInputControl : UserControl
  {
    #region Variables

    private ProfileUIManager generalManager = ProfileUIManager.Instance;

    #endregion

    #region Initialization
    public WepInputControl()
    {
      InitializeComponent();
      InitializeMUIStrings();
    }

    /// <summary>
    /// Chains to the default constructor first, so wepPanel exists before its colour is set.
    /// </summary>
    public WepInputControl(Color backgroundColor)
      : this()
    {
      this.wepPanel.BackColor = backgroundColor;
    }

    private void InitializeMUIStrings()
    {
      wepKeyLabel.Text = Program.GetString("INFO_WEP_LENGTH_VALUES");
      wepKeyIndexLabel.Text = Program.GetString("KEY_INDEX");
    }

    #endregion

    #region Public Methods

    public void PopulateWepControls()
    {
      generalManager.PopulateWepControl(wepKeyIndexComboBox, wepKeyTextBox);
    }

    #endregion

    #region UI Events

    /// <summary>
    /// SelectedIndex -1, meaning nothing is selected, is skipped; position 0 is sent as index 1.
    /// </summary>
    private void wepKeyIndexComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (wepKeyIndexComboBox.SelectedIndex >= 0)
      {
        generalManager.SetWepKeyIndex(wepKeyIndexComboBox.SelectedIndex + 1);
      }
    }

    /// <summary>
    /// Runs on every keystroke, so the manager also receives partial keys while the user types.
    /// </summary>
    private void wepKeyTextBox_TextChanged(object sender, EventArgs e)
    {
      generalManager.SetWepKey(wepKeyTextBox.Text);
    }

    #endregion

    #region Component Designer generated code
    private System.ComponentModel.IContainer components;
    private Panel wepPanel;
    private Label wepKeyLabel;
    private Label wepKeyIndexLabel;
    private ComboBox wepKeyIndexComboBox;
    private TextBox wepKeyTextBox;

    protected override void Dispose(bool disposing)
    {
      if (disposing) {
        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.wepPanel = new System.Windows.Forms.Panel();
      this.wepKeyLabel = new System.Windows.Forms.Label();
      this.wepKeyIndexLabel = new System.Windows.Forms.Label();
      this.wepKeyIndexComboBox = new System.Windows.Forms.ComboBox();
      this.wepKeyTextBox = new System.Windows.Forms.TextBox();
      this.wepPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // wepPanel
      // 
      this.wepPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
      this.wepPanel.Controls.Add(this.wepKeyLabel);
      this.wepPanel.Controls.Add(this.wepKeyIndexLabel);
      this.wepPanel.Controls.Add(this.wepKeyIndexComboBox);
      this.wepPanel.Controls.Add(this.wepKeyTextBox);
      this.wepPanel.Location = new System.Drawing.Point(0, 0);
      this.wepPanel.Name = "wepPanel";
      this.wepPanel.Size = new System.Drawing.Size(328, 69);
      // 
      // wepKeyLabel
      // 
      this.wepKeyLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
      this.wepKeyLabel.Location = new System.Drawing.Point(3, 7);
      this.wepKeyLabel.Name = "wepKeyLabel";
      this.wepKeyLabel.Size = new System.Drawing.Size(322, 33);
      this.wepKeyLabel.Text = "WEP key: 5 or 13 characters, 10 or 26 hex digits";
      // 
      // wepKeyIndexLabel
      // 
      this.wepKeyIndexLabel.Location = new System.Drawing.Point(3, 43);
      this.wepKeyIndexLabel.Name = "wepKeyIndexLabel";
      this.wepKeyIndexLabel.Size = new System.Drawing.Size(70, 23);
      this.wepKeyIndexLabel.Text = "Key Index";
      // 
      // wepKeyIndexComboBox
      // 
      this.wepKeyIndexComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.wepKeyIndexComboBox.Items.AddRange(new object[] { "1", "2", "3", "4" });
      this.wepKeyIndexComboBox.Location = new System.Drawing.Point(76, 43);
      this.wepKeyIndexComboBox.Name = "wepKeyIndexComboBox";
      this.wepKeyIndexComboBox.Size = new System.Drawing.Size(40, 23);
      this.wepKeyIndexComboBox.TabIndex = 0;
      this.wepKeyIndexComboBox.SelectedIndexChanged += new EventHandler(this.wepKeyIndexComboBox_SelectedIndexChanged);
      // 
      // wepKeyTextBox
      // 
      this.wepKeyTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
      this.wepKeyTextBox.Location = new System.Drawing.Point(122, 43);
      this.wepKeyTextBox.MaxLength = 26;
      this.wepKeyTextBox.Name = "wepKeyTextBox";
      this.wepKeyTextBox.Size = new System.Drawing.Size(203, 23);
      this.wepKeyTextBox.TabIndex = 1;
      this.wepKeyTextBox.TextChanged += new EventHandler(this.wepKeyTextBox_TextChanged);
      // 
      // WepInputControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.wepPanel);
      this.Name = "WepInputControl";
      this.Size = new System.Drawing.Size(328, 69);
      this.wepPanel.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
  }
}

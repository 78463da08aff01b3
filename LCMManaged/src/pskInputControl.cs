/*
 * Edits a pre-shared key. The text box shows a mask string when the shared ProfileUIManager
 * already holds a password, and each edit of 8 to 64 characters is pushed to that manager. SetPSK
 * writes the box's current text into an SDK config, and IsPSKValid applies the same length rule.
 * The color constructor tints only the inner panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using Taldavia;
using Taldavia.WIFI;

namespace LCMManaged
{
  public class pskInputControl : UserControl
  {
    #region Variables

    private ProfileUIManager generalManager = ProfileUIManager.Instance;

    #endregion

    #region Initialization
    /// <summary>
    /// Public Constructor
    /// </summary>
    public pskInputControl()
    {
      InitializeComponent();
      InitializeMUIStrings();
    }

    private void InitializeMUIStrings()
    {
      pskWepLabel.Text = Program.GetString("INFO_PSK_8_AND_64");
    }

    public pskInputControl(Color backgroundColor)
      : this()
    {
      this.pskPanel.BackColor = backgroundColor;
    }

    #endregion

    #region Public Methods

    public void PopulatePSKControls()
    {
      // PSK - 8 to 64 characters (pop bullets into textbox)
      if (generalManager.HasPskPassword())
      {
        // Setting Text raises pskTextBox_TextChanged, which passes the new text to setPSKPassword
        // only when its length is 8 to 64.
        pskTextBox.Text = Program.GetString("PASSPHRASE_MASK");
      }
      else
      {
        pskTextBox.Text = "";
      }
    }

    public bool IsPSKValid()
    {
      // Both bounds are inclusive, so 7 characters fails, 8 and 64 pass, and 65 fails; an empty
      // box fails.
      if (pskTextBox.Text.Length >= 8 && pskTextBox.Text.Length <= 64)
        return true;
      return false;
    }

    public void SetPSK(ref SDK.SDCConfig config)
    {
      // This sends the box's text as it stands, not the copy stored in the manager.
      SDK.SetPSK(ref config, pskTextBox.Text);
    }

    #endregion

    #region UI Events

    private void pskTextBox_TextChanged(object sender, EventArgs e)
    {
      // Shorter or longer text typed along the way is not stored, so the manager keeps its
      // previous value until the length is back in range.
      if(IsPSKValid())
      {
        generalManager.setPSKPassword(pskTextBox.Text);
      }
    }
    
    #endregion

    #region Component Designer generated code
    private System.ComponentModel.IContainer components;
    private Panel pskPanel;
    private Label pskWepLabel;
    private TextBox pskTextBox;

    
    
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose (bool disposing)
    {
      if (disposing) {
        if (components != null) {
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }
    
    #region Windows Form Designer generated code
    /// <summary>
    /// This method is required for Windows Forms designer support.
    /// Do not change the method contents inside the source code editor. The Forms designer might
    /// not be able to load this method if it was changed manually.
    /// </summary>
    private void InitializeComponent()
    {
      this.pskPanel = new System.Windows.Forms.Panel();
      this.pskWepLabel = new System.Windows.Forms.Label();
      this.pskTextBox = new System.Windows.Forms.TextBox();
      this.pskPanel.SuspendLayout();
      this.SuspendLayout();
      // 
      // pskPanel
      // 
      this.pskPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
      this.pskPanel.Controls.Add(this.pskWepLabel);
      this.pskPanel.Controls.Add(this.pskTextBox);
      this.pskPanel.Location = new System.Drawing.Point(0, 0);
      this.pskPanel.Name = "pskPanel";
      this.pskPanel.Size = new System.Drawing.Size(328, 69);
      // 
      // pskWepLabel
      // 
      this.pskWepLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
      this.pskWepLabel.Location = new System.Drawing.Point(3, 7);
      this.pskWepLabel.Name = "pskWepLabel";
      this.pskWepLabel.Size = new System.Drawing.Size(307, 33);
      this.pskWepLabel.Text = "Enter a PSK between 8 and 64 characters";
      // 
      // pskTextBox
      // 
      this.pskTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
      this.pskTextBox.Location = new System.Drawing.Point(3, 43);
      this.pskTextBox.Name = "pskTextBox";
      this.pskTextBox.Size = new System.Drawing.Size(322, 23);
      this.pskTextBox.TabIndex = 0;
      this.pskTextBox.TextChanged += new EventHandler(this.pskTextBox_TextChanged);
      // 
      // pskInputControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add(this.pskPanel);
      this.Name = "pskInputControl";
      this.Size = new System.Drawing.Size(328, 69);
      this.pskPanel.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
    #endregion
  }
}

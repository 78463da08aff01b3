/*
 * Places the user-name, user-cert and CA-cert fields side by side on one 328x69 panel. The two
 * cert boxes are read-only, and each has a "..." button laid over its right end; for example, the
 * box spans 99 to 198 and its button spans 177 to 198.
 */
using System.Drawing;
using System.Windows.Forms;
using Taldavia;

namespace LCMManaged
{
  public class EapUserCertControlLandscape : EapUserCertControlBase
  {
		#region Component Designer generated code
    private System.ComponentModel.IContainer components;

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

		private void InitializeComponent()
    {
      this.panel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // eapUcUserNameTextBox
      // 
      this.eapUcUserNameTextBox.BorderStyle = BorderStyle.FixedSingle;
      this.eapUcUserNameTextBox.Font = new System.Drawing.Font("Tahoma", 10F, FontStyle.Regular);
      this.eapUcUserNameTextBox.Location = new System.Drawing.Point(3, 30);
      this.eapUcUserNameTextBox.Size = new System.Drawing.Size(93, 23);
      this.eapUcUserNameTextBox.TabIndex = 3;
      // 
      // ucUserNameLabel
      // 
      this.ucUserNameLabel.BackColor = System.Drawing.Color.FromArgb(192, 192, 192);
      this.ucUserNameLabel.Font = new System.Drawing.Font("Tahoma", 10F, FontStyle.Regular);
      this.ucUserNameLabel.Location = new System.Drawing.Point(3, 11);
      this.ucUserNameLabel.Size = new System.Drawing.Size(74, 16);
      this.ucUserNameLabel.Text = "User Name";
      // 
      // ucUserCertLabel
      // 
      this.ucUserCertLabel.BackColor = System.Drawing.Color.FromArgb(192, 192, 192);
      this.ucUserCertLabel.Font = new System.Drawing.Font("Tahoma", 10F, FontStyle.Regular);
      this.ucUserCertLabel.Location = new System.Drawing.Point(99, 11);
      this.ucUserCertLabel.Size = new System.Drawing.Size(86, 13);
      this.ucUserCertLabel.Text = "User Cert";
      // 
      // ucCaCertLabel
      // 
      this.ucCaCertLabel.BackColor = System.Drawing.Color.FromArgb(192, 192, 192);
      this.ucCaCertLabel.Font = new System.Drawing.Font("Tahoma", 10F, FontStyle.Regular);
      this.ucCaCertLabel.Location = new System.Drawing.Point(200, 11);
      this.ucCaCertLabel.Size = new System.Drawing.Size(55, 16);
      this.ucCaCertLabel.Text = "CA Cert";
      // 
      // eapUcUserCertTextBox
      // 
      this.eapUcUserCertTextBox.BorderStyle = BorderStyle.FixedSingle;
      this.eapUcUserCertTextBox.Font = new System.Drawing.Font("Tahoma", 10F, FontStyle.Regular);
      this.eapUcUserCertTextBox.Location = new System.Drawing.Point(99, 30);
      this.eapUcUserCertTextBox.ReadOnly = true;
      this.eapUcUserCertTextBox.Size = new System.Drawing.Size(99, 23);
      this.eapUcUserCertTextBox.TabIndex = 4;
      // 
      // eapUcCaCertTextBox
      // 
      this.eapUcCaCertTextBox.BorderStyle = BorderStyle.FixedSingle;
      this.eapUcCaCertTextBox.Font = new System.Drawing.Font("Tahoma", 10F, FontStyle.Regular);
      this.eapUcCaCertTextBox.Location = new System.Drawing.Point(200, 30);
      this.eapUcCaCertTextBox.ReadOnly = true;
      this.eapUcCaCertTextBox.Size = new System.Drawing.Size(109, 23);
      this.eapUcCaCertTextBox.TabIndex = 5;
      // 
      // eapUcCaCertButton
      // 
      this.eapUcCaCertButton.Font = new System.Drawing.Font("Tahoma", 10F, FontStyle.Regular);
      this.eapUcCaCertButton.Location = new System.Drawing.Point(288, 30);
      this.eapUcCaCertButton.Size = new System.Drawing.Size(21, 23);
      this.eapUcCaCertButton.TabIndex = 6;
      this.eapUcCaCertButton.Text = " ...";
      //
      // eapUcUserCertButton
      //
      this.eapUcUserCertButton.Font = new System.Drawing.Font("Tahoma", 10F, FontStyle.Regular);
      this.eapUcUserCertButton.Location = new System.Drawing.Point(177, 30);
      this.eapUcUserCertButton.Size = new System.Drawing.Size(21, 23);
      this.eapUcUserCertButton.TabIndex = 10;
      this.eapUcUserCertButton.Text = " ...";
      //
      // panel1
      //
      this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
      this.panel1.Controls.Add(this.ucUserNameLabel);
      this.panel1.Controls.Add(this.eapUcCaCertButton);
      this.panel1.Controls.Add(this.eapUcUserCertButton);
      this.panel1.Controls.Add(this.ucCaCertLabel);
      this.panel1.Controls.Add(this.eapUcUserNameTextBox);
      this.panel1.Controls.Add(this.ucUserCertLabel);
      this.panel1.Controls.Add(this.eapUcCaCertTextBox);
      this.panel1.Controls.Add(this.eapUcUserCertTextBox);
      this.panel1.Size = new System.Drawing.Size(328, 69);
      // 
      // EapUserCertControlLandscape
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.BackColor = System.Drawing.Color.Silver;
      this.Controls.Add(this.panel1);
      this.Name = "EapUserCertControlLandscape";
      this.Size = new System.Drawing.Size(328, 69);
      this.panel1.ResumeLayout(false);
      this.ResumeLayout(false);
    }

		#endregion

    #region Constructor Code

    public EapUserCertControlLandscape()
    {
      InitializeComponent();
      InitializeMUIStrings();
      SetupInstanceManagers();
      SetupLayoutManager();
    }

    public EapUserCertControlLandscape(Color backgroundColor)
      : this()
    {
      // This runs after the chained constructor has finished, so the color tints only the panel
      // and the control's own Silver background stays.
      this.panel1.BackColor = backgroundColor;
    }
    #endregion
  }
}

/*
 * Gives the EAP user name, password and CA certificate fields a single-row landscape layout. The
 * fields, their labels and panel1 come from EapUserPasswordControlBase, and InitializeComponent
 * only places them side by side in a 328x69 strip. The constructor then runs the base setup steps
 * in order.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace LCMManaged
{
  public class EapUserPasswordControlLandscape : EapUserPasswordControlBase
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose( bool disposing )
    {
      if ( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    private void InitializeComponent()
    {
      this.panel1.SuspendLayout();
      this.SuspendLayout();
            //
            // caCertButton
            //
            this.caCertButton.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.caCertButton.Location = new System.Drawing.Point(288, 30);
            this.caCertButton.Size = new System.Drawing.Size(21, 23);
            this.caCertButton.TabIndex = 6;
            this.caCertButton.Text = " ...";
            //
            // eapPanelCaCertTextBox
            //
            this.eapPanelCaCertTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.eapPanelCaCertTextBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.eapPanelCaCertTextBox.Location = new System.Drawing.Point(200, 30);
            this.eapPanelCaCertTextBox.ReadOnly = true;
            this.eapPanelCaCertTextBox.Size = new System.Drawing.Size(109, 23);
            this.eapPanelCaCertTextBox.TabIndex = 5;
            //
            // eapPanelPasswordTextBox
            //
            this.eapPanelPasswordTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.eapPanelPasswordTextBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.eapPanelPasswordTextBox.Location = new System.Drawing.Point(100, 30);
            this.eapPanelPasswordTextBox.Size = new System.Drawing.Size(99, 23);
            this.eapPanelPasswordTextBox.TabIndex = 4;
            //
            // eapPanelUserNameTextBox
            //
            this.eapPanelUserNameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.eapPanelUserNameTextBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.eapPanelUserNameTextBox.Location = new System.Drawing.Point(3, 30);
            this.eapPanelUserNameTextBox.Size = new System.Drawing.Size(93, 23);
            this.eapPanelUserNameTextBox.TabIndex = 3;
            //
            // eapPanelCaCertLabel
            //
            this.eapPanelCaCertLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.eapPanelCaCertLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.eapPanelCaCertLabel.Location = new System.Drawing.Point(200, 11);
            this.eapPanelCaCertLabel.Size = new System.Drawing.Size(55, 16);
            this.eapPanelCaCertLabel.Text = "CA Cert:";
            //
            // label2
            //
            this.label2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.label2.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(100, 11);
            this.label2.Size = new System.Drawing.Size(86, 13);
            this.label2.Text = "Password:";
            //
            // label1
            //
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.label1.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(3, 11);
            this.label1.Size = new System.Drawing.Size(74, 16);
            this.label1.Text = "User Name:";
            //
            // panel1
            //
            this.panel1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.caCertButton);
            this.panel1.Controls.Add(this.eapPanelUserNameTextBox);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.eapPanelPasswordTextBox);
            this.panel1.Controls.Add(this.eapPanelCaCertLabel);
            this.panel1.Controls.Add(this.eapPanelCaCertTextBox);
            this.panel1.Size = new System.Drawing.Size(328, 69);

      //
      // EapUserPasswordControlLandscape
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF( 96F, 96F );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
      this.Controls.Add( this.panel1 );
      this.Name = "EapUserPasswordControlLandscape";
      this.Size = new System.Drawing.Size( 328, 69 );
      this.panel1.ResumeLayout( false );
      this.ResumeLayout( false );
    }

    public EapUserPasswordControlLandscape()
    {
      InitializeComponent();
      InitializeMUIStrings();
      SetupInstanceManagers();
      SetupLayoutManager();
    }

    public EapUserPasswordControlLandscape( System.Drawing.Color backgroundColor )
      : this()
    {
      // Runs after the parameterless constructor, so the color applies to the panel that has
      // already been laid out.
      this.panel1.BackColor = backgroundColor;
    }
  }
}

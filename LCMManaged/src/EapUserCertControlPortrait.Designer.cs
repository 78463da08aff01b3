namespace LCMManaged
{
    public class EapUserCertControlPortrait : EapUserCertControlBase
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public EapUserCertControlPortrait()
        {
            this.InitializeComponent();
			this.InitializeMUIStrings();
            this.SetupInstanceManagers();
            this.SetupLayoutManager();
        }

        public EapUserCertControlPortrait(System.Drawing.Color backgroundColor)
            : this()
        {
            this.panel1.BackColor = backgroundColor;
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // eapUcUserNameTextBox
            // 
            this.eapUcUserNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.eapUcUserNameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.eapUcUserNameTextBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.eapUcUserNameTextBox.Location = new System.Drawing.Point(111, 6);
            this.eapUcUserNameTextBox.Size = new System.Drawing.Size(118, 23);
            this.eapUcUserNameTextBox.TabIndex = 3;
            // 
            // ucUserNameLabel
            // 
            this.ucUserNameLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.ucUserNameLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.ucUserNameLabel.Location = new System.Drawing.Point(3, 6);
            this.ucUserNameLabel.Size = new System.Drawing.Size(102, 23);
            this.ucUserNameLabel.Text = "User Name";
            this.ucUserNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ucUserCertLabel
            // 
            this.ucUserCertLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.ucUserCertLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.ucUserCertLabel.Location = new System.Drawing.Point(3, 35);
            this.ucUserCertLabel.Size = new System.Drawing.Size(102, 23);
            this.ucUserCertLabel.Text = "User Cert";
            this.ucUserCertLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ucCaCertLabel
            // 
            this.ucCaCertLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.ucCaCertLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.ucCaCertLabel.Location = new System.Drawing.Point(3, 64);
            this.ucCaCertLabel.Size = new System.Drawing.Size(102, 23);
            this.ucCaCertLabel.Text = "CA Cert";
            this.ucCaCertLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // eapUcUserCertTextBox
            // 
            this.eapUcUserCertTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.eapUcUserCertTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.eapUcUserCertTextBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.eapUcUserCertTextBox.Location = new System.Drawing.Point(111, 35);
            this.eapUcUserCertTextBox.ReadOnly = true;
            this.eapUcUserCertTextBox.Size = new System.Drawing.Size(118, 23);
            this.eapUcUserCertTextBox.TabIndex = 4;            
            // 
            // eapUcCaCertTextBox
            // 
            this.eapUcCaCertTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.eapUcCaCertTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.eapUcCaCertTextBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.eapUcCaCertTextBox.Location = new System.Drawing.Point(111, 64);
            this.eapUcCaCertTextBox.ReadOnly = true;
            this.eapUcCaCertTextBox.Size = new System.Drawing.Size(118, 23);
            this.eapUcCaCertTextBox.TabIndex = 5;
            // 
            // eapUcCaCertButton
            // 
            this.eapUcCaCertButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.eapUcCaCertButton.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.eapUcCaCertButton.Location = new System.Drawing.Point(206, 64);
            this.eapUcCaCertButton.Size = new System.Drawing.Size(23, 23);
            this.eapUcCaCertButton.TabIndex = 6;
            this.eapUcCaCertButton.Text = " ...";
            // 
            // eapUcUserCertButton
            // 
            this.eapUcUserCertButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.eapUcUserCertButton.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.eapUcUserCertButton.Location = new System.Drawing.Point(206, 35);
            this.eapUcUserCertButton.Size = new System.Drawing.Size(23, 23);
            this.eapUcUserCertButton.TabIndex = 10;
            this.eapUcUserCertButton.Text = " ...";            
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.eapUcUserNameTextBox);
            this.panel1.Controls.Add(this.eapUcCaCertButton);
            this.panel1.Controls.Add(this.eapUcUserCertButton);
            this.panel1.Controls.Add(this.eapUcCaCertTextBox);            
            this.panel1.Controls.Add(this.eapUcUserCertTextBox);
            this.panel1.Controls.Add(this.ucUserNameLabel);
            this.panel1.Controls.Add(this.ucUserCertLabel);
            this.panel1.Controls.Add(this.ucCaCertLabel);            
            this.panel1.Size = new System.Drawing.Size(232, 100);
            //
            // EapUserCertControlPortrait
            //         
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.Silver;
            this.Controls.Add(this.panel1);            
            this.Name = "EapUserCertControlPortrait";
            this.Size = new System.Drawing.Size(232, 100);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);            
        }

        #endregion
    }
}

namespace LCMManaged
{
    public class EapFastUserControlLandscape : EapFastUserControlBase
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public EapFastUserControlLandscape()
        {
            this.InitializeComponent();
            this.InitializeMUIStrings();
            this.SetupInstanceManagers();
            this.SetupLayoutManager();
        }

        public EapFastUserControlLandscape(System.Drawing.Color backgroundColor)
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
            // eapPacUserNameLabel
            //
            this.eapPacUserNameLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.eapPacUserNameLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.eapPacUserNameLabel.Location = new System.Drawing.Point(3, 3);
            this.eapPacUserNameLabel.Size = new System.Drawing.Size(35, 16);
            this.eapPacUserNameLabel.Text = "User: ";
            this.eapPacUserNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // eapPacUserNameTextBox
            // 
            this.eapPacUserNameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.eapPacUserNameTextBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.eapPacUserNameTextBox.Location = new System.Drawing.Point(38, 3);
            this.eapPacUserNameTextBox.Size = new System.Drawing.Size(87, 23);
            this.eapPacUserNameTextBox.TabIndex = 3;
            //
            // eapPacUserPasswordLabel
            //
            this.eapPacUserPasswordLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.eapPacUserPasswordLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.eapPacUserPasswordLabel.Location = new System.Drawing.Point(134, 27);
            this.eapPacUserPasswordLabel.Size = new System.Drawing.Size(90, 13);
            this.eapPacUserPasswordLabel.Text = "Password: ";
            this.eapPacUserPasswordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // eapPacUserPasswordTextBox
            // 
            this.eapPacUserPasswordTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.eapPacUserPasswordTextBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.eapPacUserPasswordTextBox.Location = new System.Drawing.Point(225, 27);
            this.eapPacUserPasswordTextBox.Size = new System.Drawing.Size(82, 23);
            this.eapPacUserPasswordTextBox.TabIndex = 12;
            //
            // eapPacFileNameLabel
            //
            this.eapPacFileNameLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.eapPacFileNameLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.eapPacFileNameLabel.Location = new System.Drawing.Point(3, 27);
            this.eapPacFileNameLabel.Size = new System.Drawing.Size(35, 16);
            this.eapPacFileNameLabel.Text = "File Name";
            this.eapPacFileNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // eapPacFileNameTextBox
            // 
            this.eapPacFileNameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.eapPacFileNameTextBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.eapPacFileNameTextBox.Location = new System.Drawing.Point(38, 27);
            this.eapPacFileNameTextBox.Size = new System.Drawing.Size(87, 23);
            this.eapPacFileNameTextBox.TabIndex = 5;            
            // 
            // eapPacPacPasswordLabel
            // 
            this.eapPacPacPasswordLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.eapPacPacPasswordLabel.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.eapPacPacPasswordLabel.Location = new System.Drawing.Point(134, 3);
            this.eapPacPacPasswordLabel.Size = new System.Drawing.Size(90, 16);
            this.eapPacPacPasswordLabel.Text = "PAC Password: ";
            this.eapPacPacPasswordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // eapPacPacPasswordTextBox
            // 
            this.eapPacPacPasswordTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.eapPacPacPasswordTextBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.eapPacPacPasswordTextBox.Location = new System.Drawing.Point(225, 3);
            this.eapPacPacPasswordTextBox.Size = new System.Drawing.Size(82, 23);
            this.eapPacPacPasswordTextBox.TabIndex = 4;            
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.eapPacUserNameTextBox);
            this.panel1.Controls.Add(this.eapPacUserNameLabel);
            this.panel1.Controls.Add(this.eapPacUserPasswordLabel);
            this.panel1.Controls.Add(this.eapPacFileNameLabel);
            this.panel1.Controls.Add(this.eapPacPacPasswordLabel);
            this.panel1.Controls.Add(this.eapPacPacPasswordTextBox);
            this.panel1.Controls.Add(this.eapPacUserPasswordTextBox);
            this.panel1.Controls.Add(this.eapPacFileNameTextBox);
            this.panel1.Size = new System.Drawing.Size(328, 69);
            // 
            // EapFastUserControlLandscape
            //            
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;            
            this.Controls.Add(this.panel1);
            this.Name = "EapFastUserControlLandscape";
            this.Size = new System.Drawing.Size(328, 69);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}

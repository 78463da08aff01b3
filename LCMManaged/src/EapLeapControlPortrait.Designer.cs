namespace LCMManaged
{
    partial class EapLeapControlPortrait
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.label1.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(5, 10);
            this.label1.Size = new System.Drawing.Size(81, 23);
            this.label1.Text = "User Name";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.label2.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(5, 39);
            this.label2.Size = new System.Drawing.Size(81, 23);
            this.label2.Text = "Password";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // eapPanelUserNameTextBox
            // 
            this.eapPanelUserNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.eapPanelUserNameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.eapPanelUserNameTextBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.eapPanelUserNameTextBox.Location = new System.Drawing.Point(92, 10);
            this.eapPanelUserNameTextBox.Size = new System.Drawing.Size(136, 23);
            this.eapPanelUserNameTextBox.TabIndex = 4;
            // 
            // eapPanelPasswordTextBox
            //             
            this.eapPanelPasswordTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.eapPanelPasswordTextBox.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Regular);
            this.eapPanelPasswordTextBox.Location = new System.Drawing.Point(92, 39);
            this.eapPanelPasswordTextBox.Size = new System.Drawing.Size(136, 23);
            this.eapPanelPasswordTextBox.TabIndex = 5;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.eapPanelUserNameTextBox);
            this.panel1.Controls.Add(this.eapPanelPasswordTextBox);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Size = new System.Drawing.Size(232, 86);
            // 
            // EapLeapControlPortrait
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panel1);
            this.Name = "EapLeapControlPortrait";
            this.Size = new System.Drawing.Size(232, 86);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}

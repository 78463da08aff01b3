namespace LCMManaged
{
    partial class WifiChannelSetDialog
    {
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.ListView channelListView;
        private System.Windows.Forms.CheckBox selectAllCheckBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;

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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.mainMenu1 = new System.Windows.Forms.MainMenu();

            this.channelListView = new System.Windows.Forms.ListView();
            this.selectAllCheckBox = new System.Windows.Forms.CheckBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // channelListView
            // 
            this.channelListView.CheckBoxes = true;
            this.channelListView.Location = new System.Drawing.Point(0, 30);
            this.channelListView.Name = "channelListView";
            this.channelListView.Size = new System.Drawing.Size(319, 155);
            this.channelListView.TabIndex = 0;
            this.channelListView.View = System.Windows.Forms.View.List;
            this.channelListView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.channelListView_ItemCheck);
            // 
            // selectAllCheckBox
            // 
            this.selectAllCheckBox.Location = new System.Drawing.Point(6, 3);
            this.selectAllCheckBox.Name = "selectAllCheckBox";
            this.selectAllCheckBox.Size = new System.Drawing.Size(164, 18);
            this.selectAllCheckBox.TabIndex = 1;
            this.selectAllCheckBox.Text = "Select All";
            this.selectAllCheckBox.CheckStateChanged += new System.EventHandler(this.selectAllCheckBox_CheckStateChanged);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(244, 191);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(73, 26);
            this.okButton.TabIndex = 2;
            this.okButton.Text = "OK";
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(165, 191);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(73, 26);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // WifiChannelSetDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(320, 220);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.selectAllCheckBox);
            this.Controls.Add(this.channelListView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "WifiChannelSetDialog";
            this.Text = "Wi-Fi Channel Set";
            this.ResumeLayout(false);
        }

        #endregion
    }
}

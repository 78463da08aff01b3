namespace LCMManaged.Bluetooth
{
    partial class BluetoothServiceDiscovery
    {
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Button refreshBtn;
        private System.Windows.Forms.Button connectBtn;
        private System.Windows.Forms.ListView servicesListView;
        private System.Windows.Forms.TextBox infoTextBox;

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
            this.refreshBtn = new System.Windows.Forms.Button();
            this.connectBtn = new System.Windows.Forms.Button();
            this.servicesListView = new System.Windows.Forms.ListView();
            this.infoTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();

            // 
            // refreshBtn
            // 
            this.refreshBtn.Location = new System.Drawing.Point(157, 192);
            this.refreshBtn.Name = "refreshBtn";
            this.refreshBtn.Size = new System.Drawing.Size(77, 25);
            this.refreshBtn.TabIndex = 4;
            this.refreshBtn.Text = "Refresh";
            this.refreshBtn.Click += new System.EventHandler(this.refreshBtn_Click);
            // 
            // connectBtn
            // 
            this.connectBtn.Enabled = false;
            this.connectBtn.Location = new System.Drawing.Point(240, 192);
            this.connectBtn.Name = "connectBtn";
            this.connectBtn.Size = new System.Drawing.Size(77, 25);
            this.connectBtn.TabIndex = 1;
            this.connectBtn.Text = "Connect";
            this.connectBtn.Click += new System.EventHandler(this.connectBtn_Click);
            // 
            // servicesListView
            // 
            this.servicesListView.CheckBoxes = true;
            this.servicesListView.Location = new System.Drawing.Point(3, 32);
            this.servicesListView.Name = "servicesListView";
            this.servicesListView.Size = new System.Drawing.Size(313, 154);
            this.servicesListView.TabIndex = 2;
            this.servicesListView.View = System.Windows.Forms.View.List;
            this.servicesListView.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.servicesListView_ItemCheck);
            // 
            // infoTextBox
            // 
            this.infoTextBox.Location = new System.Drawing.Point(4, 3);
            this.infoTextBox.Name = "infoTextBox";
            this.infoTextBox.ReadOnly = true;
            this.infoTextBox.Size = new System.Drawing.Size(312, 23);
            this.infoTextBox.TabIndex = 3;
            this.infoTextBox.Text = "Choose services and tap Connect";
            this.infoTextBox.WordWrap = false;
            // 
            // BluetoothServiceDiscovery
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Desktop;
            this.ClientSize = new System.Drawing.Size(320, 220);
            this.Controls.Add(this.infoTextBox);
            this.Controls.Add(this.servicesListView);
            this.Controls.Add(this.connectBtn);
            this.Controls.Add(this.refreshBtn);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BluetoothServiceDiscovery";
            this.Text = "Bluetooth Services";
            this.Load += new System.EventHandler(this.BluetoothServiceDiscovery_Load);
            this.ResumeLayout(false);
        }

        #endregion
    }
}

namespace LCMManaged
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Resources;

    partial class WifiGlobalsDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            int globaldialogTabBitmask = 0;
            StateClass.Instance.GetUIBitmask(UIBitmask.GLOBALS_TAB, ref globaldialogTabBitmask);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WifiGlobalsDialog));
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.modifyPanel = new System.Windows.Forms.Panel();
            this.adminLoginPictureBox = new System.Windows.Forms.PictureBox();
            this.saveButton = new System.Windows.Forms.Button();
            this.globalsTabControl = new System.Windows.Forms.TabControl();
            this.roamingTabPage = new System.Windows.Forms.TabPage();
            this.CCXTabPage = new System.Windows.Forms.TabPage();
            this.channelTabPage = new System.Windows.Forms.TabPage();
            this.miscTabPage = new System.Windows.Forms.TabPage();
            this.modifyPanel.SuspendLayout();
            this.globalsTabControl.SuspendLayout();
            this.SuspendLayout();

            // 
            // modifyPanel
            // 
            this.modifyPanel.BackColor = System.Drawing.Color.DodgerBlue;
            this.modifyPanel.Controls.Add(this.adminLoginPictureBox);
            this.modifyPanel.Controls.Add(this.saveButton);
            this.modifyPanel.Location = new System.Drawing.Point(0, 0);
            this.modifyPanel.Name = "modifyPanel";
            this.modifyPanel.Size = new System.Drawing.Size(320, 32);
            // 
            // adminLoginPictureBox
            // 
            this.adminLoginPictureBox.BackColor = System.Drawing.Color.Snow;
            this.adminLoginPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("adminLoginPictureBox.Image")));
            this.adminLoginPictureBox.Location = new System.Drawing.Point(276, 3);
            this.adminLoginPictureBox.Name = "adminLoginPictureBox";
            this.adminLoginPictureBox.Size = new System.Drawing.Size(40, 25);
            this.adminLoginPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.adminLoginPictureBox.Click += new System.EventHandler(this.adminLoginPictureBox_Click);
            // 
            // saveButton
            //
            this.saveButton.Enabled = false;
            this.saveButton.Location = new System.Drawing.Point(205, 2);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new System.Drawing.Size(65, 26);
            this.saveButton.TabIndex = 5;
            this.saveButton.Text = "Save";
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);

            // 
            // globalsTabControl
            // 
            this.globalsTabControl.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right;
            this.globalsTabControl.Controls.Add(this.roamingTabPage);
            this.globalsTabControl.Controls.Add(this.CCXTabPage);
            this.globalsTabControl.Controls.Add(this.channelTabPage);
            this.globalsTabControl.Controls.Add(this.miscTabPage);
            this.globalsTabControl.Location = new System.Drawing.Point(0, 32);
            this.globalsTabControl.Name = "globalsTabControl";
            this.globalsTabControl.SelectedIndex = 0;
            this.globalsTabControl.Size = new System.Drawing.Size(320, 188);
            this.globalsTabControl.TabIndex = 1;
            // 
            // roamingTabPage
            // 
            this.roamingTabPage.Location = new System.Drawing.Point(4, 25);
            this.roamingTabPage.Name = "roamingTabPage";
            this.roamingTabPage.Size = new System.Drawing.Size(312, 159);
            this.roamingTabPage.Text = "Roaming";
            // 
            // CCXTabPage
            // 
            this.CCXTabPage.Location = new System.Drawing.Point(4, 25);
            this.CCXTabPage.Name = "CCXTabPage";
            this.CCXTabPage.Size = new System.Drawing.Size(312, 159);
            this.CCXTabPage.Text = "CCX/Auth";
            // 
            // channelTabPage
            // 
            this.channelTabPage.Location = new System.Drawing.Point(4, 25);
            this.channelTabPage.Name = "channelTabPage";
            this.channelTabPage.Size = new System.Drawing.Size(312, 159);
            this.channelTabPage.Text = "Channel";
            // 
            // miscTabPage
            // 
            this.miscTabPage.Location = new System.Drawing.Point(4, 25);
            this.miscTabPage.Name = "miscTabPage";
            this.miscTabPage.Size = new System.Drawing.Size(312, 159);
            this.miscTabPage.Text = "Misc";
            // 
            // WifiGlobalsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(320, 220);
            this.Controls.Add(this.globalsTabControl);
            this.Controls.Add(this.modifyPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WifiGlobalsDialog";
            this.Text = "Globals";
            this.Closed += new System.EventHandler(this.WifiGlobalsDialog_Closed);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.WifiGlobalsDialog_Closing);
            this.modifyPanel.ResumeLayout(false);
            this.globalsTabControl.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion


        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.Panel modifyPanel;
        private System.Windows.Forms.TabControl globalsTabControl;
        private System.Windows.Forms.TabPage roamingTabPage;
        private System.Windows.Forms.TabPage CCXTabPage;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.TabPage channelTabPage;
        private System.Windows.Forms.TabPage miscTabPage;
        private System.Windows.Forms.PictureBox adminLoginPictureBox;
    }
}

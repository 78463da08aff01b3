namespace LCMManaged
{
    partial class ChannelSelectionForm : System.Windows.Forms.Form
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.channelSelectpanel = new System.Windows.Forms.Panel();
            this.OKbutton = new System.Windows.Forms.Button();
            this.cancelbutton = new System.Windows.Forms.Button();
            this.checkBox14 = new System.Windows.Forms.CheckBox();
            this.checkBox13 = new System.Windows.Forms.CheckBox();
            this.checkBox12 = new System.Windows.Forms.CheckBox();
            this.checkBox11 = new System.Windows.Forms.CheckBox();
            this.checkBox10 = new System.Windows.Forms.CheckBox();
            this.checkBox9 = new System.Windows.Forms.CheckBox();
            this.checkBox8 = new System.Windows.Forms.CheckBox();
            this.checkBox7 = new System.Windows.Forms.CheckBox();
            this.checkBox6 = new System.Windows.Forms.CheckBox();
            this.checkBox5 = new System.Windows.Forms.CheckBox();
            this.checkBox4 = new System.Windows.Forms.CheckBox();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.UnselectAllcheckBox = new System.Windows.Forms.CheckBox();
            this.SelectAllcheckBox = new System.Windows.Forms.CheckBox();
            this.channelSelectpanel.SuspendLayout();
            this.SuspendLayout();
            //
            // channelSelectpanel
            //
            this.channelSelectpanel.Controls.Add(this.OKbutton);
            this.channelSelectpanel.Controls.Add(this.cancelbutton);
            this.channelSelectpanel.Controls.Add(this.checkBox14);
            this.channelSelectpanel.Controls.Add(this.checkBox13);
            this.channelSelectpanel.Controls.Add(this.checkBox12);
            this.channelSelectpanel.Controls.Add(this.checkBox11);
            this.channelSelectpanel.Controls.Add(this.checkBox10);
            this.channelSelectpanel.Controls.Add(this.checkBox9);
            this.channelSelectpanel.Controls.Add(this.checkBox8);
            this.channelSelectpanel.Controls.Add(this.checkBox7);
            this.channelSelectpanel.Controls.Add(this.checkBox6);
            this.channelSelectpanel.Controls.Add(this.checkBox5);
            this.channelSelectpanel.Controls.Add(this.checkBox4);
            this.channelSelectpanel.Controls.Add(this.checkBox3);
            this.channelSelectpanel.Controls.Add(this.checkBox2);
            this.channelSelectpanel.Controls.Add(this.checkBox1);
            this.channelSelectpanel.Controls.Add(this.UnselectAllcheckBox);
            this.channelSelectpanel.Controls.Add(this.SelectAllcheckBox);
            this.channelSelectpanel.Location = new System.Drawing.Point(5, 5);
            this.channelSelectpanel.Name = "channelSelectpanel";
            this.channelSelectpanel.Size = new System.Drawing.Size(335, 247);
            //
            // OKbutton
            //
            this.OKbutton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OKbutton.Location = new System.Drawing.Point(228, 192);
            this.OKbutton.Name = "OKbutton";
            this.OKbutton.Size = new System.Drawing.Size(72, 20);
            this.OKbutton.TabIndex = 17;
            this.OKbutton.Text = "OK";
            //
            // cancelbutton
            //
            this.cancelbutton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelbutton.Location = new System.Drawing.Point(3, 192);
            this.cancelbutton.Name = "cancelbutton";
            this.cancelbutton.Size = new System.Drawing.Size(72, 20);
            this.cancelbutton.TabIndex = 16;
            this.cancelbutton.Text = "Cancel";
            //
            // checkBox14
            //
            this.checkBox14.Location = new System.Drawing.Point(122, 152);
            this.checkBox14.Name = "checkBox14";
            this.checkBox14.Size = new System.Drawing.Size(100, 20);
            this.checkBox14.TabIndex = 15;
            this.checkBox14.Text = "14";
            this.checkBox14.CheckedChanged += new System.EventHandler(this.checkBox14_CheckStateChanged);
            //
            // checkBox13
            //
            this.checkBox13.Location = new System.Drawing.Point(3, 152);
            this.checkBox13.Name = "checkBox13";
            this.checkBox13.Size = new System.Drawing.Size(100, 20);
            this.checkBox13.TabIndex = 14;
            this.checkBox13.Text = "13";
            this.checkBox13.CheckedChanged += new System.EventHandler(this.checkBox13_CheckStateChanged);
            //
            // checkBox12
            //
            this.checkBox12.Location = new System.Drawing.Point(228, 126);
            this.checkBox12.Name = "checkBox12";
            this.checkBox12.Size = new System.Drawing.Size(100, 20);
            this.checkBox12.TabIndex = 13;
            this.checkBox12.Text = "12";
            this.checkBox12.CheckedChanged += new System.EventHandler(this.checkBox12_CheckStateChanged);
            //
            // checkBox11
            //
            this.checkBox11.Location = new System.Drawing.Point(122, 126);
            this.checkBox11.Name = "checkBox11";
            this.checkBox11.Size = new System.Drawing.Size(100, 20);
            this.checkBox11.TabIndex = 12;
            this.checkBox11.Text = "11";
            this.checkBox11.CheckedChanged += new System.EventHandler(this.checkBox11_CheckStateChanged);
            //
            // checkBox10
            //
            this.checkBox10.Location = new System.Drawing.Point(3, 126);
            this.checkBox10.Name = "checkBox10";
            this.checkBox10.Size = new System.Drawing.Size(100, 20);
            this.checkBox10.TabIndex = 11;
            this.checkBox10.Text = "10";
            this.checkBox10.CheckedChanged += new System.EventHandler(this.checkBox10_CheckStateChanged);
            //
            // checkBox9
            //
            this.checkBox9.Location = new System.Drawing.Point(228, 100);
            this.checkBox9.Name = "checkBox9";
            this.checkBox9.Size = new System.Drawing.Size(100, 20);
            this.checkBox9.TabIndex = 10;
            this.checkBox9.Text = "9";
            this.checkBox9.CheckedChanged += new System.EventHandler(this.checkBox9_CheckStateChanged);
            //
            // checkBox8
            //
            this.checkBox8.Location = new System.Drawing.Point(122, 100);
            this.checkBox8.Name = "checkBox8";
            this.checkBox8.Size = new System.Drawing.Size(100, 20);
            this.checkBox8.TabIndex = 9;
            this.checkBox8.Text = "8";
            this.checkBox8.CheckedChanged += new System.EventHandler(this.checkBox8_CheckStateChanged);
            //
            // checkBox7
            //
            this.checkBox7.Location = new System.Drawing.Point(3, 100);
            this.checkBox7.Name = "checkBox7";
            this.checkBox7.Size = new System.Drawing.Size(100, 20);
            this.checkBox7.TabIndex = 8;
            this.checkBox7.Text = "7";
            this.checkBox7.CheckedChanged += new System.EventHandler(this.checkBox7_CheckStateChanged);
            //
            // checkBox6
            //
            this.checkBox6.Location = new System.Drawing.Point(228, 74);
            this.checkBox6.Name = "checkBox6";
            this.checkBox6.Size = new System.Drawing.Size(100, 20);
            this.checkBox6.TabIndex = 7;
            this.checkBox6.Text = "6";
            this.checkBox6.CheckedChanged += new System.EventHandler(this.checkBox6_CheckStateChanged);
            //
            // checkBox5
            //
            this.checkBox5.Location = new System.Drawing.Point(122, 74);
            this.checkBox5.Name = "checkBox5";
            this.checkBox5.Size = new System.Drawing.Size(100, 20);
            this.checkBox5.TabIndex = 6;
            this.checkBox5.Text = "5";
            this.checkBox5.CheckedChanged += new System.EventHandler(this.checkBox5_CheckStateChanged);
            //
            // checkBox4
            //
            this.checkBox4.Location = new System.Drawing.Point(3, 74);
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.Size = new System.Drawing.Size(100, 20);
            this.checkBox4.TabIndex = 5;
            this.checkBox4.Text = "4";
            this.checkBox4.CheckedChanged += new System.EventHandler(this.checkBox4_CheckStateChanged);
            //
            // checkBox3
            //
            this.checkBox3.Location = new System.Drawing.Point(228, 48);
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.Size = new System.Drawing.Size(100, 20);
            this.checkBox3.TabIndex = 4;
            this.checkBox3.Text = "3";
            this.checkBox3.CheckedChanged += new System.EventHandler(this.checkBox3_CheckStateChanged);
            //
            // checkBox2
            //
            this.checkBox2.Location = new System.Drawing.Point(122, 48);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(100, 20);
            this.checkBox2.TabIndex = 3;
            this.checkBox2.Text = "2";
            this.checkBox2.CheckedChanged += new System.EventHandler(this.checkBox2_CheckStateChanged);
            //
            // checkBox1
            //
            this.checkBox1.Location = new System.Drawing.Point(3, 48);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(100, 20);
            this.checkBox1.TabIndex = 2;
            this.checkBox1.Text = "1";
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckStateChanged);
            //
            // UnselectAllcheckBox
            //
            this.UnselectAllcheckBox.Location = new System.Drawing.Point(122, 3);
            this.UnselectAllcheckBox.Name = "UnselectAllcheckBox";
            this.UnselectAllcheckBox.Size = new System.Drawing.Size(108, 39);
            this.UnselectAllcheckBox.TabIndex = 1;
            this.UnselectAllcheckBox.Text = "Unselect All";
            this.UnselectAllcheckBox.Click += new System.EventHandler(this.UnselectAllcheckBox_Click);
            //
            // SelectAllcheckBox
            //
            this.SelectAllcheckBox.Location = new System.Drawing.Point(3, 3);
            this.SelectAllcheckBox.Name = "SelectAllcheckBox";
            this.SelectAllcheckBox.Size = new System.Drawing.Size(95, 39);
            this.SelectAllcheckBox.TabIndex = 0;
            this.SelectAllcheckBox.Text = "Select All";
            this.SelectAllcheckBox.CheckStateChanged += new System.EventHandler(this.checkBox1_CheckStateChanged);
            this.SelectAllcheckBox.Click += new System.EventHandler(this.SelectAllcheckBox_Click);
            //
            // ChannelSelectionForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.ClientSize = new System.Drawing.Size(352, 256);
            this.Controls.Add(this.channelSelectpanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChannelSelectionForm";
            this.Text = "Channel Selection";
            this.channelSelectpanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel channelSelectpanel;
        private System.Windows.Forms.CheckBox SelectAllcheckBox;
        private System.Windows.Forms.CheckBox checkBox14;
        private System.Windows.Forms.CheckBox checkBox13;
        private System.Windows.Forms.CheckBox checkBox12;
        private System.Windows.Forms.CheckBox checkBox11;
        private System.Windows.Forms.CheckBox checkBox10;
        private System.Windows.Forms.CheckBox checkBox9;
        private System.Windows.Forms.CheckBox checkBox8;
        private System.Windows.Forms.CheckBox checkBox7;
        private System.Windows.Forms.CheckBox checkBox6;
        private System.Windows.Forms.CheckBox checkBox5;
        private System.Windows.Forms.CheckBox checkBox4;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.CheckBox UnselectAllcheckBox;
        private System.Windows.Forms.Button OKbutton;
        private System.Windows.Forms.Button cancelbutton;
    }
}

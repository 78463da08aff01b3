/*
 * Stacks BluetoothLocalSPPControl children from top to bottom in alternating dark and light gray,
 * and remembers the one whose radio was checked last. AddControl appends a child, restacks the
 * list and subscribes to the child's check event. The handler unchecks the control it remembered
 * before and then remembers the new event args. RemoveSelectedControl and GetSelectedSPPControl
 * work from those remembered args, and every restack sets the height to the sum of the children's
 * heights.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LCMManaged.Bluetooth
{
    public class UserControlListBox : UserControl
    {
        /// <summary>
        /// Holds the args of the last check event, and its LocalSppControl is the current
        /// selection; null means nothing is selected.
        /// </summary>
        private BluetoothCheckChangedEventArgs checkedChangedEvent = null;

        public UserControlListBox()
        {
            this.InitializeComponent();
            this.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
        }

        public void AddControl(BluetoothLocalSPPControl control)
        {
            this.Controls.Add(control);
            this.RedrawList(-1);
            control.BLS_BluetoothCheckChanged += new BLS_LocalSppCheckChangedDelegate(control_BLS_BluetoothCheckChanged);
        }

        private void control_BLS_BluetoothCheckChanged(BluetoothCheckChangedEventArgs e)
        {
            if (checkedChangedEvent == null)
            {
                checkedChangedEvent = new BluetoothCheckChangedEventArgs();
            }
            else
            {
                // Unchecks the control remembered from the previous event before the new args
                // replace it.
                checkedChangedEvent.LocalSppControl.RadioChecked = false;
            }
            checkedChangedEvent = e;
        }

        public void RemoveSelectedControl()
        {
            if (checkedChangedEvent != null)
            {
                // The index has to be read before Remove, because RedrawList needs the position
                // the removed control had.
                int itemIndex = Controls.IndexOf(checkedChangedEvent.LocalSppControl);
                this.Controls.Remove(checkedChangedEvent.LocalSppControl);
                RedrawList(itemIndex);
                checkedChangedEvent = null;
            }
        }

        public BluetoothLocalSPPControl GetSelectedSPPControl()
        {
            if (checkedChangedEvent == null)
            {
                return null;
            }
            else
            {
                return checkedChangedEvent.LocalSppControl;
            }
        }

        /// <summary>
        /// Places every child at x 0, starting from the first child's current top and alternating
        /// colors from DarkGray. itemIndex matters only when it is 0: then the first child is gone
        /// and the new first one sits one row lower, so the start moves up by its height. For
        /// example, with rows of height 30 at y 0 and 30, removing row 0 leaves the other at 30,
        /// and 30 - 30 gives a start of 0.
        /// </summary>
        private void RedrawList(int itemIndex)
        {
            int height = 0;
            int totalHeight = 0;
            bool color = true;

            if (Controls.Count > 0)
            {
                height = Controls[0].Location.Y;
                if (itemIndex == 0)
                {
                    height = Controls[0].Location.Y - Controls[0].Height;
                }
            }

            foreach (UserControl control in Controls)
            {
                totalHeight += control.Height;
                control.Location = new Point(0, height);
                height += control.Height;
                if (color == true)
                {
                    control.BackColor = Color.DarkGray;
                }
                else
                {
                    control.BackColor = Color.LightGray;
                }
                color = !color;
            }
            this.Height = totalHeight;
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // UserControlListBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "UserControlListBox";
            this.ResumeLayout(false);

        }

        private IContainer components;

        #endregion Windows Form Designer generated code
    }
}

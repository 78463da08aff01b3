/*
 * Splits a LayoutControl's client area into equal strips, one per child control, placed side by
 * side for Horizontal or stacked for Vertical. Each strip spans the whole other dimension. Nothing
 * is arranged until DoLayout is called, and adding or removing a child does no work here.
 */
namespace LayoutManager
{
    using System.Drawing;
    using System.Windows.Forms;

    public class QLayout : ILayoutManager
    {
        private LayoutControl con;
        private Direction dir;

        public QLayout(Direction dir)
        {
            this.Dir = dir;
        }

        /// <summary>
        /// Null and the current host are both ignored, so a host can be replaced but never cleared.
        /// </summary>
        public LayoutControl Control
        {
            get
            {
                return this.con;
            }
            set
            {
                if ((value != null) && (value != this.con))
                {
                    this.con = value;
                }
            }
        }

        public Direction Dir
        {
            get
            {
                return this.dir;
            }
            set
            {
                // Any other byte value, such as (Direction)5, is ignored. If the constructor
                // receives one, the field keeps Horizontal, its zero default.
                if ((value == Direction.Horizontal) || (value == Direction.Vertical))
                {
                    this.dir = value;
                }
            }
        }

        public void ControlAdded(System.Windows.Forms.Control c)
        {
        }

        public void ControlRemoved(System.Windows.Forms.Control c)
        {
        }

        public void DoLayout()
        {
            if ((this.Control != null) && (this.Control.Controls.Count > 0))
            {
                if (this.dir == Direction.Horizontal)
                {
                    // Integer division leaves the remainder unused: 320 px across 3 children gives
                    // 106 px strips at x = 0, 106 and 212.
                    int width = this.Control.ClientSize.Width / this.Control.Controls.Count;
                    for (int i = 0; i < this.Control.Controls.Count; i++)
                    {
                        this.Control.Controls[i].Bounds = new Rectangle(i * width, 0, width, this.Control.ClientSize.Height);
                    }
                }
                else
                {
                    int height = this.Control.ClientSize.Height / this.Control.Controls.Count;
                    for (int i = 0; i < this.Control.Controls.Count; i++)
                    {
                        this.Control.Controls[i].Bounds = new Rectangle(0, i * height, this.Control.ClientSize.Width, height);
                    }
                }
            }
        }

        public enum Direction : byte
        {
            Horizontal = 0,
            Vertical = 1
        }
    }
}

namespace LayoutManager
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Keeps each registered control at the same proportions of the layout control's client area
    /// as when it was registered: a label at x 20 of 240 wide stays at x 40 when the area is 480
    /// wide, and is twice as wide.
    /// </summary>
    public class RubberLayout : ILayoutManager
    {
        private class Entry
        {
            public Control control;
            public Rectangle bounds;
            public Size reference;
        }

        private LayoutControl con;
        private List<Entry> entries = new List<Entry>();

        public LayoutControl Control
        {
            get
            {
                return this.con;
            }
            set
            {
                this.con = value;
                this.entries.Clear();
            }
        }

        public void ControlAdded(Control c)
        {
            this.ControlRemoved(c);
            Entry entry = new Entry();
            entry.control = c;
            entry.bounds = c.Bounds;
            entry.reference = (this.con != null) ? this.con.ClientSize : Size.Empty;
            this.entries.Add(entry);
        }

        public void ControlRemoved(Control c)
        {
            this.entries.RemoveAll(delegate(Entry entry) { return entry.control == c; });
        }

        public void DoLayout()
        {
            if (this.con == null)
            {
                return;
            }
            Size size = this.con.ClientSize;
            // Nothing to scale against until the layout control has an area.
            if ((size.Width == 0) || (size.Height == 0))
            {
                return;
            }
            foreach (Entry entry in this.entries.ToArray())
            {
                // A control registered before the layout control had an area takes the first
                // real area as the one its bounds were given for.
                if (entry.reference.Width == 0)
                {
                    entry.reference.Width = size.Width;
                }
                if (entry.reference.Height == 0)
                {
                    entry.reference.Height = size.Height;
                }
                entry.control.Bounds = new Rectangle(
                    entry.bounds.X * size.Width / entry.reference.Width,
                    entry.bounds.Y * size.Height / entry.reference.Height,
                    entry.bounds.Width * size.Width / entry.reference.Width,
                    entry.bounds.Height * size.Height / entry.reference.Height);
            }
        }
    }
}

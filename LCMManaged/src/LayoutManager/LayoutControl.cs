namespace LayoutManager
{
    using System.Windows.Forms;

    /// <summary>
    /// A container that hands its layout to an ILayoutManager. Controls take part in the layout
    /// once they are registered with ContrAdd (or moved in with AddControlsToLayout /
    /// AddUserControlsToLayout); the manager lays them out whenever this control is resized.
    /// </summary>
    public class LayoutControl : Panel
    {
        private ILayoutManager manager;

        public LayoutControl(ILayoutManager manager)
        {
            this.manager = manager;
            this.manager.Control = this;
        }

        /// <summary>
        /// Registers a control that is already in Controls with the layout manager, at its
        /// current bounds. Registering the same control again replaces its earlier bounds.
        /// </summary>
        public void ContrAdd(Control c)
        {
            this.manager.ControlAdded(c);
        }

        /// <summary>
        /// Moves every child of source, except this control, into this control (keeping location,
        /// size and z-order) and registers each with the layout manager.
        /// </summary>
        public void AddControlsToLayout(Control source)
        {
            foreach (Control c in TakeChildren(source))
            {
                if (c != this)
                {
                    this.Controls.Add(c);
                    this.ContrAdd(c);
                }
            }
        }

        /// <summary>
        /// Like AddControlsToLayout, for the user controls on a page only.
        /// </summary>
        public void AddUserControlsToLayout(Control page)
        {
            foreach (Control c in TakeChildren(page))
            {
                if (c is UserControl)
                {
                    this.Controls.Add(c);
                    this.ContrAdd(c);
                }
            }
        }

        /// <summary>
        /// A copy of the children, since moving a child changes the source's collection.
        /// </summary>
        private static Control[] TakeChildren(Control source)
        {
            Control[] children = new Control[source.Controls.Count];
            source.Controls.CopyTo(children, 0);
            return children;
        }

        /// <summary>
        /// The manager lays the controls out when this control's size changes; bounds and docking
        /// set between registrations are kept until then.
        /// </summary>
        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            this.manager.DoLayout();
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            this.manager.ControlRemoved(e.Control);
        }
    }
}

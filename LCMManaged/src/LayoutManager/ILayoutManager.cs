using System.Windows.Forms;

namespace LayoutManager
{
	/// <summary>
	/// A common datatype for LayoutManagers that assists in
	/// - determining available area for layout
	/// - sizing and laying out controls
	/// - identifying controls on the form and their sizes
	/// </summary>
	public interface ILayoutManager
	{
		void DoLayout();
		LayoutControl Control { set; get; }

		/// <summary>
		/// These take each control as it is added to or removed from the managed set.
		/// </summary>
		void ControlAdded(Control c);
		void ControlRemoved(Control c);
	}
}

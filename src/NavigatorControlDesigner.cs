/*
 * Tells the Windows Forms designer how a NavigatorControl may be handled on the design surface: it
 * can always be moved, but it can only be stretched along its orientation axis.
 */
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Vector.BufferNavigator
{
	class NavigatorControlDesigner : ControlDesigner
	{
		#region CONSTRUCTOR
		NavigatorControlDesigner()
			: base()
		{
			this.AutoResizeHandles = true;
		}
		#endregion


		public override SelectionRules SelectionRules
		{
			get
			{
				NavigatorControl navigator = this.Control as NavigatorControl;
				// Horizontal gives left and right handles; any other orientation gives top and
				// bottom handles.
				if (navigator.Orientation == Orientation.Horizontal)
				{
					return (SelectionRules.Moveable | SelectionRules.LeftSizeable | SelectionRules.RightSizeable);
				}
				else
				{
					return (SelectionRules.Moveable | SelectionRules.TopSizeable | SelectionRules.BottomSizeable);
				}
			}
		}
	}
}

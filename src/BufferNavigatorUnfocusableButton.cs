/*
 * A button that can't take focus on click and shows an empty context menu instead.
 */
using System.Windows.Forms;

namespace Vector.BufferNavigator
{
  /// <summary>
  /// Unfocusable button
  /// </summary>
  internal class BufferNavigatorUnfocusableButton : Button
  {
    public BufferNavigatorUnfocusableButton()
    {
      SetStyle(ControlStyles.Selectable, false);
      this.ContextMenu = new ContextMenu();
    }
  }
}

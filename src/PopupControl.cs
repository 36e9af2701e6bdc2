using System;
using System.Drawing;
using System.Windows.Forms;

namespace Vector.BufferNavigator
{
  /// <summary>
  /// Drop-down that hosts one content control (the direct navigation popup). It closes on Close()
  /// or on a click outside, and then raises Closed.
  /// </summary>
  internal class PopupControl : ToolStripDropDown, IMessageFilter
  {
    private const int WM_KEYUP = 0x0101;

    private ToolStripControlHost mHost;

    /// <summary>
    /// The attached content; its Parent is this popup.
    /// </summary>
    internal Control Content
    {
      get { return mHost == null ? null : mHost.Control; }
    }

    /// <summary>
    /// Replaces (and disposes) the previous content with the given control.
    /// </summary>
    internal void AttachContent(Control content)
    {
      if(mHost != null)
      {
        Items.Remove(mHost);
        mHost.Control.Dispose();
        mHost.Dispose();
      }
      mHost = new ToolStripControlHost(content);
      mHost.AutoSize = false;
      mHost.Margin = Padding.Empty;
      mHost.Padding = Padding.Empty;
      Items.Add(mHost);
    }

    /// <summary>
    /// Opens the popup at the given screen location. The content scales to its font when it is
    /// first shown, so the host takes the content's size afterwards.
    /// </summary>
    internal new void Show(Control control, Point screenLocation)
    {
      base.Show(control, control.PointToClient(screenLocation));
      mHost.Size = Content.Size;
    }

    protected override void OnOpened(EventArgs e)
    {
      Application.AddMessageFilter(this);
      base.OnOpened(e);
    }

    protected override void OnClosed(ToolStripDropDownClosedEventArgs e)
    {
      Application.RemoveMessageFilter(this);
      base.OnClosed(e);
    }

    /// <summary>
    /// Under Mono the open drop-down gets every key first and would move Tab to its items, so Tab and
    /// Shift+Tab go on to the content's next (or previous) tab stop instead.
    /// </summary>
    protected override bool ProcessDialogKey(Keys keyData)
    {
      ContainerControl content = Content as ContainerControl;
      if(content == null || (keyData != Keys.Tab && keyData != (Keys.Tab | Keys.Shift)))
        return base.ProcessDialogKey(keyData);
      content.SelectNextControl(content.ActiveControl, keyData == Keys.Tab, true, true, true);
      return true;
    }

    /// <summary>
    /// Under Mono the open drop-down takes the keyboard and drops key-up messages, so those meant
    /// for the content are handed to their control here; its KeyUp handlers confirm with Enter.
    /// </summary>
    public bool PreFilterMessage(ref Message m)
    {
      Control target = Control.FromChildHandle(m.HWnd);
      if(m.Msg != WM_KEYUP || target == null || !Contains(target))
        return false;
      target.WindowTarget.OnMessage(ref m);
      return true;
    }
  }
}

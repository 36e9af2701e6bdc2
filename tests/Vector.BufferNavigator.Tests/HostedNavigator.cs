using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Vector.BufferNavigator.Tests
{
  /// <summary>
  /// A NavigatorControl docked in a shown Form as the example hosts it: main buffer 0-60 s, view
  /// 10-20 s. Mouse positions are given along the control and across it.
  /// </summary>
  internal class HostedNavigator : NavigatorControl
  {
    internal const long Second = 1000000000;
    internal readonly List<NavigationResultArgs> Results = new List<NavigationResultArgs>();
    internal readonly Form Form = new Form();

    internal HostedNavigator(NavigatorStyle style, Orientation orientation)
    {
      AllowNavigation = true;
      NavigatorStyle = style;
      Orientation = orientation;
      Dock = orientation == Orientation.Vertical ? DockStyle.Left : DockStyle.Bottom;
      NavigationStopped += (sender, e) => Results.Add(e);
      Form.ClientSize = new Size(300, 300);
      Form.Controls.Add(this);
      Form.Show();
      SetMainBufferTimeRangeNS(0, 60 * Second);
      SetViewBufferTimeRangeNS(10 * Second, 20 * Second);
      Application.DoEvents();
    }

    internal int Length
    {
      get { return Orientation == Orientation.Vertical ? ClientSize.Height : ClientSize.Width; }
    }

    /// <summary>
    /// The position of a time over the whole length, where Plain draws the thumb's start.
    /// </summary>
    internal int PositionOf(long timeNS)
    {
      return (int)(Length * ((double)timeNS / (60 * Second)));
    }

    internal int ThumbLength
    {
      get { return Orientation == Orientation.Vertical ? SystemInformation.VerticalScrollBarThumbHeight : SystemInformation.HorizontalScrollBarThumbWidth; }
    }

    /// <summary>
    /// Where Gradient draws its fixed-size thumb: the newest view time, 20 s, over the track.
    /// </summary>
    internal int GradientThumbStart
    {
      get { return (Length - ThumbLength) / 3; }
    }

    internal NavigationResultArgs Last
    {
      get { return Results[Results.Count - 1]; }
    }

    internal PopupControl Popup
    {
      get { return (PopupControl)Ui.Field(this, typeof(NavigatorControl), "mDirectNavigatorPopup"); }
    }

    internal void Down(MouseButtons button, int along, int across = 5)
    {
      OnMouseDown(Args(button, along, across));
    }

    internal void MoveTo(int along, int across = 5)
    {
      OnMouseMove(Args(MouseButtons.None, along, across));
    }

    internal void Up(MouseButtons button, int along, int across = 5)
    {
      OnMouseUp(Args(button, along, across));
    }

    internal void Drag(int from, int to, int across = 5)
    {
      Down(MouseButtons.Left, from);
      MoveTo(to, across);
      Up(MouseButtons.Left, to, across);
    }

    private MouseEventArgs Args(MouseButtons button, int along, int across)
    {
      return Orientation == Orientation.Vertical ? new MouseEventArgs(button, 1, across, along, 0) : new MouseEventArgs(button, 1, along, across, 0);
    }
  }

  internal static class Ui
  {
    /// <summary>
    /// Runs the body on its own STA thread, as every WinForms object needs, and rethrows its failure.
    /// </summary>
    internal static void Run(Action body)
    {
      Exception failure = null;
      Thread thread = new Thread(() =>
      {
        try { body(); }
        catch (Exception e) { failure = e; }
      });
      thread.IsBackground = true;
      thread.SetApartmentState(ApartmentState.STA);
      thread.Start();
      Assert.True(thread.Join(TimeSpan.FromSeconds(60)), "the UI thread hangs");
      if (failure != null)
        ExceptionDispatchInfo.Capture(failure).Throw();
    }

    internal static void With(NavigatorStyle style, Action<HostedNavigator> body, Orientation orientation = Orientation.Vertical)
    {
      Run(() =>
      {
        HostedNavigator navigator = new HostedNavigator(style, orientation);
        try { body(navigator); }
        finally { navigator.Form.Dispose(); }
      });
    }

    internal static void Pump(int milliseconds)
    {
      DateTime end = DateTime.Now.AddMilliseconds(milliseconds);
      while (DateTime.Now < end)
      {
        Application.DoEvents();
        Thread.Sleep(10);
      }
    }

    internal static object Field(object target, Type type, string name)
    {
      return type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);
    }

    /// <summary>
    /// Calls a non-public instance method, such as a control's OnClick.
    /// </summary>
    internal static object Call(object target, Type type, string name, params object[] args)
    {
      return type.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
    }

    internal static T Find<T>(Control parent, string name) where T : Control
    {
      return (T)parent.Controls.Find(name, true)[0];
    }
  }
}

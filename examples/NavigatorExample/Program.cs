/*
 * Shows one NavigatorControl in a form, styled and oriented by the optional command-line
 * arguments, and writes each finished navigation and each stop-button click to the console. A move
 * to a timestamp is applied back to the control by shifting the view to the target while keeping
 * its length.
 */
using System;
using System.Windows.Forms;
using Vector.BufferNavigator;

namespace NavigatorExample
{
  /// <summary>
  /// Hosts one NavigatorControl over a 0-60 s buffer with a 10-20 s view and prints every result.
  /// Arguments (optional): NavigatorStyle, then Orientation, e.g. "Gradient Horizontal".
  /// </summary>
  static class Program
  {
    [STAThread]
    static void Main(string[] args)
    {
      NavigatorControl navigator = new NavigatorControl();
      navigator.AllowNavigation = true;
      navigator.StopButtonVisible = true;
      if(args.Length > 0)
        navigator.NavigatorStyle = (NavigatorStyle)Enum.Parse(typeof(NavigatorStyle), args[0], true);
      if(args.Length > 1)
        navigator.Orientation = (Orientation)Enum.Parse(typeof(Orientation), args[1], true);
      navigator.Dock = navigator.Orientation == Orientation.Vertical ? DockStyle.Left : DockStyle.Bottom;

      navigator.NavigationStopped += (sender, e) =>
      {
        Console.WriteLine("NavigationStopped {0} {1} {2}", e.Option, e.TargetTimeNS, e.TimeRangeNS);
        if(e.Option == NavigationOption.MoveToTimestamp)
        {
          // The view keeps its length. With the 10-20 s view and a target of 35 s, Gradient gets
          // 25-35 s, with the target as the newest time, and the other styles get 35-45 s.
          long length = navigator.ViewBufferNewestTimeStampNS - navigator.ViewBufferOldestTimeStampNS;
          if(navigator.NavigatorStyle == NavigatorStyle.Gradient)
            navigator.SetViewBufferTimeRangeNS(e.TargetTimeNS - length, e.TargetTimeNS);
          else
            navigator.SetViewBufferTimeRangeNS(e.TargetTimeNS, e.TargetTimeNS + length);
        }
      };
      navigator.StopButtonClicked += (sender, e) => Console.WriteLine("StopButtonClicked");

      Form form = new Form();
      form.Text = "NavigatorControl example";
      form.Controls.Add(navigator);
      form.Shown += (sender, e) =>
      {
        // Ranges are in nanoseconds: 60000000000 ns is 60 s. They are set once the form is shown,
        // and Invalidate repaints with them.
        navigator.SetMainBufferTimeRangeNS(0, 60000000000);
        navigator.SetViewBufferTimeRangeNS(10000000000, 20000000000);
        navigator.Invalidate();
      };
      Application.Run(form);
    }
  }
}

/*
 * Drives a hosted NavigatorControl through what a user can do with it: drawing, dragging the
 * thumb, track clicks, middle-button accelerated navigation, the direct navigation popup, the view
 * tooltip, vetoes, the stop button and designer sizing. Each test runs on its own STA thread
 * through Ui.With or Ui.Run, starting from a 0-60 s main buffer with a 10-20 s view. Mouse input
 * goes straight into the protected mouse handlers, and each test checks the NavigationResultArgs
 * collected from NavigationStopped. Private fields and handlers are reached by reflection under
 * their names, so those names are part of what these tests rely on.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Xunit;

namespace Vector.BufferNavigator.Tests
{
  /// <summary>
  /// One test a job of ../shared/JOBS.md, through NavigatorControl as a host uses it.
  /// </summary>
  public class NavigatorJobTests
  {
    private const long Second = HostedNavigator.Second;

    /// <summary>
    /// DrawToBitmap paints the control off screen, so images can be compared pixel by pixel without
    /// capturing the display.
    /// </summary>
    private static Bitmap Render(Control control)
    {
      Bitmap bitmap = new Bitmap(control.Width, control.Height);
      control.DrawToBitmap(bitmap, new Rectangle(Point.Empty, control.Size));
      return bitmap;
    }

    /// <summary>
    /// Walks a's size only, so both bitmaps must come from a control of the same size. It returns
    /// false at the first differing pixel.
    /// </summary>
    private static bool SameImage(Bitmap a, Bitmap b)
    {
      for (int x = 0; x < a.Width; x++)
        for (int y = 0; y < a.Height; y++)
          if (a.GetPixel(x, y) != b.GetPixel(x, y))
            return false;
      return true;
    }

    [Theory]
    [InlineData(NavigatorStyle.Plain, Orientation.Vertical)]
    [InlineData(NavigatorStyle.Plain, Orientation.Horizontal)]
    [InlineData(NavigatorStyle.Gradient, Orientation.Vertical)]
    [InlineData(NavigatorStyle.Gradient, Orientation.Horizontal)]
    [InlineData(NavigatorStyle.PlainThumbNavigation, Orientation.Vertical)]
    [InlineData(NavigatorStyle.PlainThumbNavigation, Orientation.Horizontal)]
    public void Job1_ShowsBothBuffersAtScrollbarThickness(NavigatorStyle style, Orientation orientation)
    {
      Ui.With(style, nav =>
      {
        // Docked left or bottom, the control must be exactly one system scrollbar thick and span
        // the form's whole client length.
        if (orientation == Orientation.Vertical)
          Assert.Equal(new Size(SystemInformation.VerticalScrollBarWidth, nav.Form.ClientSize.Height), nav.Size);
        else
          Assert.Equal(new Size(nav.Form.ClientSize.Width, SystemInformation.HorizontalScrollBarHeight), nav.Size);

        // With the oldest-timestamp label off, a pixel in the thumb must differ from one in the
        // track at 50 s, which lies outside the 10-20 s view.
        nav.DisplayMainBufferOldestTimestamp = false;
        Bitmap plain = Render(nav);
        // Plain styles draw the thumb from 10 s to 20 s, so 15 s is inside it; at 300 px that is
        // 300 * 15/60 = 75 px. Gradient's thumb has a fixed size, so its middle is its start plus
        // half its length.
        int thumb = style == NavigatorStyle.Gradient ? nav.GradientThumbStart + nav.ThumbLength / 2 : nav.PositionOf(15 * Second);
        int track = nav.PositionOf(50 * Second);
        int across = (orientation == Orientation.Vertical ? nav.Width : nav.Height) / 2;
        Func<int, Color> pixel = along => orientation == Orientation.Vertical ? plain.GetPixel(across, along) : plain.GetPixel(along, across);
        Assert.NotEqual(pixel(track), pixel(thumb));

        // Turning the label on, and then setting BufferInfoText, must each change the image; only
        // the difference is checked, not where it is drawn.
        nav.DisplayMainBufferOldestTimestamp = true;
        Bitmap oldest = Render(nav);
        Assert.False(SameImage(plain, oldest));
        nav.BufferInfoText = "Info";
        Assert.False(SameImage(oldest, Render(nav)));
      }, orientation);
    }

    [Fact]
    public void Job2_ThumbDragReportsTheTargetAndSnapsBackOffTheSide()
    {
      Ui.With(NavigatorStyle.Plain, nav =>
      {
        // The drag starts in the middle of the thumb and ends 20 px before the end. The target is
        // that end point scaled over 60 s: at 300 px, 280/300 * 60 s = 56 s.
        int start = nav.PositionOf(15 * Second);
        int end = nav.Length - 20;
        nav.Drag(start, end);
        Assert.Equal(NavigationOption.MoveToTimestamp, nav.Last.Option);
        Assert.Equal((long)((double)end / nav.Length * 60 * Second), nav.Last.TargetTimeNS);

        // The same drag released 2000 px to the side reports Cancel with a target of 0.
        nav.Drag(start, end, 2000);
        Assert.Equal(NavigationOption.Cancel, nav.Last.Option);
        Assert.Equal(0, nav.Last.TargetTimeNS);
      });
    }

    [Fact]
    public void Job3_TrackClicksMoveByHalfExceptInGradient()
    {
      Ui.With(NavigatorStyle.Plain, nav =>
      {
        // A click 2 px from the start lies in the track before the thumb and moves back by half;
        // one 2 px before the end moves forward by half.
        nav.Down(MouseButtons.Left, 2);
        nav.Up(MouseButtons.Left, 2);
        Assert.Equal(NavigationOption.MoveBack50, nav.Last.Option);
        nav.Down(MouseButtons.Left, nav.Length - 2);
        nav.Up(MouseButtons.Left, nav.Length - 2);
        Assert.Equal(NavigationOption.MoveForward50, nav.Last.Option);
      });
      // Gradient reports nothing for a track click.
      Ui.With(NavigatorStyle.Gradient, nav =>
      {
        nav.Down(MouseButtons.Left, nav.Length - 2);
        nav.Up(MouseButtons.Left, nav.Length - 2);
        Assert.Empty(nav.Results);
      });
    }

    [Fact]
    public void Job4_AcceleratedNavigationMovesTheTargetEachTick()
    {
      Ui.With(NavigatorStyle.Plain, nav =>
      {
        int start = nav.PositionOf(15 * Second);
        nav.Down(MouseButtons.Middle, start);
        nav.MoveTo(start + 130);
        // Pumping keeps the message loop running so that the timer fires. 700 ms allows at least
        // one tick, which gives the lower bound 15 s + 6 s = 21 s.
        Ui.Pump(700);
        nav.Up(MouseButtons.Middle, start + 130);
        Assert.Equal(NavigationOption.MoveToTimestamp, nav.Last.Option);
        // Fastest forward: a tenth of the 60 s buffer per 200 ms tick, from the thumb's middle.
        Assert.InRange(nav.Last.TargetTimeNS, 21 * Second, 60 * Second);
      });
      // In PlainThumbNavigation a middle click starts nothing and reports nothing.
      Ui.With(NavigatorStyle.PlainThumbNavigation, nav =>
      {
        nav.Down(MouseButtons.Middle, 100);
        nav.Up(MouseButtons.Middle, 100);
        Assert.Empty(nav.Results);
      });
    }

    [Theory]
    [InlineData(NavigatorStyle.Plain, "mPanelNavigateTo mPanelShiftRange mPanelReload")]
    [InlineData(NavigatorStyle.Gradient, "mPanelNavigateTo")]
    [InlineData(NavigatorStyle.PlainThumbNavigation, "mPanelNavigateTo mPanelShiftRange mPanelTimeRange")]
    public void Job5_PopupOpensWithTheStylesPanelsAndClosingReportsCancel(NavigatorStyle style, string panels)
    {
      Ui.With(style, nav =>
      {
        // The cursor is placed over the release point first, because the popup must open exactly
        // at the cursor's screen position.
        Cursor.Position = nav.PointToScreen(new Point(5, 100));
        nav.Up(MouseButtons.Right, 100);
        Assert.True(nav.Popup.Visible);
        Assert.Equal(Cursor.Position, nav.Popup.Location);
        Control content = nav.Popup.Content;
        Assert.Same(nav.Popup, content.Parent);
        Assert.True(nav.Popup.Width >= content.Width && nav.Popup.Height >= content.Height);
        // Panels are listed from top to bottom, so the expected string fixes both which panels a
        // style shows and their order.
        Assert.Equal(panels, string.Join(" ", content.Controls.Cast<Control>().OrderBy(c => c.Top).Select(c => c.Name)));

        // Closing without making a choice reports Cancel.
        nav.Popup.Close();
        Assert.Equal(NavigationOption.Cancel, nav.Last.Option);
      });
    }

    [Fact]
    public void Job5_PopupLinksReportTheirOption()
    {
      Ui.With(NavigatorStyle.Plain, nav =>
      {
        foreach (var link in new[] {
          Tuple.Create("mLLNavigateToOldest", NavigationOption.MoveToOldest),
          Tuple.Create("mLLNavigateToNewest", NavigationOption.MoveToNewest),
          Tuple.Create("mLLNavigateUp", NavigationOption.MoveBack50),
          Tuple.Create("mLLNavigateDown", NavigationOption.MoveForward50),
          Tuple.Create("mLLReloadBufferContent", NavigationOption.Reload) })
        {
          // A link click closes the popup, so each pass opens it again. OnLinkClicked is invoked
          // by reflection, as a click on the label's first link would do.
          nav.Up(MouseButtons.Right, 100);
          LinkLabel label = Ui.Find<LinkLabel>(nav.Popup.Content, link.Item1);
          Ui.Call(label, typeof(LinkLabel), "OnLinkClicked", new LinkLabelLinkClickedEventArgs(label.Links[0]));
          Assert.False(nav.Popup.Visible);
          Assert.Equal(link.Item2, nav.Last.Option);
        }
      });
    }

    /// <summary>
    /// Types into the popup with xdotool while the application's own message loop runs, so the keys
    /// take the way of typed ones. Each entry opens the popup (the seconds box has the focus), runs
    /// its xdotool commands and presses Return.
    /// </summary>
    private static void TypeInPopup(HostedNavigator nav, params string[][] entries)
    {
      // The driver thread only sends input. The test thread runs Application.Run on the form, so
      // the keys pass through the real message loop.
      Thread driver = new Thread(() =>
      {
        try
        {
          foreach (string[] entry in entries)
          {
            // Opening the popup must happen on the UI thread; Invoke marshals it there and waits
            // until it has run before any keys are sent.
            nav.Invoke(new Action(() => nav.Up(MouseButtons.Right, 100)));
            foreach (string command in entry.Concat(new[] { "key Return" }))
              Process.Start(new ProcessStartInfo("xdotool", command) { UseShellExecute = false }).WaitForExit();
            // The pause gives the UI thread time to handle the keys before the next entry opens
            // the popup.
            Thread.Sleep(300);
          }
        }
        finally
        {
          // Closing the form in finally ends Application.Run even when a command throws, so the
          // test does not hang. BeginInvoke does not wait on the UI thread.
          nav.BeginInvoke(new Action(nav.Form.Close));
        }
      });
      driver.IsBackground = true;
      driver.Start();
      Application.Run(nav.Form);
    }

    [Fact]
    public void Job5_TypedTimesAndRangesReportOnEnter()
    {
      Ui.With(NavigatorStyle.PlainThumbNavigation, nav =>
      {
        // First the seconds box gets -12.5. Then Tab moves to the split box, which gets
        // 0:00:01:05.250. Finally three Shift+Tabs reach the range box, two characters are deleted
        // from its end, and 2.5 is typed.
        TypeInPopup(nav,
          new[] { "type -- -12.5" },
          new[] { "key Tab", "type 0:00:01:05.250" },
          new[] { "key shift+Tab shift+Tab shift+Tab", "key End BackSpace BackSpace", "type 2.5" });
        // The seconds box refuses the minus key here, so the first target is +12.5 s.
        // 0:00:01:05.250 is 60 + 5.25 = 65.25 s.
        Assert.Equal(3, nav.Results.Count);
        Assert.Equal(NavigationOption.MoveToTimestamp, nav.Results[0].Option);
        Assert.Equal(125 * Second / 10, nav.Results[0].TargetTimeNS);
        Assert.Equal(NavigationOption.MoveToTimestamp, nav.Results[1].Option);
        Assert.Equal(6525 * Second / 100, nav.Results[1].TargetTimeNS);
        Assert.Equal(NavigationOption.AdjustRange, nav.Results[2].Option);
        Assert.Equal(25 * Second / 10, nav.Results[2].TimeRangeNS);
      });
    }

    [Fact]
    public void Job6_ViewTooltipShowsTheViewTimesOnlyOverTheThumb()
    {
      Ui.With(NavigatorStyle.Plain, nav =>
      {
        // Sets the cursor over a position and calls the tooltip's query handler by reflection, so
        // no tooltip has to appear. The handler gets only the arguments, so the position comes
        // from the cursor.
        Func<int, ViewBufferToolTipEventArgs> query = along =>
        {
          Cursor.Position = nav.PointToScreen(new Point(5, along));
          ViewBufferToolTipEventArgs e = new ViewBufferToolTipEventArgs();
          Ui.Call(nav, typeof(NavigatorControl), "mViewBufferTooltip_QueryToolTipValues", null, e);
          return e;
        };
        int thumb = nav.PositionOf(15 * Second);
        // Over the thumb the tooltip shows the view's 10 s and 20 s without milliseconds; near the
        // end of the track it is cancelled.
        ViewBufferToolTipEventArgs onThumb = query(thumb);
        Assert.False(onThumb.Cancel);
        Assert.Equal("0:00:00:10", onThumb.OldestValue);
        Assert.Equal("0:00:00:20", onThumb.NewestValue);
        Assert.True(query(nav.Length - 2).Cancel);

        // Gradient shows only the newest time and leaves the oldest empty.
        nav.NavigatorStyle = NavigatorStyle.Gradient;
        ViewBufferToolTipEventArgs gradient = query(nav.GradientThumbStart + 2);
        Assert.Equal("", gradient.OldestValue);
        Assert.Equal("0:00:00:20", gradient.NewestValue);

        // With navigation off, the tooltip is cancelled even over the thumb.
        nav.AllowNavigation = false;
        Assert.True(query(thumb).Cancel);
      });
    }

    [Fact]
    public void Job7_VetoesStopEveryNavigationBeforeItStarts()
    {
      Ui.With(NavigatorStyle.Plain, nav =>
      {
        // A track click, a thumb drag, a middle click and a right click are tried in turn; none
        // may open the popup or report a result.
        Action tryAll = () =>
        {
          nav.Down(MouseButtons.Left, 2);
          nav.Up(MouseButtons.Left, 2);
          nav.Drag(nav.PositionOf(15 * Second), 200);
          nav.Down(MouseButtons.Middle, 100);
          nav.Up(MouseButtons.Middle, 100);
          nav.Up(MouseButtons.Right, 100);
          Assert.False(nav.Popup.Visible);
          Assert.Empty(nav.Results);
        };
        // Both vetoes are checked: first AllowNavigation off, then a NavigationStarting handler
        // that cancels every start.
        nav.AllowNavigation = false;
        tryAll();
        nav.AllowNavigation = true;
        nav.NavigationStarting += (sender, e) => e.Cancel = true;
        tryAll();
      });
    }

    [Fact]
    public void Job8_StopButtonRaisesStopButtonClicked()
    {
      Ui.With(NavigatorStyle.Plain, nav =>
      {
        int clicks = 0;
        nav.StopButtonClicked += (sender, e) => clicks++;
        // The stop button is the control's only Button child. It is hidden until StopButtonVisible
        // is set, and OnClick is called by reflection to raise a click.
        Button stop = nav.Controls.OfType<Button>().Single();
        Assert.False(stop.Visible);
        nav.StopButtonVisible = true;
        Assert.True(stop.Visible);
        Ui.Call(stop, typeof(Control), "OnClick", EventArgs.Empty);
        Assert.Equal(1, clicks);
      });
    }

    [Fact]
    public void Job9_DesignerSizesOnlyTheLongAxis()
    {
      Ui.Run(() =>
      {
        // The designer type as a designer host finds it; Mono's ControlDesigner constructor can't
        // run, so it is made without it and given the control.
        DesignerAttribute attribute = TypeDescriptor.GetAttributes(typeof(NavigatorControl)).OfType<DesignerAttribute>().Single(a => a.DesignerBaseTypeName.StartsWith(typeof(System.ComponentModel.Design.IDesigner).FullName));
        // GetUninitializedObject builds the designer without running any constructor. Setting
        // ComponentDesigner's private _component field then hands it the control whose orientation
        // SelectionRules reads.
        ControlDesigner designer = (ControlDesigner)FormatterServices.GetUninitializedObject(Type.GetType(attribute.DesignerTypeName));
        NavigatorControl navigator = new NavigatorControl();
        typeof(System.ComponentModel.Design.ComponentDesigner).GetField("_component", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(designer, navigator);

        // The control starts vertical, so only the top and bottom edges resize; once horizontal,
        // only left and right do. The thickness stays fixed either way.
        Assert.Equal(SelectionRules.Moveable | SelectionRules.TopSizeable | SelectionRules.BottomSizeable, designer.SelectionRules);
        navigator.Orientation = Orientation.Horizontal;
        Assert.Equal(SelectionRules.Moveable | SelectionRules.LeftSizeable | SelectionRules.RightSizeable, designer.SelectionRules);
      });
    }
  }
}

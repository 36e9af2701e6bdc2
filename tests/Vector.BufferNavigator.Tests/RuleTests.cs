/*
 * Checks the rules the navigator's behaviour rests on. Helper's time formatting and clamping are
 * tested directly, and so is a DirectNavigationControl built on its own, with its two linked time
 * boxes, range limits and minus-key refusal. A hosted NavigatorControl covers view clamping,
 * thumb-navigation and Gradient drags, accelerated navigation at the buffer start, and the popup's
 * replaced content. Text boxes and error providers are found by name or by reflection.
 */
using System.Windows.Forms;
using Vector.BufferNavigator.NavigationPopup;
using Xunit;

namespace Vector.BufferNavigator.Tests
{
  /// <summary>
  /// The rules that the jobs rest on: time formatting and clamping, the popup's time entry, and the
  /// navigator's corner cases.
  /// </summary>
  public class RuleTests
  {
    private const long Second = HostedNavigator.Second;
    private const long Millisecond = 1000000;

    [Fact]
    public void TimeIsWrittenAsDaysHoursMinutesSecondsAndMilliseconds()
    {
      // 93784005 ms is 86400000 + 7200000 + 180000 + 4005, that is 1 day, 2 h, 3 min and 4.005 s.
      // The extra 999999 ns is cut off, not rounded, so .005 stays. Without the flag, milliseconds
      // are left out, and days never wrap: 30 days prints as 30.
      long time = 93784005 * Millisecond + 999999;
      Assert.Equal("1:02:03:04.005", Helper.TimeNS2_String(time, true));
      Assert.Equal("1:02:03:04", Helper.TimeNS2_String(time));
      Assert.Equal("-1:02:03:04.005", Helper.TimeNS2_String(-time, true));
      Assert.Equal("30:00:00:00", Helper.TimeNS2_String(30 * 86400 * Second));
    }

    [Fact]
    public void MinMaxClampsAndMaxWinsOverMin()
    {
      // The arguments are min, value, max. With min 5 above max 1 the result is 1, so max is
      // applied last. long.MaxValue passes through without overflow.
      Assert.Equal(5, Helper.MinMax(0, 9, 5));
      Assert.Equal(0, Helper.MinMax(0, -3, 5));
      Assert.Equal(3, Helper.MinMax(0, 3, 5));
      Assert.Equal(1, Helper.MinMax(5, 0, 1));
      Assert.Equal(long.MaxValue, Helper.MinMax(0, long.MaxValue, long.MaxValue));
    }

    [Fact]
    public void PopupParsesTimesKeepsBothBoxesInStepAndRefusesMinusUnlessAllowed()
    {
      Ui.Run(() =>
      {
        DirectNavigationControl popup = new DirectNavigationControl(true, true, true, true);
        Control split = Ui.Find<Control>(popup, "mTBGoToTimestamp");
        Control seconds = Ui.Find<Control>(popup, "mTBGoToTimestampS");

        // Text in the split box sets UserDefinedTime and rewrites the seconds box; further down,
        // the seconds box rewrites the split box in the same way.
        split.Text = "1:02:03:04.005";
        Assert.Equal(93784005 * Millisecond, popup.UserDefinedTime);
        Assert.Equal("93784.005", seconds.Text);

        // The sign belongs to the whole sum.
        split.Text = "-0:00:01:00.500";
        Assert.Equal(-60500 * Millisecond, popup.UserDefinedTime);
        // 0:00:00:0 does not replace the value, so -60.5 s remains.
        split.Text = "0:00:00:0";
        Assert.Equal(-60500 * Millisecond, popup.UserDefinedTime);

        seconds.Text = "2.5";
        Assert.Equal(2500 * Millisecond, popup.UserDefinedTime);
        Assert.Equal("0:00:00:02.500", split.Text);

        // A minus key press is marked Handled, which refuses it, until
        // NegativeNavigationTimePossible is set.
        KeyPressEventArgs minus = new KeyPressEventArgs('-');
        Ui.Call(seconds, typeof(Control), "OnKeyPress", minus);
        Assert.True(minus.Handled);
        popup.NegativeNavigationTimePossible = true;
        minus = new KeyPressEventArgs('-');
        Ui.Call(seconds, typeof(Control), "OnKeyPress", minus);
        Assert.False(minus.Handled);
      });
    }

    [Fact]
    public void PopupClampsTimesPastTheLongRangeAndFlagsThem()
    {
      Ui.Run(() =>
      {
        DirectNavigationControl popup = new DirectNavigationControl(true, true, true, true);
        ErrorProvider error = (ErrorProvider)Ui.Field(popup, typeof(DirectNavigationControl), "mTBGoToTimestampError");
        Control split = Ui.Find<Control>(popup, "mTBGoToTimestamp");
        Control seconds = Ui.Find<Control>(popup, "mTBGoToTimestampS");
        Control range = Ui.Find<Control>(popup, "mTBTimeRange");

        // 1e10 s is 1e19 ns, beyond long.MaxValue (about 9.22e18). The time clamps to
        // long.MaxValue and the seconds box gets the maximum-range error.
        seconds.Text = "1e10";
        Assert.Equal(long.MaxValue, popup.UserDefinedTime);
        Assert.NotEmpty(ResourcesNavigationPopup.NavigationTimeRangeMax);
        Assert.Equal(ResourcesNavigationPopup.NavigationTimeRangeMax, error.GetError(seconds));

        // -999999999 days is about -8.64e22 ns, below long.MinValue, so the time clamps and the
        // split box is flagged.
        split.Text = "-999999999:00:00:00.000";
        Assert.Equal(long.MinValue, popup.UserDefinedTime);
        Assert.NotEmpty(ResourcesNavigationPopup.NavigationTimeRangeMin);
        Assert.Equal(ResourcesNavigationPopup.NavigationTimeRangeMin, error.GetError(split));

        // Entering a range clears the split box's error.
        range.Text = "1.5";
        Assert.Equal(1500 * Millisecond, popup.TimeRange);
        Assert.Equal("", error.GetError(split));
      });
    }

    [Fact]
    public void ViewIsClampedIntoTheMainBufferAndReversedRangesAreIgnored()
    {
      Ui.With(NavigatorStyle.Plain, nav =>
      {
        // A view past both ends is cut to 0-60 s. A reversed view (20, 10) and a reversed main
        // buffer (60, 0) are ignored, which leaves the earlier values.
        nav.SetViewBufferTimeRangeNS(-5 * Second, 70 * Second);
        Assert.Equal(0, nav.ViewBufferOldestTimeStampNS);
        Assert.Equal(60 * Second, nav.ViewBufferNewestTimeStampNS);

        nav.SetViewBufferTimeRangeNS(20 * Second, 10 * Second);
        nav.SetMainBufferTimeRangeNS(60 * Second, 0);
        Assert.Equal(0, nav.ViewBufferOldestTimeStampNS);
        Assert.Equal(60 * Second, nav.MainBufferNewestTimeStampNS);
      });
    }

    [Fact]
    public void ThumbNavigationPinsTheEndAndIgnoresAClickWithoutMovement()
    {
      Ui.With(NavigatorStyle.PlainThumbNavigation, nav =>
      {
        // Dropping the thumb where it was picked up reports Cancel. Dragging 50 px past the end
        // pins the view's newest edge at 60 s, so the 10 s view becomes 50-60 s and the target is
        // its oldest time.
        int thumb = nav.PositionOf(15 * Second);
        nav.Drag(thumb, thumb);
        Assert.Equal(NavigationOption.Cancel, nav.Last.Option);

        nav.Drag(thumb, nav.Length + 50);
        Assert.Equal(50 * Second, nav.Last.TargetTimeNS);
        Assert.Equal(50 * Second, nav.ViewBufferOldestTimeStampNS);
        Assert.Equal(60 * Second, nav.ViewBufferNewestTimeStampNS);
      });
    }

    [Fact]
    public void GradientDragCommitsTheNewestViewTime()
    {
      Ui.With(NavigatorStyle.Gradient, nav =>
      {
        // Gradient's target is the newest view time, and the control also takes it as the view's
        // end.
        int thumb = nav.GradientThumbStart + 2;
        nav.Drag(thumb, thumb + 60);
        Assert.Equal(NavigationOption.MoveToTimestamp, nav.Last.Option);
        Assert.True(nav.Last.TargetTimeNS > 20 * Second);
        Assert.Equal(nav.Last.TargetTimeNS, nav.ViewBufferNewestTimeStampNS);
      });
    }

    [Fact]
    public void AcceleratedNavigationStopsAtTheBufferStartAndIsNotCancelledByAnEarlierDrag()
    {
      Ui.With(NavigatorStyle.Plain, nav =>
      {
        // First a drag released off the side is cancelled. The middle-button navigation that
        // follows must still run: moved from 200 to 50 px and held for 1 s, it moves back past the
        // start and stops at 0.
        int thumb = nav.PositionOf(15 * Second);
        nav.Drag(thumb, 200, 2000);
        Assert.Equal(NavigationOption.Cancel, nav.Last.Option);

        nav.Down(MouseButtons.Middle, 200);
        nav.MoveTo(50);
        Ui.Pump(1000);
        nav.Up(MouseButtons.Middle, 50);
        Assert.Equal(NavigationOption.MoveToTimestamp, nav.Last.Option);
        Assert.Equal(0, nav.Last.TargetTimeNS);
      });
    }

    [Fact]
    public void PopupReplacesAndDisposesItsPreviousContent()
    {
      Ui.With(NavigatorStyle.Plain, nav =>
      {
        // Opening the popup again builds new content and disposes the previous one instead of
        // reusing it.
        nav.Up(MouseButtons.Right, 100);
        Control first = nav.Popup.Content;
        nav.Popup.Close();
        nav.Up(MouseButtons.Right, 100);
        Assert.True(first.IsDisposed);
        Assert.NotSame(first, nav.Popup.Content);
        nav.Popup.Close();
      });
    }
  }
}

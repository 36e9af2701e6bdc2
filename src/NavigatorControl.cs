/*
 * Draws a scroll-bar-like strip that shows where a view buffer lies inside a larger main buffer,
 * with both given as nanosecond timestamps, and turns mouse input into navigation requests.
 * Callers set the main range first and then the view range. SetViewBufferTimeRangeNS bounds the
 * view to the main range and converts it into a thumb pixel position; how it does so depends on
 * NavigatorStyle. A mouse press starts one NavigationMode through StartBufferNavigation: a thumb
 * drag, a track press, timer-driven accelerated scrolling or a right-click popup. Mouse moves and
 * timer ticks then update NavigationTargetNS, and StopBufferNavigation turns the final state into
 * one NavigationStopped event. OnPaint draws the background, thumb and info text from the same
 * shared fields.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.IO;
using Vector.BufferNavigator.Properties;

namespace Vector.BufferNavigator
{
  [Designer(typeof(Vector.BufferNavigator.NavigatorControlDesigner))]
  public class NavigatorControl : UserControl
  {
    #region declaration of constants, fields and enumerations

    private const int cViewBufferSlider_IndicatorLength = 3;

    /// <summary>
    /// Indicates if the user is allowed to use navigation
    /// </summary>
    private bool mNavigationAllowed = false;
    /// <summary>
    /// Selects both the drawing and the coordinate mapping. Gradient places the thumb by the view's
    /// newest time along TrackLength; Plain and PlainThumbNavigation place it by the view's oldest
    /// time along ClientLength.
    /// </summary>
    private NavigatorStyle mNavigatorStyle;
    /// <summary>
    /// Decides whether Y (vertical) or X (horizontal) mouse coordinates, and the client height or
    /// width, drive all position math.
    /// </summary>
    private Orientation mOrientation = Orientation.Vertical;

    #region Navigation time variables

    /// <summary>
    /// Defines if negative navigation timestamps are allowed (default: false)
    /// </summary>
    private bool mNegativeNavigationTimePossible = false;

    /// <summary>
    /// Holds the oldest timestamp of the main buffer in [ns]
    /// </summary>
    private long mMainBufferOldest_TimeStampNS = 0;

    /// <summary>
    /// Holds the newest timestamp of the main buffer in [ns]
    /// </summary>
    private long mMainBufferNewest_TimeStampNS = 0;

    /// <summary>
    /// Holds the oldest timestamp of the view buffer in [ns]
    /// </summary>
    private long mViewBufferOldest_TimeStampNS = 0;

    /// <summary>
    /// Holds the newest timestamp of the view buffer in [ns]
    /// </summary>
    private long mViewBufferNewest_TimeStampNS = 0;

    /// <summary>
    /// Holds the navigation target timestamp in [ns]
    /// </summary>
    private long mNavigationTargetNS = 0;

    /// <summary>
    /// Holds the <b>preferred</b> view buffer range in [ns] NOTE: Use the ViewBufferRangeNS for read and write, otherwise the range could be too big.
    /// </summary>
    private long mViewBufferRangeNS = 0;
    /// <summary>
    /// Read by RenderBufferInfoText only when BufferInfoText is null or empty; when false, nothing
    /// is drawn in that case.
    /// </summary>
    private bool mDisplayMainBufferOldestTimestamp = true;

    /// <summary>
    /// Holds the decimal places that are shown in the popup navigator (default = 3).
    /// </summary>
    private int mDecimalPlaces = 3;

    #endregion Navigation time variables

    #region Thumb position variables

    /// <summary>
    /// Holds the actual position of the Thumb (view buffer)
    /// </summary>
    private int mThumbPosition = 0;

    #endregion Thumb position variables

    #region Mouse navigation variables

    /// <summary>
    /// Holds the actual navigation mode
    /// </summary>
    private NavigationMode mNavigationMode = NavigationMode.eNone;

    /// <summary>
    /// Holds the mouse position on navigation start (depends on orientation)
    /// </summary>
    private int mMouseNavigationStartPos = 0;

    /// <summary>
    /// Holds the actual mouse position while navigation (depends on orientation)
    /// </summary>
    private int mMouseNavigationMovePos = 0;

    /// <summary>
    /// Last move position for which the drag tooltip was shown. ShowNavigationTooltip compares
    /// against it to skip repeat updates, and StartBufferNavigation seeds it with -1 so the first
    /// call after a thumb press shows the tooltip.
    /// </summary>
    private int mMouseNavigationPreviousMovePos = 0;

    /// <summary>
    /// Flag if the mouse has been moved out of the working area
    /// </summary>
    private bool mMouseNavigationOutOfWorkingArea = false;

    #endregion Mouse navigation variables

    #region Variables needed for keyboard accelerated navigation

    /// <summary>
    /// Holds the krecords of user's navigation acceleration (from zero to eForward4)
    /// </summary>
    Dictionary<NavigationAcceleration, NavigationAccelerationStep> mNavigationAccelerationSteps = new Dictionary<NavigationAcceleration, NavigationAccelerationStep>(9);

    /// <summary>
    /// Holds the current acceleration
    /// </summary>
    private NavigationAcceleration mNavigationAcceleration = NavigationAcceleration.eNone;

    #endregion Variables needed for keyboard accelerated navigation

    #region Members for direct navigation

    /// <summary>
    /// Holds an instance of the direct navigation popup (PopupControl)
    /// </summary>
    private PopupControl mDirectNavigatorPopup = null;

    #endregion Members for direct navigation

    #region GUI display related members

    /// <summary>
    /// Specifies the display modes of the navigator
    /// </summary>
    private DisplayMode mDisplayMode = DisplayMode.eNormal;

    /// <summary>
    /// Pens and the string format are created in InitializeResources and disposed in
    /// DisposeResources. The outer pen outlines both thumb kinds, the inner pen draws the inset
    /// border of the flat thumb, and the 3-pixel bold pen draws the Plain-style navigation line.
    /// </summary>
    private Pen mThumbOuterPen = null;
    private Pen mThumbInnerPen = null;
    private Pen mNavigatorBoldPen = null;
    private StringFormat mBufferInfoFormat = null;

    /// <summary>
    /// Null by default; RenderBufferInfoText then falls back to the main buffer's oldest timestamp.
    /// </summary>
    private string mBufferInfoText;

    /// <summary>
    /// Lazily filled gradient brush caches, one per orientation, so switching Orientation picks
    /// brushes whose gradient runs across the strip's thickness; entries are freed only in
    /// DisposeResources.
    /// </summary>
    private Dictionary<BrushType, LinearGradientBrush> mVerticalBrushes = new Dictionary<BrushType, LinearGradientBrush>(3);
    private Dictionary<BrushType, LinearGradientBrush> mHorizontalBrushes = new Dictionary<BrushType, LinearGradientBrush>(3);

    #endregion GUI display related members

    #endregion declaration of constants, fields and enumerations

    #region Constructor / Destructor

    public NavigatorControl()
    {
      components = new System.ComponentModel.Container();

      InitializeComponent();

      // Creates the pens, the string format and one cursor per acceleration level from embedded
      // resources. UpdateNavigationCursor and DisposeResources rely on all nine dictionary entries
      // existing.
      InitializeResources();

      // The view-buffer tooltip is created in InitializeComponent without a container, so it is
      // added here to be disposed together with components.
      components.Add(mViewBufferTooltip);

      // One popup instance is reused for every right-click popup navigation; its Closed event ends
      // that navigation through StopBufferNavigation.
      mDirectNavigatorPopup = new PopupControl();
      mDirectNavigatorPopup.Closed += mDirectNavigatorPopup_Closed;


      // A non-selectable control does not take focus when clicked, so clicking the navigator
      // leaves the focus where it was.
      SetStyle(ControlStyles.Selectable, false);
      // With an empty menu, a right click opens no menu, and OnMouseUp handles the right-button
      // release by showing the direct navigation popup.
      ContextMenu = new ContextMenu(); // remove the std context menu
    }

    protected override void Dispose(bool disposing)
    {
      if(disposing)
      {
        // Frees pens, cached brushes and acceleration cursors before the popup and the container
        // are disposed.
        DisposeResources();

        // Detaching Closed before disposing the popup means no Closed event raised from here on
        // reaches StopBufferNavigation, which touches the timer, the tooltip and the popup
        // content.
        mDirectNavigatorPopup.Closed -= mDirectNavigatorPopup_Closed;
        mDirectNavigatorPopup.Dispose();

        // components holds the timer, the navigation tooltip and the view-buffer tooltip.
        if(components != null)
          components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Resource handling

    /// <summary>
    /// Initializes resources like pens, brushes, brush cache etc.
    /// </summary>
    private void InitializeResources()
    {
      mThumbOuterPen = new Pen(Color.SandyBrown);
      mThumbInnerPen = new Pen(Color.White);
      mNavigatorBoldPen = new Pen(Color.SandyBrown, 3);
      mBufferInfoFormat = new StringFormat();

      // Step sizes start at 0 and are filled in by CalculateNavigationAcceleratorIncrements each
      // time accelerated navigation starts. eNone keeps 0, so the target stays still in the dead
      // zone.
      mNavigationAccelerationSteps[NavigationAcceleration.eNone] = new NavigationAccelerationStep(0, new Cursor(new MemoryStream(Properties.Resources.Up_Down)));
      // Back levels use the Up cursors and forward levels the Down cursors. This matches
      // UpdateNavigationCursor, where moving the mouse toward smaller coordinates gives a positive
      // distance and a Back level.
      mNavigationAccelerationSteps[NavigationAcceleration.eBack1] = new NavigationAccelerationStep(0, new Cursor(new MemoryStream(Properties.Resources.Up_1)));
      mNavigationAccelerationSteps[NavigationAcceleration.eBack2] = new NavigationAccelerationStep(0, new Cursor(new MemoryStream(Properties.Resources.Up_2)));
      mNavigationAccelerationSteps[NavigationAcceleration.eBack3] = new NavigationAccelerationStep(0, new Cursor(new MemoryStream(Properties.Resources.Up_3)));
      mNavigationAccelerationSteps[NavigationAcceleration.eBack4] = new NavigationAccelerationStep(0, new Cursor(new MemoryStream(Properties.Resources.Up_4)));
      mNavigationAccelerationSteps[NavigationAcceleration.eForward1] = new NavigationAccelerationStep(0, new Cursor(new MemoryStream(Properties.Resources.Down_1)));
      mNavigationAccelerationSteps[NavigationAcceleration.eForward2] = new NavigationAccelerationStep(0, new Cursor(new MemoryStream(Properties.Resources.Down_2)));
      mNavigationAccelerationSteps[NavigationAcceleration.eForward3] = new NavigationAccelerationStep(0, new Cursor(new MemoryStream(Properties.Resources.Down_3)));
      mNavigationAccelerationSteps[NavigationAcceleration.eForward4] = new NavigationAccelerationStep(0, new Cursor(new MemoryStream(Properties.Resources.Down_4)));
    }

    /// <summary>
    /// Disposes (frees system resources) the resources
    /// </summary>
    private void DisposeResources()
    {
      // Brushes exist only for types already requested through GetBrushFromCache, so either cache
      // may be partly filled or empty.
      foreach(LinearGradientBrush brush in mVerticalBrushes.Values)
        brush.Dispose();
      foreach(LinearGradientBrush brush in mHorizontalBrushes.Values)
        brush.Dispose();
      foreach(NavigationAccelerationStep nas in mNavigationAccelerationSteps.Values)
        nas.mNavigationCursor.Dispose();
      // Clearing drops the references to the cursors just disposed.
      mNavigationAccelerationSteps.Clear();

      mThumbOuterPen.Dispose();
      mThumbInnerPen.Dispose();
      mNavigatorBoldPen.Dispose();
      mBufferInfoFormat.Dispose();
    }
    #endregion Resource handling

    #endregion Constructor / Destructor

    #region Events

    /// <summary>
    /// Signature of NavigationStopped, carrying the outcome that StopBufferNavigation builds for
    /// the mode that ended.
    /// </summary>
    public delegate void NavigationResultHandler(object sender, NavigationResultArgs e);

    #region NavigationStopped

    [Category("BufferNavigator")]
    [Description("Occurs when navigation is stopped."), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    public event NavigationResultHandler NavigationStopped;
    /// <summary>
    /// Raised at most once per finished navigation, from StopBufferNavigation, after the control's
    /// navigation state has been reset.
    /// </summary>
    protected virtual void OnNavigationStopped(NavigationResultArgs e)
    {
      if(NavigationStopped != null)
        NavigationStopped(this, e);
    }

    #endregion NavigationStopped

    #region NavigationStarting

    [Category("BufferNavigator")]
    [Description("Occurs when navigation is starting."), System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1710:IdentifiersShouldHaveCorrectSuffix")]
    public event CancelEventHandler NavigationStarting;
    /// <summary>
    /// Handlers can set Cancel to veto a navigation; StartBufferNavigation then returns false and
    /// leaves the mode at eNone.
    /// </summary>
    protected virtual void OnNavigationStarting(CancelEventArgs e)
    {
      if(NavigationStarting != null)
        NavigationStarting(this, e);
    }
    #endregion NavigationStarting

    #region StopButtonClicked

    [Category("BufferNavigator")]
    [Description("Occurs when stop button is clicked.")]
    public event EventHandler StopButtonClicked;
    /// <summary>
    /// Raised from the stop button's Click handler; the button is only shown while
    /// StopButtonVisible is true.
    /// </summary>
    protected virtual void OnStopButtonClicked(EventArgs e)
    {
      if(StopButtonClicked != null)
        StopButtonClicked(this, e);
    }
    #endregion StopButtonClicked

    #endregion Events

    #region Public properties and methods

    #region Set time information methods

    /// <summary>
    /// Sets the (fixed) main buffer time range in [ns]
    /// </summary>
    /// <param name="mainBufferOldestTimeNS"></param>
    /// <param name="mainBufferNewestTimeNS"></param>
    public void SetMainBufferTimeRangeNS(long mainBufferOldestTimeNS, long mainBufferNewestTimeNS)
    {
      // A reversed range is ignored and the previous values stay. Equal timestamps are accepted,
      // and MainBufferRangeNS then falls back to 1.
      if(mainBufferNewestTimeNS < mainBufferOldestTimeNS) return;
      // Only stores the bounds: the thumb is not repositioned and nothing is repainted.
      // SetViewBufferTimeRangeNS should follow, which also re-bounds the view against the new main
      // range.
      mMainBufferOldest_TimeStampNS = mainBufferOldestTimeNS;
      mMainBufferNewest_TimeStampNS = mainBufferNewestTimeNS;
    }

    /// <summary>
    /// Sets the view buffer time range in [ns]. The view buffer time range have to be within the main buffer time range.
    /// </summary>
    /// <param name="viewBufferOldestTimeNS"></param>
    /// <param name="viewBufferNewestTimeNS"></param>
    public void SetViewBufferTimeRangeNS(long viewBufferOldestTimeNS, long viewBufferNewestTimeNS)
    {
      // A reversed range is ignored. Each end is then bounded by the main buffer range, so the
      // main range must be set before this call.
      if(viewBufferNewestTimeNS < viewBufferOldestTimeNS) return;
      mViewBufferOldest_TimeStampNS = Helper.MinMax(mMainBufferOldest_TimeStampNS, viewBufferOldestTimeNS, mMainBufferNewest_TimeStampNS);
      mViewBufferNewest_TimeStampNS = Helper.MinMax(mMainBufferOldest_TimeStampNS, viewBufferNewestTimeNS, mMainBufferNewest_TimeStampNS);

      // Example with main 0..1000 ns, ClientLength 200 and view 300..400: Plain puts the thumb top
      // at 200*300/1000 = 60, while Gradient maps the newest time 400 onto TrackLength. No repaint
      // is requested here; the NavigatorStyle setter and OnSizeChanged invalidate after calling
      // this.
      if(mNavigatorStyle == NavigatorStyle.Plain)
        ThumbPosition = TimeNS2ClientPosition(mViewBufferOldest_TimeStampNS);
      else if(mNavigatorStyle == NavigatorStyle.Gradient)
        ThumbPosition = TimeNS2TrackPosition(mViewBufferNewest_TimeStampNS);
      else if(mNavigatorStyle == NavigatorStyle.PlainThumbNavigation)
      {
        // The range is stored before the position because the ThumbPosition setter bounds by
        // TrackLength. TrackLength depends on ThumbLength, which depends on ViewBufferRangeNS.
        ViewBufferRangeNS = mViewBufferNewest_TimeStampNS - mViewBufferOldest_TimeStampNS;
        ThumbPosition = TimeNS2ClientPosition(mViewBufferOldest_TimeStampNS);
      }
    }
    #endregion Set time information methods

    /// <summary>
    /// BackColor should not be changed (not even programmatically)!
    /// Use a ControlContainer (e.g. Panel) to get a different back color.
    /// </summary>
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public new Color BackColor { get; set; }

    /// <summary>
    /// Gets or sets a value how the navigator thumb is displayed. NavigationStyle determines also navigation options. Gradient style allows accelerated and direct mouse navigation. Plain style allows accelerated navigation but no direct mouse navigation of the thumb but a navigation line is displayed instead. PlainThumbNavigation style allows direct mouse navigation of the thumb but no accelerated navigation.
    /// </summary>
    [Category("BufferNavigator")]
    [Description("Gets or sets a value how the navigator thumb is displayed. NavigationStyle determines also navigation options. Gradient style allows accelerated and direct mouse navigation. Plain style allows accelerated navigation but no direct mouse navigation of the thumb but a navigation line is displayed instead. PlainThumbNavigation style allows direct mouse navigation of the thumb but no accelerated navigation.")]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [DefaultValue(NavigatorStyle.Plain)]
    public NavigatorStyle NavigatorStyle
    {
      get { return mNavigatorStyle; }
      set
      {
        if(mNavigatorStyle != value)
        {
          mNavigatorStyle = value;
          // Re-applying the current view range recomputes ThumbPosition in the new style's
          // mapping: track position and newest time for Gradient, client position and oldest time
          // otherwise.
          SetViewBufferTimeRangeNS(mViewBufferOldest_TimeStampNS, mViewBufferNewest_TimeStampNS);
          Invalidate();
        }
      }
    }

    /// <summary>
    /// Sets the orientation of the navigator
    /// </summary>
    [Description("Gets or sets a value that specifies the orientation of the navigator. Note that the control is designed to be left or bottom aligned. You could either anchor or dock the control.")]
    [DefaultValue(Orientation.Vertical)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Category("BufferNavigator")]
    public Orientation Orientation
    {
      get { return mOrientation; }
      set
      {
        if(Orientation != value)
        {
          // The field is set before the size swap so SetBoundsCore already sees the new
          // orientation and forces the thickness to the system scroll bar width or height.
          mOrientation = value;
          // Swapping width and height turns the long side of a vertical strip into the long side
          // of a horizontal one.
          int dummy = Width;
          Width = Height;
          Height = dummy;

          // A dock edge that contradicts the new orientation is switched to Left (vertical) or
          // Bottom (horizontal); Fill, None and matching edges are left unchanged.
          if(Orientation == Orientation.Vertical)
          {
            if(Dock == DockStyle.Bottom || Dock == DockStyle.Top)
              Dock = DockStyle.Left;
          }
          else
          {
            if(Dock == DockStyle.Left || Dock == DockStyle.Right)
              Dock = DockStyle.Bottom;
          }
          Invalidate();
        }
      }
    }

    /// <summary>
    /// Gets or sets value if navigation is allowed or not (e.g. during measurement)
    /// </summary>
    [Category("BufferNavigator")]
    [Description("Gets or sets value if navigation is allowed or not (e.g. during measurement)")]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [DefaultValue(false)]
    public bool AllowNavigation
    {
      get { return mNavigationAllowed; }
      // When false, StartBufferNavigation refuses every mode, no thumb is painted and the
      // view-buffer tooltip is cancelled. Changing the value does not repaint by itself.
      set { mNavigationAllowed = value; }
    }

    /// <summary>
    /// Gets the oldest timestamp of the main buffer. To set main buffer timestamps use SetMainBufferTimeRangeNS
    /// </summary>
    [Description("Gets the oldest timestamp of the main buffer. To set main buffer timestamps use SetMainBufferTimeRangeNS")]
    [Category("BufferNavigator")]
    [EditorBrowsable(EditorBrowsableState.Always)]
    public long MainBufferOldestTimeStampNS
    {
      get { return mMainBufferOldest_TimeStampNS; }
    }

    /// <summary>
    /// Gets the newest timestamp of the main buffer. To set main buffer timestamps use SetMainBufferTimeRangeNS
    /// </summary>
    [Category("BufferNavigator")]
    [Description("Gets the newest timestamp of the main buffer. To set main buffer timestamps use SetMainBufferTimeRangeNS")]
    [EditorBrowsable(EditorBrowsableState.Always)]
    public long MainBufferNewestTimeStampNS
    {
      get { return mMainBufferNewest_TimeStampNS; }
    }

    /// <summary>
    /// Gets the oldest timestamp of the view buffer. To set view buffer timestamps use SetViewBufferTimeRangeNS
    /// </summary>
    [Description("Gets the oldest timestamp of the view buffer. To set view buffer timestamps use SetViewBufferTimeRangeNS")]
    [Category("BufferNavigator")]
    [EditorBrowsable(EditorBrowsableState.Always)]
    public long ViewBufferOldestTimeStampNS
    {
      get { return mViewBufferOldest_TimeStampNS; }
    }

    /// <summary>
    /// Gets the newest timestamp of the view buffer. To set view buffer timestamps use SetViewBufferTimeRangeNS
    /// </summary>
    [Description("Gets the newest timestamp of the view buffer. To set view buffer timestamps use SetViewBufferTimeRangeNS")]
    [Category("BufferNavigator")]
    [EditorBrowsable(EditorBrowsableState.Always)]
    public long ViewBufferNewestTimeStampNS
    {
      get { return mViewBufferNewest_TimeStampNS; }
    }

    /// <summary>
    /// Gets or sets a value if the oldest timestamp of the main buffer is displayed
    /// </summary>
    [Category("BufferNavigator")]
    [Description("Gets or sets a value if the oldest timestamp of the main buffer is displayed.")]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [DefaultValue(true)]
    public bool DisplayMainBufferOldestTimestamp
    {
      get { return mDisplayMainBufferOldestTimestamp; }
      set
      {
        mDisplayMainBufferOldestTimestamp = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Gets or sets the string that is displayed as info in the navigator. By default (if BufferInfoText is empty) the oldest timestamp of the main buffer is displayed
    /// </summary>
    [Description("Gets or sets the string that is displayed as info in the navigator. By default (if BufferInfoText is empty) the oldest timestamp of the main buffer is displayed")]
    [DefaultValue("")]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Category("BufferNavigator")]
    public string BufferInfoText
    {
      get { return mBufferInfoText; }
      set
      {
        // string.Compare accepts null, so replacing an empty string with null, or the reverse,
        // counts as a change and triggers a repaint.
        if(string.Compare(value, mBufferInfoText) != 0)
        {
          mBufferInfoText = value;
          Invalidate();
        }
      }
    }

    /// <summary>
    /// Gets or sets a value if the stop button is visible in the navigator.
    /// </summary>
    [Description("Gets or sets a value if the stop button is visible in the navigator.")]
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Category("BufferNavigator")]
    [DefaultValue(false)]
    public bool StopButtonVisible
    {
      // Visibility is delegated to the child button. While it is visible, RenderBufferInfoText
      // shifts the vertical info text by the button height.
      get { return mBtStopReload.Visible; }
      set
      {
        if(mBtStopReload.Visible != value)
        {
          mBtStopReload.Visible = value;
          Invalidate();
        }
      }
    }

    /// <summary>
    /// Gets or sets a value if negative navigation timestamps are allowed in the navigator popup.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Description("Gets or sets a value if negative navigation timestamps are allowed in the navigator popup.")]
    [Category("BufferNavigator")]
    [DefaultValue(false)]
    public bool NegativeNavigationTimePossible
    {
      get { return mNegativeNavigationTimePossible; }
      // Copied into each DirectNavigationControl when the popup opens, so a change takes effect at
      // the next popup.
      set { mNegativeNavigationTimePossible = value; }
    }

    /// <summary>
    /// Gets or sets the number of decimal places that are displayed in the popup navigator
    /// </summary>
    [Category("BufferNavigator")]
    [DefaultValue(3)]
    [Description("Gets or sets the number of decimal places that are displayed in the popup navigator")]
    [EditorBrowsable(EditorBrowsableState.Always)]
    public int DecimalPlaces
    {
      get { return mDecimalPlaces; }
      // Helper.MinMax bounds the value to 0..9 before it is stored; the popup receives it at its
      // next opening.
      set { mDecimalPlaces = Helper.MinMax(0, value, 9); }
    }
    #endregion Public properties and methods

    #region Overridden members

    #region Windows.Forms overridden

    protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
    {
      // Whatever size is requested, the thickness is replaced with the system scroll bar width
      // (vertical) or height (horizontal); only the length follows the layout.
      if(Orientation == Orientation.Vertical)
        base.SetBoundsCore(x, y, SystemInformation.VerticalScrollBarWidth, height, specified);
      else
        base.SetBoundsCore(x, y, width, SystemInformation.HorizontalScrollBarHeight, specified);
    }

    protected override void OnSizeChanged(EventArgs e)
    {
      base.OnSizeChanged(e);

      // Before the handle exists nothing is repositioned. Afterwards the thumb is recomputed,
      // because ClientLength and TrackLength have changed.
      if(Created)
      {
        SetViewBufferTimeRangeNS(mViewBufferOldest_TimeStampNS, mViewBufferNewest_TimeStampNS);
        Invalidate();
      }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      // The background is filled first, the thumb drawn on top and the info text last, so the text
      // stays readable over the thumb.
      RenderMainBufferSize(e.Graphics);
      RenderViewBufferThumb(e.Graphics);
      RenderBufferInfoText(e.Graphics);
    }

    #region Mouse messages

    protected override void OnMouseEnter(EventArgs e)
    {
      base.OnMouseEnter(e);

      // The hot background is only used when navigation is allowed.
      if(mNavigationAllowed)
      {
        mDisplayMode = DisplayMode.eHot;
        Invalidate();
      }
      // The view-buffer tooltip is switched off and on at each entry, resetting its state before
      // the pointer hovers again.
      mViewBufferTooltip.Active = false;
      mViewBufferTooltip.Active = true;
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);

      // During a thumb drag or track press the hot look is kept even after the pointer leaves,
      // because the press is still active; accelerated navigation does not keep it.
      if(mNavigationMode != NavigationMode.eMouseThumb &&
         mNavigationMode != NavigationMode.eMouseBottomTrack &&
         mNavigationMode != NavigationMode.eMouseUpperTrack)
        mDisplayMode = DisplayMode.eNormal;

      if(mNavigationAllowed)
        Invalidate();
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      // The middle button, or the left button with exactly Ctrl held (Ctrl+Shift does not count),
      // starts accelerated navigation. The cursor is set at once, so the dead-zone cursor appears
      // before any move.
      if(e.Button == MouseButtons.Middle || (e.Button == MouseButtons.Left && (ModifierKeys == Keys.Control)))
      {
        //start "autoscroll" navigation
        if(StartBufferNavigation(NavigationMode.eAccelerated, e.Location))
        {
          UpdateNavigationCursor(e.Location);
        }
      }
      else
        if(e.Button == MouseButtons.Left)
        {
          // A plain left click is classified against the current thumb. A click on the thumb
          // starts a drag; a click before or after it starts a track press, which produces a
          // MoveBack50 or MoveForward50 request on release.
          HitTestResult ht = HitTest(e.Location);

          if(ht == HitTestResult.Thumb)
          {
            //checks if the user clicked wit the left mouse button on the thumb
            //in that case the user wants to move the thumb with the mouse
            if(StartBufferNavigation(NavigationMode.eMouseThumb, e.Location))
            {
              // Repaint and tooltip only follow a successful start, since AllowNavigation, the
              // style or a NavigationStarting handler can refuse it.
              Invalidate();
              ShowNavigationTooltip();
            }
          }
          else
            if(ht == HitTestResult.UpperLeftTrack)
            {
              // Gradient style rejects track presses, so in that style nothing happens here.
              StartBufferNavigation(NavigationMode.eMouseUpperTrack, e.Location);
            }
            else
              if(ht == HitTestResult.BottomRightTrack)
              {
                StartBufferNavigation(NavigationMode.eMouseBottomTrack, e.Location);
              }
        }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
      base.OnMouseUp(e);

      // A right-button release opens the direct navigation popup instead of ending navigation.
      // That navigation ends when the popup's Closed event calls StopBufferNavigation.
      if(e.Button == MouseButtons.Right)
      {
        StartBufferNavigation(NavigationMode.ePopup, e.Location);
        return;
      }
      else
      {
        // Any other release ends the current navigation; when none is active, StopBufferNavigation
        // raises no event.
        StopBufferNavigation();
      }

      // The Invalidate inside StopBufferNavigation only queues a repaint, so the display mode set
      // here is what the next paint uses.
      if(ClientRectangle.Contains(e.Location))
        mDisplayMode = DisplayMode.eHot;
      else
        mDisplayMode = DisplayMode.eNormal;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);

      // In accelerated mode only the cursor level and the out-of-area flag change here; the timer
      // moves the target.
      if(mNavigationMode == NavigationMode.eAccelerated)
      {
        UpdateNavigationCursor(e.Location);
        mMouseNavigationOutOfWorkingArea = !IsLocationWithinWorkingArea(e.Location);
      }
      else
        if(mNavigationMode == NavigationMode.eMouseThumb)
        {
          // Moving too far sideways cancels the drag visually. The move position snaps back to the
          // start so the thumb is drawn in its old place, and the out-of-area flag makes
          // StopBufferNavigation send an empty result.
          if(IsLocationWithinWorkingArea(e.Location))
          {
            // Only the coordinate along the strip counts: Y for vertical, X for horizontal.
            mMouseNavigationMovePos = (mOrientation == Orientation.Vertical) ? e.Y : e.X;
            mMouseNavigationOutOfWorkingArea = false;
            MousePos2NavigationTarget();
            ShowNavigationTooltip();
          }
          else
          {
            mMouseNavigationMovePos = mMouseNavigationStartPos;
            mMouseNavigationOutOfWorkingArea = true;
            mNavigationTooltip.Hide(this);
          }
          Invalidate();
        }
    }
    #endregion Mouse messages
    #endregion Windows.Forms overridden

    #endregion Overridden members

    #region Private members

    #region Navigation time variables

    /// <summary>
    /// Returns the time range of the main buffer in [ns]. The minimum value will be 1 (not 0) enf the main buffer timestamps are equal.
    /// </summary>
    private long MainBufferRangeNS
    {
      get
      {
        long range = mMainBufferNewest_TimeStampNS - mMainBufferOldest_TimeStampNS;
        // The fallback keeps every time/position conversion from dividing by zero.
        return range != 0 ? range : 1;
      }
    }
    /// <summary>
    /// Gets or sets the view buffer time range in [ns]. Does return the viewRange variable if NavigationStyle is PlainThumbNavigation otherwise the time range of the view buffer.
    /// </summary>
    private long ViewBufferRangeNS
    {
      get
      {
        // In PlainThumbNavigation the stored preferred range is returned, which the setter has
        // bounded to 0..MainBufferRangeNS; other styles derive it from the current view
        // timestamps.
        return mNavigatorStyle == NavigatorStyle.PlainThumbNavigation ? mViewBufferRangeNS : mViewBufferNewest_TimeStampNS - mViewBufferOldest_TimeStampNS;
      }
      set
      {
        mViewBufferRangeNS = Helper.MinMax(0, value, MainBufferRangeNS);
      }
    }
    /// <summary>
    /// Gets or sets the navigation target timestamp in [ns]. The setter limits the value to the main buffer time range.
    /// </summary>
    private long NavigationTargetNS
    {
      get { return mNavigationTargetNS; }
      // Example with main 100..900: setting 950 stores 900, and setting -5 stores 100.
      set { mNavigationTargetNS = Helper.MinMax(mMainBufferOldest_TimeStampNS, value, mMainBufferNewest_TimeStampNS); }
    }
    #endregion Navigation time variables

    /// <summary>
    /// Returns the visible size depending in the orientation
    /// </summary>
    private int ClientLength
    {
      get { return Orientation == Orientation.Vertical ? ClientSize.Height : ClientSize.Width; }
    }

    /// <summary>
    /// Returns the possible move path for the thumb of the scroll bar in pixel (Thumb.Length subtracted from pane length).
    /// </summary>
    private int TrackLength
    {
      // Example: ClientLength 262 and ThumbLength 26 leave 236 pixels of travel.
      get { return ClientLength - ThumbLength; }
    }

    /// <summary>
    /// Gets or set the actual position of the Thumb. The setter subtracts the ThumbLength from the length of the navigator pane.
    /// </summary>
    private int ThumbPosition
    {
      get { return mThumbPosition; }
      // Keeps the stored position within 0..TrackLength, so the thumb's far edge does not pass the
      // strip's end.
      set { mThumbPosition = Helper.MinMax(0, value, TrackLength); }
    }

    /// <summary>
    /// Gets the thumb length depending on the main buffer length and the view buffer length.
    /// </summary>
    private int ThumbLength
    {
      get
      {
        // Gradient uses a fixed system thumb size because its position encodes only the view's
        // newest time, not the view's span.
        if(mNavigatorStyle == NavigatorStyle.Gradient)
        {
          // the same length always
          return Orientation == Orientation.Vertical ? SystemInformation.VerticalScrollBarThumbHeight : SystemInformation.HorizontalScrollBarThumbWidth;
        }
        else
        {
          // With a zero main range the thumb fills the whole strip.
          long mainRange = mMainBufferNewest_TimeStampNS - mMainBufferOldest_TimeStampNS;
          if(mainRange == 0)
            // thumb length is the complete nav length
            return ClientLength;

          int minThumbSize = Orientation == Orientation.Vertical ? SystemInformation.VerticalScrollBarThumbHeight : SystemInformation.HorizontalScrollBarThumbWidth;
          // Example: ClientLength 262, main range 1000 ns and view range 100 ns give a ratio of
          // 0.1 and 26 pixels, raised to the system minimum thumb size if that is larger.
          double ratio = (double)ViewBufferRangeNS / mainRange;
          return Math.Max(minThumbSize, (int)(ClientLength * ratio));
        }
      }
    }

    /// <summary>
    /// Updates the navigation cursor depending on the mouse position while navigating.
    /// </summary>
    /// <param name="location"></param>
    private void UpdateNavigationCursor(Point location)
    {
      // get the current mouse position
      int currentPos = mOrientation == Orientation.Vertical ? location.Y : location.X;
      // calculate the distance from the start mouse position
      int distance = mMouseNavigationStartPos - currentPos;

      // set the navigation speed depending on the distance
      if(distance <= 20 && distance >= -20)
      {
        // Within 20 pixels of the press point is a dead zone with no movement.
        mNavigationAcceleration = NavigationAcceleration.eNone;
      }
      else
        if(distance > 110)
        {
          // Example: a press at 200 with the mouse at 60 gives a distance of 140, above 110, so
          // the fastest backward level; the mouse at 130 gives 70, which is eBack2.
          mNavigationAcceleration = NavigationAcceleration.eBack4;
        }
        else
          if(distance > 80)
          {
            mNavigationAcceleration = NavigationAcceleration.eBack3;
          }
          else
            if(distance > 50)
            {
              mNavigationAcceleration = NavigationAcceleration.eBack2;
            }
            else
              if(distance > 20)
              {
                mNavigationAcceleration = NavigationAcceleration.eBack1;
              }
              else if(distance < -110)
              {
                // Negative distances, from moving toward larger coordinates, pick the Forward
                // levels with the same 20/50/80/110 thresholds.
                mNavigationAcceleration = NavigationAcceleration.eForward4;
              }
              else
                if(distance < -80)
                {
                  mNavigationAcceleration = NavigationAcceleration.eForward3;
                }
                else
                  if(distance < -50)
                  {
                    mNavigationAcceleration = NavigationAcceleration.eForward2;
                  }
                  else
                    if(distance < -20)
                    {
                      mNavigationAcceleration = NavigationAcceleration.eForward1;
                    }
                    else
                    {
                      mNavigationAcceleration = NavigationAcceleration.eNone;
                    }

      // Setting Cursor.Current shows the level's cursor at once; OnMouseMove calls this method
      // again on every move.
      Cursor.Current = mNavigationAccelerationSteps[mNavigationAcceleration].mNavigationCursor;
    }

    /// <summary>
    /// Steps are fractions of the whole main range, so crossing the buffer takes the same number of
    /// ticks whatever its length. Example: 1,000,000,000 ns gives Forward steps of 100,000,
    /// 1,000,000, 10,000,000 and 100,000,000 ns per 200 ms tick. Because of integer division, a
    /// range under 10,000 ns leaves Forward1 at 0.
    /// </summary>
    private void CalculateNavigationAcceleratorIncrements()
    {
      long fullTimeRangeLength = MainBufferRangeNS;
      mNavigationAccelerationSteps[NavigationAcceleration.eForward1].mNavigationStepNS = fullTimeRangeLength / 10000;
      mNavigationAccelerationSteps[NavigationAcceleration.eForward2].mNavigationStepNS = fullTimeRangeLength / 1000;
      mNavigationAccelerationSteps[NavigationAcceleration.eForward3].mNavigationStepNS = fullTimeRangeLength / 100;
      mNavigationAccelerationSteps[NavigationAcceleration.eForward4].mNavigationStepNS = fullTimeRangeLength / 10;

      // Back steps are the exact negatives of the Forward steps.
      mNavigationAccelerationSteps[NavigationAcceleration.eBack1].mNavigationStepNS = -mNavigationAccelerationSteps[NavigationAcceleration.eForward1].mNavigationStepNS;
      mNavigationAccelerationSteps[NavigationAcceleration.eBack2].mNavigationStepNS = -mNavigationAccelerationSteps[NavigationAcceleration.eForward2].mNavigationStepNS;
      mNavigationAccelerationSteps[NavigationAcceleration.eBack3].mNavigationStepNS = -mNavigationAccelerationSteps[NavigationAcceleration.eForward3].mNavigationStepNS;
      mNavigationAccelerationSteps[NavigationAcceleration.eBack4].mNavigationStepNS = -mNavigationAccelerationSteps[NavigationAcceleration.eForward4].mNavigationStepNS;
    }

    private bool IsLocationWithinWorkingArea(Point location)
    {
      // Without a screen, the location counts as outside.
      Screen screen = Screen.FromControl(this);
      if(screen == null)
        return false;

      // The allowed sideways distance is one fifteenth of the working area in the cross direction.
      // Example: a 1920-pixel-wide working area allows |X| below 128 for a vertical strip.
      if(mOrientation == Orientation.Vertical)
        return Math.Abs(location.X) < (screen.WorkingArea.Width / 15);
      else
        return Math.Abs(location.Y) < (screen.WorkingArea.Height / 15);
    }

    private bool StartBufferNavigation(NavigationMode navigationMode, Point mouseLocation)
    {
      // The mode is cleared first, so every refused start leaves the control idle.
      mNavigationMode = NavigationMode.eNone;

      if(!mNavigationAllowed) return false;

      // PlainThumbNavigation has no accelerated mode, and Gradient has no track presses.
      if(mNavigatorStyle == NavigatorStyle.PlainThumbNavigation)
      {
        if(navigationMode == NavigationMode.eAccelerated)
          return false;
      }
      if(mNavigatorStyle == NavigatorStyle.Gradient)
      {
        if(navigationMode == NavigationMode.eMouseBottomTrack || navigationMode == NavigationMode.eMouseUpperTrack)
          return false;
      }

      // NavigationStarting handlers run only after the style checks pass, and may still cancel.
      CancelEventArgs ca = new CancelEventArgs();
      OnNavigationStarting(ca);
      if(ca.Cancel)
        return false;
      mNavigationMode = navigationMode;

      // The press coordinate along the strip is the reference for all later distances.
      mMouseNavigationStartPos = mOrientation == Orientation.Vertical ? mouseLocation.Y : mouseLocation.X;

      //Do some special handling of variables and different navigation modes
      if(mNavigationMode == NavigationMode.ePopup)
      {
        ShowPopupNavigator();
      }
      else
        if(mNavigationMode == NavigationMode.eAccelerated)
        {
          // Gradient starts the target at the thumb's track position, mapped to a newest time.
          // Other styles start at the thumb's centre in client coordinates, mapped through
          // ClientPosition2TimeNS.
          if(mNavigatorStyle == NavigatorStyle.Gradient)
          {
            mMouseNavigationMovePos = ThumbPosition;
            NavigationTargetNS = TrackPosition2TimeNS(mMouseNavigationMovePos);
          }
          else
          {
            mMouseNavigationMovePos = ThumbPosition + ThumbLength / 2;
            NavigationTargetNS = ClientPosition2TimeNS(mMouseNavigationMovePos);
          }
          mMouseNavigationOutOfWorkingArea = false;
          StartAcceleratedNavigation();
        }
        else
          if(mNavigationMode == NavigationMode.eMouseThumb)
          {
            mMouseNavigationPreviousMovePos = -1;
            mMouseNavigationMovePos = mMouseNavigationStartPos;
            mMouseNavigationOutOfWorkingArea = false;

            // PlainThumbNavigation starts with the view's oldest time, which is what the tooltip
            // shows before the first move.
            if(mNavigatorStyle == NavigatorStyle.PlainThumbNavigation)
              NavigationTargetNS = mViewBufferOldest_TimeStampNS;
          }
      return true;
    }

    /// <summary>
    /// Stops the buffer navigation
    /// </summary>
    private void StopBufferNavigation()
    {
      // Timer, tooltip and cursor are reset in every mode, including eNone.
      mNavigationTimer.Stop();
      mNavigationTooltip.Hide(this);
      Cursor.Current = Cursors.Default;

      NavigationResultArgs navArgs = null;
      if(mNavigationMode == NavigationMode.ePopup)
      {
        // The popup result is read from its content control; if the content is not a
        // DirectNavigationControl, the argument-less NavigationResultArgs is sent.
        DirectNavigationControl directCtrl = mDirectNavigatorPopup.Content as DirectNavigationControl;
        navArgs = directCtrl == null ? new NavigationResultArgs() : new NavigationResultArgs(directCtrl.Action, directCtrl.UserDefinedTime, directCtrl.TimeRange);
      }
      else
        if(mNavigationMode == NavigationMode.eAccelerated)
        {
          // Gradient commits the accelerated target locally as the view's newest time and moves
          // the thumb there; other styles leave the view unchanged here.
          if(mNavigatorStyle == NavigatorStyle.Gradient)
          {
            mViewBufferNewest_TimeStampNS = NavigationTargetNS;
            ThumbPosition = TimeNS2TrackPosition(mViewBufferNewest_TimeStampNS);
          }
          navArgs = mMouseNavigationOutOfWorkingArea ? new NavigationResultArgs() : new NavigationResultArgs(NavigationTargetNS);
        }
        else
          if(mNavigationMode == NavigationMode.eMouseThumb)
          {
            // distance is 0 when the drag left the working area, because OnMouseMove reset the
            // move position to the start.
            int distance = mMouseNavigationMovePos - mMouseNavigationStartPos;
            bool thumbDragWithoutDelta = false;
            if(mNavigatorStyle == NavigatorStyle.Gradient)
            {
              // Example for Gradient: a ThumbPosition of 50 dragged by 30 becomes 80 (bounded by
              // TrackLength), and that position's track time becomes both the target and the
              // view's newest time.
              ThumbPosition += distance;
              NavigationTargetNS = TrackPosition2TimeNS(ThumbPosition);
              mViewBufferNewest_TimeStampNS = NavigationTargetNS;
            }
            else
              if(mNavigatorStyle == NavigatorStyle.PlainThumbNavigation)
              {
                // A click on the thumb without movement sends the empty result instead of
                // navigating to the same place.
                if(distance == 0)
                  thumbDragWithoutDelta = true;
                else
                {
                  ThumbPosition += distance;
                  // At the far end the target is the main newest time minus the view range, so the
                  // view ends exactly at the newest time despite pixel rounding. Example: main
                  // 0..1000 ns with a range of 100 gives 900.
                  if(ThumbPosition == TrackLength)
                    NavigationTargetNS = mMainBufferNewest_TimeStampNS - ViewBufferRangeNS;
                  else
                    NavigationTargetNS = ClientPosition2TimeNS(ThumbPosition);

                  // The view keeps its range and moves so that it starts at the target.
                  mViewBufferOldest_TimeStampNS = NavigationTargetNS;
                  mViewBufferNewest_TimeStampNS = mViewBufferOldest_TimeStampNS + ViewBufferRangeNS;
                }
              }
            // In Plain style the target was already computed by MousePos2NavigationTarget during
            // the moves, so it is sent unchanged.
            navArgs = mMouseNavigationOutOfWorkingArea || thumbDragWithoutDelta ? new NavigationResultArgs() : new NavigationResultArgs(NavigationTargetNS);
          }
          else
            if(mNavigationMode == NavigationMode.eMouseBottomTrack)
            {
              // Track presses send only the option, with zero time arguments.
              navArgs = new NavigationResultArgs(NavigationOption.MoveForward50, 0, 0);
            }
            else
              if(mNavigationMode == NavigationMode.eMouseUpperTrack)
              {
                navArgs = new NavigationResultArgs(NavigationOption.MoveBack50, 0, 0);
              }
      // State is reset before the event is raised, so a handler sees the control idle and can
      // start or change navigation without this method overwriting it.
      mMouseNavigationMovePos = 0;
      mMouseNavigationStartPos = 0;
      mNavigationMode = NavigationMode.eNone;

      Invalidate();

      // Null only when no known mode was active, so a release with nothing in progress raises no
      // event.
      if(navArgs != null)
        OnNavigationStopped(navArgs);
    }

    private void StartAcceleratedNavigation()
    {
      // Acceleration starts at eNone, so ticks add 0 until the mouse leaves the 20-pixel dead
      // zone.
      mNavigationAcceleration = NavigationAcceleration.eNone;
      // Steps are recomputed at every start, so they follow the current main range.
      CalculateNavigationAcceleratorIncrements();

      mNavigationTimer.Start();
    }

    /// <summary>
    /// Shows the direct navigator popup
    /// </summary>
    private void ShowPopupNavigator()
    {
      bool shiftPanelVisible = false;
      bool reloadPanelVisible = false;
      bool rangePanelVisible = false;

      // Gradient shows none of the shift, reload or range panels; Plain shows shift and reload;
      // PlainThumbNavigation shows shift and range.
      if(mNavigatorStyle == NavigatorStyle.Plain)
      {
        shiftPanelVisible = true;
        reloadPanelVisible = true;
      }
      else
        if(mNavigatorStyle == NavigatorStyle.PlainThumbNavigation)
        {
          shiftPanelVisible = true;
          rangePanelVisible = true;
        }
      bool moveAllowed = true;
      // In PlainThumbNavigation the move options are enabled only when a thumb is drawn, that is,
      // when the view is smaller than the main buffer.
      if(mNavigatorStyle == NavigatorStyle.PlainThumbNavigation)
        moveAllowed = IsThumbRequired;

      DirectNavigationControl directCtrl = new DirectNavigationControl(shiftPanelVisible, reloadPanelVisible, rangePanelVisible, moveAllowed);
      directCtrl.DecimalPlaces = DecimalPlaces;
      directCtrl.NegativeNavigationTimePossible = mNegativeNavigationTimePossible;
      // The current view span is passed in, and StopBufferNavigation later reads the control's
      // TimeRange back.
      directCtrl.TimeRange = mViewBufferNewest_TimeStampNS - mViewBufferOldest_TimeStampNS;

      // The same popup gets a fresh content control on each opening and is shown at the cursor's
      // screen position.
      mDirectNavigatorPopup.AttachContent(directCtrl);
      mDirectNavigatorPopup.Show(this, Cursor.Position);
    }

    private void ShowNavigationTooltip(bool forceDisplay = false)
    {
      // Forcing is needed in accelerated navigation, where the target time changes every tick even
      // when its pixel position does not.
      if(mMouseNavigationPreviousMovePos != mMouseNavigationMovePos || forceDisplay)
      {
        mMouseNavigationPreviousMovePos = mMouseNavigationMovePos;
        int newPosX, newPosY;
        if(mOrientation == Orientation.Vertical)
        {
          // A vertical strip puts the tooltip just right of the control, raised by one menu height
          // and bounded to the strip; a horizontal strip puts it above the control at the move
          // position. Example: vertical, move position 100 and menu height 20 give y = 80.
          newPosX = Width + 2;
          newPosY = Helper.MinMax(0, mMouseNavigationMovePos - SystemInformation.MenuHeight, ClientLength - SystemInformation.MenuHeight);
        }
        else
        {
          newPosX = Helper.MinMax(0, mMouseNavigationMovePos, ClientLength);
          newPosY = -SystemInformation.MenuHeight - 2;
        }
        // A duration of int.MaxValue keeps the tooltip up until Hide is called from OnMouseMove or
        // StopBufferNavigation.
        mNavigationTooltip.Show(Helper.TimeNS2_String(NavigationTargetNS, true), this, newPosX, newPosY, int.MaxValue);
      }
    }

    #region Gui rendering methods

    /// <summary>
    /// Brushes are built on first request for each orientation and type, from the client size at
    /// that moment, and reused by every later paint; unknown types return null.
    /// </summary>
    private LinearGradientBrush GetBrushFromCache(BrushType type)
    {
      if(mOrientation == Orientation.Vertical)
      {
        if(!mVerticalBrushes.ContainsKey(type))
        {
          switch(type)
          {
            case BrushType.eBackgroundNormal:
              // The vertical background gradient runs across the strip's width; the horizontal one
              // runs across its height with the colours swapped.
              mVerticalBrushes.Add(BrushType.eBackgroundNormal, new LinearGradientBrush(ClientRectangle,
                                                                                        SystemColors.ControlLightLight,
                                                                                        SystemColors.GradientInactiveCaption,
                                                                                        LinearGradientMode.Horizontal));
              break;

            case BrushType.eBackgroundHot:
              mVerticalBrushes.Add(BrushType.eBackgroundHot, new LinearGradientBrush(ClientRectangle,
                                                                                     SystemColors.ControlLightLight,
                                                                                     SystemColors.GradientActiveCaption,
                                                                                     LinearGradientMode.Horizontal));
              break;

            case BrushType.eThumbNormal:
              // The thumb brush spans a client-sized rectangle narrowed by 2 pixels across the
              // thickness, so every thumb rectangle samples the same gradient wherever it sits.
              Rectangle rect = new Rectangle(1, 0, ClientSize.Width - 2, ClientSize.Height);
              mVerticalBrushes.Add(BrushType.eThumbNormal, new LinearGradientBrush(rect,
                                                                                   Color.White,
                                                                                   Color.NavajoWhite,
                                                                                   LinearGradientMode.Horizontal));
              break;

            default:
              return null;
          }
        }
        return mVerticalBrushes[type];
      }
      else
      {
        if(!mHorizontalBrushes.ContainsKey(type))
        {
          switch(type)
          {
            case BrushType.eBackgroundNormal:
              mHorizontalBrushes.Add(BrushType.eBackgroundNormal, new LinearGradientBrush(ClientRectangle,
                                                                                          SystemColors.GradientInactiveCaption,
                                                                                          SystemColors.ControlLightLight,
                                                                                          LinearGradientMode.Vertical));
              break;

            case BrushType.eBackgroundHot:
              mHorizontalBrushes.Add(BrushType.eBackgroundHot, new LinearGradientBrush(ClientRectangle,
                                                                                       SystemColors.GradientActiveCaption,
                                                                                       SystemColors.ControlLightLight,
                                                                                       LinearGradientMode.Vertical));
              break;

            case BrushType.eThumbNormal:
              Rectangle rect = new Rectangle(1, 0, ClientSize.Width, ClientSize.Height - 2);
              mHorizontalBrushes.Add(BrushType.eThumbNormal, new LinearGradientBrush(rect,
                                                                                     Color.NavajoWhite,
                                                                                     Color.White,
                                                                                     LinearGradientMode.Vertical));
              break;

            default:
              return null;
          }
        }
        return mHorizontalBrushes[type];
      }
    }

    /// <summary>
    /// Renders the main buffer outline
    /// </summary>
    /// <param name="g"></param>
    private void RenderMainBufferSize(Graphics g)
    {
      // ePressed has no brush of its own and is drawn like eHot.
      if(mDisplayMode == DisplayMode.eNormal)
        g.FillRectangle(GetBrushFromCache(BrushType.eBackgroundNormal), ClientRectangle);
      else
        g.FillRectangle(GetBrushFromCache(BrushType.eBackgroundHot), ClientRectangle);

      if(mOrientation == Orientation.Vertical)
      {
        int visibleSize = ClientSize.Width;
        // Two lines on the right edge and one on the left give the vertical strip its border; the
        // horizontal branch draws the same along the top and bottom.
        g.DrawLine(SystemPens.ControlLight, visibleSize - 2, 0, visibleSize - 2, ClientLength);
        g.DrawLine(SystemPens.ControlLightLight, visibleSize - 1, 0, visibleSize - 1, ClientLength);
        g.DrawLine(SystemPens.ControlLight, 0, 0, 0, ClientLength);
      }
      else
      {
        int visibleSize = ClientSize.Height;
        g.DrawLine(SystemPens.ControlLight, 0, 1, ClientLength, 1);
        g.DrawLine(SystemPens.ControlLightLight, 0, 0, ClientLength, 0);
        g.DrawLine(SystemPens.ControlLight, 0, visibleSize - 1, ClientLength, visibleSize - 1);
      }
    }

    /// <summary>
    /// Main method to render the view buffer (thumb)
    /// </summary>
    /// <param name="g"></param>
    private void RenderViewBufferThumb(Graphics g)
    {
      // Without navigation rights only the background and the text are drawn.
      if(!mNavigationAllowed)
        return;

      // When idle or in popup mode the thumb is drawn at its committed position;
      // PlainThumbNavigation hides it when IsThumbRequired is false.
      if(mNavigationMode == NavigationMode.eNone ||
        mNavigationMode == NavigationMode.ePopup)
      {
        if(mNavigatorStyle == NavigatorStyle.Gradient)
        {
          DrawGradientThumb(g, ThumbPosition);
        }
        else
          if(mNavigatorStyle == NavigatorStyle.Plain)
          {
            DrawFlatThumb(g, ThumbPosition);
          }
          else if(mNavigatorStyle == NavigatorStyle.PlainThumbNavigation && IsThumbRequired)
          {
            DrawFlatThumb(g, ThumbPosition);
          }
      }
      else
      {
        // During navigation the drawn thumb follows the live mouse distance without changing
        // ThumbPosition, which only StopBufferNavigation updates, on release.
        int dist = mMouseNavigationMovePos - mMouseNavigationStartPos;
        if(mNavigatorStyle == NavigatorStyle.Gradient)
        {
          // Accelerated Gradient navigation draws at the timer-driven track position; a drag draws
          // at the committed position plus the distance.
          if(mNavigationMode == NavigationMode.eAccelerated)
            DrawGradientThumb(g, mMouseNavigationMovePos);
          else
            DrawGradientThumb(g, ThumbPosition + dist);
          return;
        }
        else
          if(mNavigatorStyle == NavigatorStyle.Plain)
          {
            // Plain never moves its thumb while navigating; the bold line marks the target
            // instead.
            DrawFlatThumb(g, ThumbPosition);
            if(mNavigationMode == NavigationMode.eMouseThumb || mNavigationMode == NavigationMode.eAccelerated)
              DrawNavigationLine(g, mMouseNavigationMovePos);
          }
          else if(mNavigatorStyle == NavigatorStyle.PlainThumbNavigation && IsThumbRequired)
          {
            DrawFlatThumb(g, ThumbPosition + dist);
          }
      }
    }

    private void RenderBufferInfoText(Graphics g)
    {
      string info = BufferInfoText;
      if(string.IsNullOrEmpty(info))
      {
        if(mDisplayMainBufferOldestTimestamp)
          info = Helper.TimeNS2_String(mMainBufferOldest_TimeStampNS, false);
        else
          return;
      }

      if(mOrientation == Orientation.Vertical)
      {
        // After the -90 degree rotation the text reads bottom to top. With far alignment it ends
        // at the rotated origin, so an offset of minus one button height keeps it below the stop
        // button.
        int offset = mBtStopReload.Visible ? -mBtStopReload.Height : 0;
        mBufferInfoFormat.Alignment = StringAlignment.Far;
        mBufferInfoFormat.LineAlignment= StringAlignment.Near;
        g.RotateTransform(-90);
        g.DrawString(info, SystemFonts.DialogFont, SystemBrushes.InfoText, offset, 1, mBufferInfoFormat);
        // ResetTransform restores the identity transform, so later drawing on the same Graphics is
        // not rotated.
        g.ResetTransform();
      }
      else
      {
        // Horizontal strips draw the text unrotated from the left edge.
        mBufferInfoFormat.Alignment = StringAlignment.Near;
        mBufferInfoFormat.LineAlignment= StringAlignment.Near;
        g.DrawString(info, SystemFonts.DialogFont, SystemBrushes.InfoText, 0, 1, mBufferInfoFormat);
      }
    }

    private void DrawGradientThumb(Graphics g, int pos)
    {
      // Bounding the position means a drag or timer position past either end still draws a thumb
      // at the edge.
      pos = Helper.MinMax(0, pos, TrackLength - 1);
      Rectangle rect;
      LinearGradientMode mode;
      if(mOrientation == Orientation.Vertical)
      {
        mode = LinearGradientMode.Vertical;
        rect = new Rectangle(0, pos, ClientSize.Width - 2, ThumbLength);
      }
      else
      {
        mode = LinearGradientMode.Horizontal;
        rect = new Rectangle(pos, 1, ThumbLength, ClientSize.Height - 2);
      }
      // A new brush is built per call because its gradient must match the moving rectangle; it is
      // disposed right after the fill.
      LinearGradientBrush gradientBrush = new LinearGradientBrush(rect, Color.White, Color.Orange, mode);

      g.FillRectangle(gradientBrush, rect);
      gradientBrush.Dispose();

      // A single outer-pen line marks the bottom (vertical) or right (horizontal) edge of the
      // thumb.
      if(mOrientation == Orientation.Vertical)
        g.DrawLine(mThumbOuterPen, 0, rect.Bottom, ClientSize.Width - 3, rect.Bottom);
      else
        g.DrawLine(mThumbOuterPen, rect.Right, 2, rect.Right, ClientSize.Height - 1);
    }

    private void DrawFlatThumb(Graphics g, int pos)
    {
      // Unlike the gradient thumb, this fill uses the cached thumb brush, and the outline is drawn
      // twice: the outer pen on the rectangle, the inner pen one pixel inside it.
      pos = Helper.MinMax(0, pos, TrackLength - 1);
      Rectangle rect;
      if(mOrientation == Orientation.Vertical)
      {
        rect = new Rectangle(0, pos, ClientSize.Width - 2, ThumbLength);
      }
      else
      {
        rect = new Rectangle(pos, 1, ThumbLength, ClientSize.Height - 2);
      }

      g.FillRectangle(GetBrushFromCache(BrushType.eThumbNormal), rect);
      g.DrawRectangle(mThumbOuterPen, rect);
      rect.Inflate(-1, -1);
      g.DrawRectangle(mThumbInnerPen, rect);
    }

    private void DrawNavigationLine(Graphics g, int pos)
    {
      // The 3-pixel line is kept at least one pixel from each end of the strip.
      pos = Helper.MinMax(1, pos, ClientLength - 2);
      if(mOrientation == Orientation.Vertical)
      {
        g.DrawLine(mNavigatorBoldPen, 0, pos, base.ClientSize.Width - 1, pos);
      }
      else
      {
        g.DrawLine(mNavigatorBoldPen, pos, 1, pos, base.ClientSize.Height);
      }
    }

    private bool IsThumbRequired
    {
      get
      {
        // No thumb is needed when the view equals the whole main buffer or the main buffer has
        // zero length. ShowPopupNavigator also uses this to decide whether moving is allowed in
        // PlainThumbNavigation.
        if((mViewBufferNewest_TimeStampNS == mMainBufferNewest_TimeStampNS && mViewBufferOldest_TimeStampNS == mMainBufferOldest_TimeStampNS) ||
            mMainBufferNewest_TimeStampNS == mMainBufferOldest_TimeStampNS)
          return false;
        return true;
      }
    }
    #endregion Gui rendering methods

    #region Coordinate translation

    private enum HitTestResult
    {
      UpperLeftTrack,
      Thumb,
      BottomRightTrack
    }
    private HitTestResult HitTest(Point position)
    {
      int posToCheck = mOrientation == Orientation.Vertical ? position.Y : position.X;

      // Example: with the thumb at 50 and a length of 26, 0..49 is the upper/left track and 50..76
      // the thumb (both ends included). Everything else, including negative positions, is the
      // bottom/right track.
      if(posToCheck >= 0 && posToCheck < ThumbPosition)
        return HitTestResult.UpperLeftTrack;
      else
        if(posToCheck >= ThumbPosition && posToCheck <= ThumbPosition + ThumbLength)
          return HitTestResult.Thumb;
        else
          return HitTestResult.BottomRightTrack;
    }

    /// <summary>
    /// Track positions map the main range onto TrackLength (used by Gradient); client positions map
    /// it onto ClientLength (used by the other styles). Example: main 0..1000 ns, TrackLength 200
    /// and time 250 give (int)(200*0.25) = 50, with the cast truncating toward zero.
    /// </summary>
    private int TimeNS2TrackPosition(long timeNS)
    {
      return (int)(TrackLength * ((double)(timeNS - mMainBufferOldest_TimeStampNS) / MainBufferRangeNS));
    }

    private int TimeNS2ClientPosition(long timeNS)
    {
      return (int)(ClientLength * ((double)(timeNS - mMainBufferOldest_TimeStampNS) / MainBufferRangeNS));
    }

    /// <summary>
    /// Inverse of TimeNS2TrackPosition. Example: position 50 on a TrackLength of 200 with main
    /// 0..1000 ns gives 250.
    /// </summary>
    private long TrackPosition2TimeNS(int pos)
    {
      return (long)((double)pos / TrackLength * MainBufferRangeNS) + mMainBufferOldest_TimeStampNS;
    }

    private long ClientPosition2TimeNS(int pos)
    {
      return (long)((double)pos / ClientLength * MainBufferRangeNS) + mMainBufferOldest_TimeStampNS;
    }

    /// <summary>
    /// Calculates the navigation target depending on the mouse position
    /// </summary>
    private void MousePos2NavigationTarget()
    {
      // Only thumb drags compute a target here; accelerated targets come from the timer.
      if(mNavigationMode != NavigationMode.eMouseThumb) return;

      // Gradient and PlainThumbNavigation add the distance from the press point to the committed
      // thumb position. Plain uses the absolute mouse position, so its target lies where the
      // navigation line is drawn.
      if(mNavigatorStyle == NavigatorStyle.Gradient)
      {
        int distance = mMouseNavigationMovePos - mMouseNavigationStartPos;
        NavigationTargetNS = TrackPosition2TimeNS(ThumbPosition + distance);
      }
      else
        if(mNavigatorStyle == NavigatorStyle.Plain)
        {
          NavigationTargetNS = ClientPosition2TimeNS(mMouseNavigationMovePos);
        }
        else if(mNavigatorStyle == NavigatorStyle.PlainThumbNavigation)
        {
          int distance = mMouseNavigationMovePos - mMouseNavigationStartPos;
          int newValue = Helper.MinMax(0, ThumbPosition + distance, TrackLength);
          // Same end-of-track rule as in StopBufferNavigation, so the tooltip shows the time that
          // will be committed.
          if(newValue == TrackLength)
            NavigationTargetNS = mMainBufferNewest_TimeStampNS - ViewBufferRangeNS;
          else
            NavigationTargetNS = ClientPosition2TimeNS(newValue);
        }
    }

    #endregion Coordinate translation

    #region Private classes

    private enum BrushType
    {
      eBackgroundNormal,
      eBackgroundHot,
      eThumbNormal
    }

    private enum DisplayMode
    {
      eNormal,
      eHot,
      ePressed,
    }

    /// <summary>
    /// eNone means idle; every other value is set only by StartBufferNavigation and cleared by
    /// StopBufferNavigation.
    /// </summary>
    private enum NavigationMode
    {
      eNone,
      eMouseThumb,
      eMouseUpperTrack,
      eMouseBottomTrack,
      eAccelerated,
      ePopup
    }

    /// <summary>
    /// Back levels move toward older times and Forward levels toward newer ones; each level has its
    /// own entry in mNavigationAccelerationSteps.
    /// </summary>
    private enum NavigationAcceleration
    {
      eNone = 0,      // Do not navigate
      eBack4,         // Back in time 
      eBack3,         //   :             
      eBack2,         //   :             
      eBack1,         //   :             
      eForward1,      // Forward in time 
      eForward2,      //   :            
      eForward3,      //   :            
      eForward4       //   :            
    }
    /// <summary>
    /// The step field is mutable because CalculateNavigationAcceleratorIncrements rewrites it
    /// whenever accelerated navigation starts. The cursor is held here and disposed in
    /// DisposeResources.
    /// </summary>
    private class NavigationAccelerationStep
    {
      internal NavigationAccelerationStep(long navigationStepNS, Cursor cursor)
      {
        mNavigationStepNS = navigationStepNS;
        mNavigationCursor = cursor;
      }
      internal long mNavigationStepNS;
      internal Cursor mNavigationCursor;
    }
    #endregion Private classes

    #endregion Private members

    #region utilities / resources / misc

    #region Windows Form Designer generated code

    private System.ComponentModel.IContainer components = null;
    private BufferNavigatorUnfocusableButton mBtStopReload;
    /// <summary>
    /// Ticks every 200 ms while accelerated navigation runs, and stops itself otherwise.
    /// </summary>
    private System.Windows.Forms.Timer mNavigationTimer;
    private System.Windows.Forms.ToolTip mNavigationTooltip;
    /// <summary>
    /// Owner-drawn tooltip whose oldest and newest values are supplied by
    /// mViewBufferTooltip_QueryToolTipValues.
    /// </summary>
    private ViewBufferTooltip mViewBufferTooltip;

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.mNavigationTimer = new System.Windows.Forms.Timer(this.components);
      this.mNavigationTooltip = new System.Windows.Forms.ToolTip(this.components);
      this.mBtStopReload = new Vector.BufferNavigator.BufferNavigatorUnfocusableButton();
      this.mViewBufferTooltip = new ViewBufferTooltip();
      this.SuspendLayout();
      // 
      // mNavigationTimer
      // 
      this.mNavigationTimer.Interval = 200;
      this.mNavigationTimer.Tick += new System.EventHandler(this.mNavigationTimer_Tick);
      // 
      // mNavigationTooltip
      // 
      this.mNavigationTooltip.AutoPopDelay = 5000;
      this.mNavigationTooltip.InitialDelay = 0;
      this.mNavigationTooltip.ReshowDelay = 100;
      this.mNavigationTooltip.UseAnimation = false;
      this.mNavigationTooltip.UseFading = false;
      // 
      // mBtStopReload
      // 
      this.mBtStopReload.Anchor = AnchorStyles.Top | AnchorStyles.Left;
      this.mBtStopReload.FlatAppearance.BorderSize = 0;
      this.mBtStopReload.FlatStyle = FlatStyle.Flat;
      this.mBtStopReload.Image = Vector.BufferNavigator.Properties.Resources.Stop_Button;
      this.mBtStopReload.Location = new System.Drawing.Point(1, 1);
      this.mBtStopReload.Name = "mBtStopReload";
      this.mBtStopReload.Size = new System.Drawing.Size(16, 18);
      this.mBtStopReload.TabIndex = 0;
      this.mNavigationTooltip.SetToolTip(this.mBtStopReload, "test");
      this.mBtStopReload.UseVisualStyleBackColor = true;
      this.mBtStopReload.Visible = false;
      this.mBtStopReload.Click += new System.EventHandler(this.mBtStopReload_Click);
      // 
      // mViewBufferTooltip
      // 
      this.mViewBufferTooltip.AutoPopDelay = 5000;
      this.mViewBufferTooltip.InitialDelay = 500;
      this.mViewBufferTooltip.OwnerDraw = true;
      this.mViewBufferTooltip.ReshowDelay = 10;
      this.mViewBufferTooltip.ShowAlways = true;
      this.mViewBufferTooltip.QueryToolTipValues += new ViewBufferTooltip.ViewBufferToolTipEventHandler(this.mViewBufferTooltip_QueryToolTipValues);
      // 
      // NavigatorControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.mBtStopReload);
      this.DoubleBuffered = true;
      this.Name = "NavigatorControl";
      this.Size = new System.Drawing.Size(20, 262);
      this.mViewBufferTooltip.SetToolTip(this, "99:99:99");
      this.ResumeLayout(false);
    }
    #endregion Windows Form Designer generated code

    private void mViewBufferTooltip_QueryToolTipValues(object sender, ViewBufferToolTipEventArgs e)
    {
      // The cursor's screen position is converted to client coordinates, so the tooltip only
      // appears over the thumb.
      HitTestResult ht = HitTest(PointToClient(Cursor.Position));
      if(!mNavigationAllowed || ht != HitTestResult.Thumb)
      {
        e.Cancel = true; return;
      }

      // Gradient leaves the oldest value empty because that style places its thumb only by the
      // newest time.
      if(mNavigatorStyle == NavigatorStyle.Gradient)
      {
        e.OldestValue = "";
      }
      else
      {
        e.OldestValue = Helper.TimeNS2_String(mViewBufferOldest_TimeStampNS, false);
      }
      e.NewestValue = Helper.TimeNS2_String(mViewBufferNewest_TimeStampNS, false);
    }

    private void mNavigationTimer_Tick(object sender, EventArgs e)
    {
      // Each tick adds the current level's step, and the NavigationTargetNS setter keeps the
      // result inside the main range, so a fast level stops at the buffer's end. Example: a target
      // of 500,000,000 with eForward4 on a 1 s range reaches 600,000,000 after one tick.
      if(mNavigationMode == NavigationMode.eAccelerated)
      {
        NavigationTargetNS = NavigationTargetNS + mNavigationAccelerationSteps[mNavigationAcceleration].mNavigationStepNS;
        // The move position is recomputed in the style's own coordinates, so RenderViewBufferThumb
        // draws the Gradient thumb or the Plain line at the target.
        if(mNavigatorStyle == NavigatorStyle.Gradient)
          mMouseNavigationMovePos = TimeNS2TrackPosition(NavigationTargetNS);
        else
          mMouseNavigationMovePos = TimeNS2ClientPosition(NavigationTargetNS);
        ShowNavigationTooltip(true);
        Invalidate();
      }
      else
      {
        // The timer stops itself once accelerated navigation has ended by any path.
        mNavigationTimer.Stop();
      }
    }

    private void mDirectNavigatorPopup_Closed(object sender, ToolStripDropDownClosedEventArgs e)
    {
      // Closing the popup ends popup navigation and raises NavigationStopped with the popup's
      // result.
      StopBufferNavigation();
    }

    private void mBtStopReload_Click(object sender, EventArgs e)
    {
      // Forwards the click's arguments unchanged to StopButtonClicked subscribers.
      OnStopButtonClicked(e);
    }
    #endregion utilities / resources / misc
  }
}

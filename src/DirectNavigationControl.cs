/*
 * A popup panel that lets the user pick one navigation action and, where needed, a timestamp in
 * nanoseconds or a time range. The caller builds it with flags that drop optional panels and
 * disable navigation, sets TimeRange, and shows it; each time it becomes visible the pending
 * action resets to Cancel. Link clicks and Enter in a text box store the chosen action and close
 * the parent popup, after which the caller reads Action, UserDefinedTime and TimeRange. Two
 * timestamp boxes, one in seconds and one in day:hour:minute:second.ms, mirror each other through
 * one shared flag that stops their change handlers from feeding back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Vector.BufferNavigator.NavigationPopup;

namespace Vector.BufferNavigator
{
  /// <summary>
  /// The caller reads the result through Action, UserDefinedTime and TimeRange once the control has
  /// closed its parent popup.
  /// </summary>
  internal class DirectNavigationControl : UserControl
  {
    #region Fields

    // Return value
    private NavigationOption mNavigationResult;

    // Updated by this class
    private long mUserDefinedTimestampNS;

    // Updated by this class
    private long mTimeRangeNS;

    // Programatically update the navigation textboxed
    private bool mProgramaticValueUpdate;

    // Should we allow negative times?
    private bool mNegativeNavigationTimePossible;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label mLabel1;
    private System.Windows.Forms.LinkLabel mLLNavigateToOldest;
    private System.Windows.Forms.LinkLabel mLLNavigateToNewest;
    private System.Windows.Forms.Label mLabel2;
    private System.Windows.Forms.LinkLabel mLLNavigateUp;
    private System.Windows.Forms.LinkLabel mLLNavigateDown;
    private System.Windows.Forms.ToolTip mToolTip;
    /// <summary>
    /// Timestamp box in days:hours:minutes:seconds.milliseconds form; its text is parsed in
    /// mTBGoToTimestamp_EditValueChanged.
    /// </summary>
    private DevExpress.XtraEditors.TextEdit mTBGoToTimestamp;
    private System.Windows.Forms.Panel mPanelNavigateTo;
    private System.Windows.Forms.Panel mPanelShiftRange;
    private System.Windows.Forms.LinkLabel mLLReloadBufferContent;
    /// <summary>
    /// Timestamp box in seconds with decimals; DecimalPlaces sets its mask, e.g. 2 gives "f2", and
    /// it gets focus when the control becomes visible.
    /// </summary>
    private DevExpress.XtraEditors.TextEdit mTBGoToTimestampS;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Panel mPanelReload;
    private System.Windows.Forms.Panel mPanelTimeRange;
    /// <summary>
    /// Time range box in seconds; its KeyPress handler blocks a typed minus sign in every case.
    /// </summary>
    private DevExpress.XtraEditors.TextEdit mTBTimeRange;
    private System.Windows.Forms.Label label2;
    /// <summary>
    /// All three text boxes share this one error provider, and each validation clears it first, so
    /// after a validation at most one box shows an error icon.
    /// </summary>
    private System.Windows.Forms.ErrorProvider mTBGoToTimestampError;
    #endregion

    #region C-Tor
    /// <summary>
    /// The C-Tor
    /// </summary>
    /// <param name="shiftPanel">Shiftpanel visible?</param>
    /// <param name="reloadPanel">Reloadpanel visible?</param>
    /// <param name="rangePanel">Rangepanel visible?</param>
    /// <param name="moveAllowed">Can the user navigate?</param>
    internal DirectNavigationControl(bool shiftPanel, bool reloadPanel, bool rangePanel, bool moveAllowed)
    {
      // Create GUI
      InitializeComponent();

      // Adjust tabstop behaviour
      this.mTBGoToTimestamp.GotFocus += mTBGoToTimestamp_GotFocus;
      this.mTBGoToTimestampS.GotFocus += mTBGoToTimestampS_GotFocus;
      this.mTBTimeRange.GotFocus += mTBTimeRange_GotFocus;

      // Now based on the passed flags, disable stuff
      this.SuspendLayout();
      // Starts from the designer height and subtracts each removed panel, so removing only the
      // reload panel shrinks the control by exactly that panel's height.
      int height = this.Height;

      // If shiftPanel = false, we don't show the option to shift the buffer content
      if (shiftPanel == false)
      {
        // Disable shift visibility
        this.Controls.Remove(mPanelShiftRange);
        height -= mPanelShiftRange.Height;
      }

      // If reloadPanel = false, we don't show the option to reload the buffer
      if (reloadPanel == false)
      {
        // Disable reload visibility
        this.Controls.Remove(mPanelReload);
        height -= mPanelReload.Height;
      }

      // If rangePanel = false, we don't show the option to change the time range
      if (rangePanel == false)
      {
        // Disable range adjustment visibility
        this.Controls.Remove(mPanelTimeRange);
        height -= mPanelTimeRange.Height;
      }

      // Disable navigation?
      mTBGoToTimestamp.Enabled = moveAllowed;
      // moveAllowed covers only the two timestamp boxes and the four move links; the reload link
      // and the time range box stay enabled either way.
      mTBGoToTimestampS.Enabled = moveAllowed;
      mLLNavigateDown.Enabled = moveAllowed;
      mLLNavigateUp.Enabled = moveAllowed;
      mLLNavigateToNewest.Enabled = moveAllowed;
      mLLNavigateToOldest.Enabled = moveAllowed;

      // Width is kept; only the height changes to fit the panels that remain.
      this.Size = new System.Drawing.Size(this.Width, height);

      // We are done
      this.ResumeLayout(false);
    }
    #endregion

    #region Functions (public)

    /// <summary>
    /// If set to true, the control will allow negative time values to enable Configuration Mode in combination 
    /// with inlineplayback toolstrip element
    /// </summary>
    internal bool NegativeNavigationTimePossible
    {
      get { return mNegativeNavigationTimePossible; }
      // Both timestamp KeyPress handlers read this on every key, so a change takes effect even
      // while the control is shown.
      set { mNegativeNavigationTimePossible = value; }
    }

    /// <summary>
    /// The action to be taken by the caller (Move, Reload, Cancel, ...)
    /// </summary>
    internal NavigationOption Action { get { return mNavigationResult; } }

    /// <summary>
    /// The user defined time (some actions might require a time, e.g. MoveTo)
    /// </summary>
    internal long UserDefinedTime { get { return mUserDefinedTimestampNS; } }

    /// <summary>
    /// The decimal places we want to show, e.g. 2: 1.12
    /// </summary>
    internal int DecimalPlaces { set { this.mTBGoToTimestampS.Properties.Mask.EditMask = "f" + value; } }

    /// <summary>
    /// The time range we want to adjust
    /// </summary>
    internal long TimeRange { get { return mTimeRangeNS; } set { mTimeRangeNS = value; } }
    #endregion

    #region Events (override)
    /// <summary>
    /// Because the range box is filled from mTimeRangeNS here, TimeRange must be set before the
    /// control becomes visible for the value to appear.
    /// </summary>
    protected override void OnVisibleChanged(EventArgs e)
    {
      base.OnVisibleChanged(e);

      if (Visible == true)
      {
        // Update GUI
        UpdateTBTimeRange();

        // Resetting here means that closing the popup without a click or Enter reports Cancel
        // rather than the action chosen the last time it was shown.
        mNavigationResult = NavigationOption.Cancel;

        // Set focus
        this.ActiveControl = mTBGoToTimestampS;
        // The seconds box gets the caret as the control opens; its GotFocus handler then moves the
        // caret to the start.
        mTBGoToTimestampS.Focus();
      }
    }
    #endregion

    #region Events (click)
    /// <summary>
    /// Shared by all five link labels; the sender picks the action, and a sender matching none of
    /// them keeps the current action, which is Cancel after showing, before the popup closes.
    /// </summary>
    private void HyperLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      // Which link was clicked
      if (sender.Equals(mLLNavigateDown))
      {
        // Move down 50
        mNavigationResult = NavigationOption.MoveForward50;
      }
      else if (sender.Equals(mLLNavigateUp))
      {
        // Move up 50
        mNavigationResult = NavigationOption.MoveBack50;
      }
      else if (sender.Equals(mLLNavigateToNewest))
      {
        // Move to newest
        mNavigationResult = NavigationOption.MoveToNewest;
      }
      else if (sender.Equals(mLLNavigateToOldest))
      {
        // Move to oldest
        mNavigationResult = NavigationOption.MoveToOldest;
      }
      else if (sender.Equals(mLLReloadBufferContent))
      {
        // Reload buffer
        mNavigationResult = NavigationOption.Reload;
      }

      ClosePopup();
    }
    #endregion

    #region Events (got focus)
    private void mTBGoToTimestamp_GotFocus(object sender, EventArgs e)
    {
      // Select(0, 0) places the caret at position zero with an empty selection each time the box
      // gains focus.
      mTBGoToTimestamp.Select(0, 0);
    }

    private void mTBGoToTimestampS_GotFocus(object sender, EventArgs e)
    {
      mTBGoToTimestampS.Select(0, 0);
    }

    private void mTBTimeRange_GotFocus(object sender, EventArgs e)
    {
      mTBTimeRange.Select(0, 0);
    }
    #endregion

    #region Events (keypress)
    private void mTBGoToTimestamp_KeyPress(object sender, KeyPressEventArgs e)
    {
      // Marking the '-' key handled stops the box from inserting it, so a negative timestamp can
      // only be typed when NegativeNavigationTimePossible is true.
      if (mNegativeNavigationTimePossible == false && e.KeyChar == '-')
      {
        e.Handled = true;
      }
    }

    private void mTBGoToTimestampS_KeyPress(object sender, KeyPressEventArgs e)
    {
      if (mNegativeNavigationTimePossible == false && e.KeyChar == '-')
      {
        e.Handled = true;
      }
    }

    private void mTBTimeRange_KeyPress(object sender, KeyPressEventArgs e)
    {
      // The range box refuses a typed minus regardless of NegativeNavigationTimePossible.
      if (e.KeyChar == '-')
      {
        e.Handled = true;
      }
    }

    private void mTBGoToTimestamp_KeyUp(object sender, KeyEventArgs e)
    {
      // Check for enter key
      if (e.KeyCode == Keys.Return)
      {
        // Enter commits the value already held in mUserDefinedTimestampNS, since EditValueChanged
        // updates it on each edit.
        mNavigationResult = NavigationOption.MoveToTimestamp;
        ClosePopup();
      }
    }

    private void mTBGoToTimestampS_KeyUp(object sender, KeyEventArgs e)
    {
      // Check for enter key
      if (e.KeyCode == Keys.Return)
      {
        mNavigationResult = NavigationOption.MoveToTimestamp;
        ClosePopup();
      }
    }

    private void mTBTimeRange_KeyUp(object sender, KeyEventArgs e)
    {
      // Check for enter key
      if (e.KeyCode == Keys.Return)
      {
        // Enter reports AdjustRange with the value last stored by mTBTimeRange_EditValueChanged.
        mNavigationResult = NavigationOption.AdjustRange;
        ClosePopup();
      }
    }
    #endregion

    #region Events (valuechanged)
    private void mTBTimeRange_EditValueChanged(object sender, EventArgs e)
    {
      // Only react on manual changes
      if (mProgramaticValueUpdate)
      {
        // UpdateTB* methods raise mProgramaticValueUpdate, so only user edits reach the conversion
        // below.
        return;
      }

      // A null, non-string or empty EditValue leaves mTimeRangeNS unchanged.
      string userInput = mTBTimeRange.EditValue as string;
      if (string.IsNullOrEmpty(userInput) == false)
      {
        // The text is parsed with the invariant culture, so '.' is the decimal separator; e.g.
        // "2.5" becomes 2,500,000,000 ns through ValidateAndSetTimeS.
        this.mTimeRangeNS = ValidateAndSetTimeS(Convert.ToDouble(userInput, CultureInfo.InvariantCulture), mTBTimeRange);
      }
    }

    private void mTBGoToTimestampS_EditValueChanged(object sender, EventArgs e)
    {
      // Only react on manual changes
      if (mProgramaticValueUpdate)
      {
        return;
      }

      string userInput = mTBGoToTimestampS.EditValue as string;
      if (string.IsNullOrEmpty(userInput) == false)
      {
        // Stores the seconds value as nanoseconds, then rewrites the day/time box from it; the
        // flag raised there keeps that box from parsing its new text back.
        this.mUserDefinedTimestampNS = ValidateAndSetTimeS(Convert.ToDouble(userInput, CultureInfo.InvariantCulture), this.mTBGoToTimestampS);

        // Update mTBGoToTimestamp
        UpdateTBGoToTimestamp();
      }
    }

    private void mTBGoToTimestamp_EditValueChanged(object sender, EventArgs e)
    {
      // Only react on manual changes
      if (mProgramaticValueUpdate)
      {
        return;
      }

      bool isNegative = false;
      string userInput = mTBGoToTimestamp.EditValue as string;

      // Which format?
      if (string.IsNullOrEmpty(userInput) == false)
      {
        // Got an negative input
        if (userInput[0] == '-')
        {
          isNegative = true;
          // The leading minus is removed before splitting and reapplied to the summed
          // milliseconds, so it negates the whole value rather than only the day part.
          userInput = userInput.Substring(1, userInput.Length - 1);
        }

        // H:M:S:MS
        string[] splitString = userInput.Split(':', ',', '.');
        // Exactly five parts, split on ':', ',' or '.', are required; any other count leaves the
        // stored timestamp unchanged, and empty parts count as zero.
        if (splitString.Length == 5)
        {
          // Calculate the timestamp
          long timestampMS = string.IsNullOrEmpty(splitString[4]) ? 0 : Convert.ToInt64(splitString[4]);
          // Example: "1:02:03:04.005" sums 5 + 4,000 + 180,000 + 7,200,000 + 86,400,000 =
          // 93,784,005 ms; the last part is added as whole milliseconds, matching the three digits
          // UpdateTBGoToTimestamp writes.
          timestampMS += string.IsNullOrEmpty(splitString[3]) ? 0 : (Convert.ToInt64(splitString[3]) * 1000);
          timestampMS += string.IsNullOrEmpty(splitString[2]) ? 0 : (Convert.ToInt64(splitString[2]) * 60000);
          timestampMS += string.IsNullOrEmpty(splitString[1]) ? 0 : (Convert.ToInt64(splitString[1]) * 3600000);
          timestampMS += string.IsNullOrEmpty(splitString[0]) ? 0 : (Convert.ToInt64(splitString[0]) * 86400000);

          // Check if oue input indicates a negative timestamp
          if (isNegative == true)
          {
            timestampMS *= -1;
          }

          // Store the validated user defined value
          this.mUserDefinedTimestampNS = ValidateAndSetTimeMS(timestampMS, this.mTBGoToTimestamp);

          // Update mTBGoToTimestampS
          UpdateTBGoToTimestampS();
        }
      }
    }
    #endregion

    #region Functions (private)
    /// <summary>
    /// Close the parent popup
    /// </summary>
    private void ClosePopup()
    {
      // Only a parent of type PopupControl is closed; in any other host the action is stored but
      // nothing closes.
      PopupControl popup = this.Parent as PopupControl;
      if (popup != null)
      {
        popup.Close();
      }
    }

    /// <summary>
    /// Display the current range in the GUI
    /// </summary>
    private void UpdateTBTimeRange()
    {
      // The flag is raised around the assignment so mTBTimeRange_EditValueChanged ignores it; e.g.
      // 1,500,000,000 ns is shown as "1.5".
      this.mProgramaticValueUpdate = true;
      mTBTimeRange.EditValue = (this.mTimeRangeNS / Math.Pow(10, 9)).ToString(CultureInfo.InvariantCulture);
      this.mProgramaticValueUpdate = false;
    }

    /// <summary>
    /// Display the current timestamp in the GUI
    /// </summary>
    private void UpdateTBGoToTimestampS()
    {
      this.mProgramaticValueUpdate = true;
      // Seconds are written with the invariant culture to match the invariant parse in
      // mTBGoToTimestampS_EditValueChanged.
      mTBGoToTimestampS.EditValue = (this.mUserDefinedTimestampNS / Math.Pow(10, 9)).ToString(CultureInfo.InvariantCulture);
      this.mProgramaticValueUpdate = false;
    }

    /// <summary>
    /// Display the current timestamp in the GUI
    /// </summary>
    private void UpdateTBGoToTimestamp()
    {
      this.mProgramaticValueUpdate = true;
      // With milliseconds, TimeNS2_String yields d:hh:mm:ss.fff, which splits into the five parts
      // mTBGoToTimestamp_EditValueChanged expects.
      mTBGoToTimestamp.EditValue = Helper.TimeNS2_String(this.mUserDefinedTimestampNS, true);
      this.mProgramaticValueUpdate = false;
    }

    /// <summary>
    /// Function will take the calculated value (timeS) and check if an overflow appears.
    /// If needed it is corrected and an error message is displayed to inform the user about it.
    /// </summary>
    /// <param name="timeS">Timestamp in s with decimal places</param>
    /// <param name="control">The control on which the error provider will show the tooltip</param>
    private long ValidateAndSetTimeS(double timeS, Control control)
    {
      // Converts seconds to milliseconds; nanosecond scaling and the range check happen in
      // ValidateAndSetTimeMS.
      return ValidateAndSetTimeMS(timeS * Math.Pow(10, 3), control);
    }

    /// <summary>
    /// Function will take the calculated value (timeMS) and check if an overflow appears.
    /// If needed it is corrected and an error message is displayed to inform the user about it.
    /// </summary>
    /// <param name="timeMS">Timestamp in ms with decimal places</param>
    /// <param name="control">The control on which the error provider will show the tooltip</param>
    private long ValidateAndSetTimeMS(double timeMS, Control control)
    {
      // Kept as a double so values outside the long range are detected before the cast to long.
      double timeNS = timeMS * Math.Pow(10, 6);

      // The error needs to be cleared
      mTBGoToTimestampError.Clear();

      // Default return value
      long returnValue;

      // Init
      bool errorOccured = false;
      String errorMessage = String.Empty;

      // Check cross over
      if (timeNS <= long.MinValue)
      {
        // Clamped values are still returned and stored by the callers, with the resource message
        // shown beside the box.
        returnValue = long.MinValue;
        errorMessage = ResourcesNavigationPopup.NavigationTimeRangeMin;
        errorOccured = true;
      }
      else if (timeNS >= long.MaxValue)
      {
        // long.MaxValue converts to the double 2^63, so this test catches every value too large
        // for a long.
        returnValue = long.MaxValue;
        errorMessage = ResourcesNavigationPopup.NavigationTimeRangeMax;
        errorOccured = true;
      }
      else
      {
        // In range, the cast drops any fraction of a nanosecond, rounding toward zero.
        returnValue = (long)timeNS;
      }

      if (errorOccured == true && string.IsNullOrEmpty(errorMessage) == false)
      {
        // The icon sits left of the given box and stays until the next validation clears the
        // provider.
        mTBGoToTimestampError.SetIconAlignment(control, ErrorIconAlignment.MiddleLeft);
        mTBGoToTimestampError.SetError(control, errorMessage);
      }

      return returnValue;
    }
    #endregion

    #region Generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      // components owns the tooltip and error provider created in InitializeComponent.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DirectNavigationControl));
      this.mLabel1 = new System.Windows.Forms.Label();
      this.mLLNavigateToOldest = new System.Windows.Forms.LinkLabel();
      this.mLLNavigateToNewest = new System.Windows.Forms.LinkLabel();
      this.mLabel2 = new System.Windows.Forms.Label();
      this.mLLNavigateUp = new System.Windows.Forms.LinkLabel();
      this.mLLNavigateDown = new System.Windows.Forms.LinkLabel();
      this.mToolTip = new System.Windows.Forms.ToolTip(this.components);
      this.mTBGoToTimestamp = new DevExpress.XtraEditors.TextEdit();
      this.mPanelNavigateTo = new System.Windows.Forms.Panel();
      this.label1 = new System.Windows.Forms.Label();
      this.mTBGoToTimestampS = new DevExpress.XtraEditors.TextEdit();
      this.mPanelShiftRange = new System.Windows.Forms.Panel();
      this.mLLReloadBufferContent = new System.Windows.Forms.LinkLabel();
      this.mPanelReload = new System.Windows.Forms.Panel();
      this.mPanelTimeRange = new System.Windows.Forms.Panel();
      this.mTBTimeRange = new DevExpress.XtraEditors.TextEdit();
      this.label2 = new System.Windows.Forms.Label();
      this.mTBGoToTimestampError = new System.Windows.Forms.ErrorProvider(this.components);
      ((System.ComponentModel.ISupportInitialize)(this.mTBGoToTimestamp.Properties)).BeginInit();
      this.mPanelNavigateTo.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.mTBGoToTimestampS.Properties)).BeginInit();
      this.mPanelShiftRange.SuspendLayout();
      this.mPanelReload.SuspendLayout();
      this.mPanelTimeRange.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.mTBTimeRange.Properties)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.mTBGoToTimestampError)).BeginInit();
      this.SuspendLayout();
      // 
      // mLabel1
      // 
      resources.ApplyResources(this.mLabel1, "mLabel1");
      this.mLabel1.Name = "mLabel1";
      this.mLabel1.UseCompatibleTextRendering = true;
      // 
      // mLLNavigateToOldest
      // 
      resources.ApplyResources(this.mLLNavigateToOldest, "mLLNavigateToOldest");
      this.mLLNavigateToOldest.Name = "mLLNavigateToOldest";
      this.mLLNavigateToOldest.TabStop = true;
      this.mLLNavigateToOldest.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.HyperLink_LinkClicked);
      // 
      // mLLNavigateToNewest
      // 
      resources.ApplyResources(this.mLLNavigateToNewest, "mLLNavigateToNewest");
      this.mLLNavigateToNewest.Name = "mLLNavigateToNewest";
      this.mLLNavigateToNewest.TabStop = true;
      this.mLLNavigateToNewest.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.HyperLink_LinkClicked);
      // 
      // mLabel2
      // 
      resources.ApplyResources(this.mLabel2, "mLabel2");
      this.mLabel2.Name = "mLabel2";
      this.mLabel2.UseCompatibleTextRendering = true;
      // 
      // mLLNavigateUp
      // 
      resources.ApplyResources(this.mLLNavigateUp, "mLLNavigateUp");
      this.mLLNavigateUp.Name = "mLLNavigateUp";
      this.mLLNavigateUp.TabStop = true;
      this.mLLNavigateUp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.HyperLink_LinkClicked);
      // 
      // mLLNavigateDown
      // 
      resources.ApplyResources(this.mLLNavigateDown, "mLLNavigateDown");
      this.mLLNavigateDown.Name = "mLLNavigateDown";
      this.mLLNavigateDown.TabStop = true;
      this.mLLNavigateDown.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.HyperLink_LinkClicked);
      // 
      // mTBGoToTimestamp
      // 
      resources.ApplyResources(this.mTBGoToTimestamp, "mTBGoToTimestamp");
      this.mTBGoToTimestamp.Name = "mTBGoToTimestamp";
      this.mTBGoToTimestamp.Properties.Appearance.Options.UseTextOptions = true;
      this.mTBGoToTimestamp.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.mTBGoToTimestamp.Properties.AppearanceFocused.Options.UseTextOptions = true;
      this.mTBGoToTimestamp.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.mTBGoToTimestamp.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
      this.mTBGoToTimestamp.Properties.LookAndFeel.UseWindowsXPTheme = true;
      this.mTBGoToTimestamp.Properties.Mask.EditMask = resources.GetString("mTBGoToTimestamp.Properties.Mask.EditMask");
      this.mTBGoToTimestamp.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("mTBGoToTimestamp.Properties.Mask.MaskType")));
      this.mTBGoToTimestamp.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("mTBGoToTimestamp.Properties.Mask.UseMaskAsDisplayFormat")));
      this.mTBGoToTimestamp.Properties.NullText = resources.GetString("mTBGoToTimestamp.Properties.NullText");
      this.mTBGoToTimestamp.Properties.ValidateOnEnterKey = true;
      this.mTBGoToTimestamp.EditValueChanged += new System.EventHandler(this.mTBGoToTimestamp_EditValueChanged);
      this.mTBGoToTimestamp.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.mTBGoToTimestamp_KeyPress);
      this.mTBGoToTimestamp.KeyUp += new System.Windows.Forms.KeyEventHandler(this.mTBGoToTimestamp_KeyUp);
      // 
      // mPanelNavigateTo
      // 
      this.mPanelNavigateTo.BackColor = System.Drawing.SystemColors.Window;
      this.mPanelNavigateTo.Controls.Add(this.label1);
      this.mPanelNavigateTo.Controls.Add(this.mTBGoToTimestampS);
      this.mPanelNavigateTo.Controls.Add(this.mLabel1);
      this.mPanelNavigateTo.Controls.Add(this.mTBGoToTimestamp);
      this.mPanelNavigateTo.Controls.Add(this.mLLNavigateToOldest);
      this.mPanelNavigateTo.Controls.Add(this.mLLNavigateToNewest);
      resources.ApplyResources(this.mPanelNavigateTo, "mPanelNavigateTo");
      this.mPanelNavigateTo.Name = "mPanelNavigateTo";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      this.label1.UseCompatibleTextRendering = true;
      // 
      // mTBGoToTimestampS
      // 
      resources.ApplyResources(this.mTBGoToTimestampS, "mTBGoToTimestampS");
      this.mTBGoToTimestampS.Name = "mTBGoToTimestampS";
      this.mTBGoToTimestampS.Properties.Appearance.Options.UseTextOptions = true;
      this.mTBGoToTimestampS.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.mTBGoToTimestampS.Properties.AppearanceFocused.Options.UseTextOptions = true;
      this.mTBGoToTimestampS.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.mTBGoToTimestampS.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
      this.mTBGoToTimestampS.Properties.LookAndFeel.UseWindowsXPTheme = true;
      this.mTBGoToTimestampS.Properties.Mask.EditMask = resources.GetString("mTBGoToTimestampS.Properties.Mask.EditMask");
      this.mTBGoToTimestampS.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("mTBGoToTimestampS.Properties.Mask.MaskType")));
      this.mTBGoToTimestampS.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("mTBGoToTimestampS.Properties.Mask.UseMaskAsDisplayFormat")));
      this.mTBGoToTimestampS.Properties.ValidateOnEnterKey = true;
      this.mTBGoToTimestampS.EditValueChanged += new System.EventHandler(this.mTBGoToTimestampS_EditValueChanged);
      this.mTBGoToTimestampS.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.mTBGoToTimestampS_KeyPress);
      this.mTBGoToTimestampS.KeyUp += new System.Windows.Forms.KeyEventHandler(this.mTBGoToTimestampS_KeyUp);
      // 
      // mPanelShiftRange
      // 
      this.mPanelShiftRange.BackColor = System.Drawing.SystemColors.Window;
      this.mPanelShiftRange.Controls.Add(this.mLabel2);
      this.mPanelShiftRange.Controls.Add(this.mLLNavigateUp);
      this.mPanelShiftRange.Controls.Add(this.mLLNavigateDown);
      resources.ApplyResources(this.mPanelShiftRange, "mPanelShiftRange");
      this.mPanelShiftRange.Name = "mPanelShiftRange";
      // 
      // mLLReloadBufferContent
      // 
      resources.ApplyResources(this.mLLReloadBufferContent, "mLLReloadBufferContent");
      this.mLLReloadBufferContent.Name = "mLLReloadBufferContent";
      this.mLLReloadBufferContent.TabStop = true;
      this.mLLReloadBufferContent.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.HyperLink_LinkClicked);
      // 
      // mPanelReload
      // 
      this.mPanelReload.BackColor = System.Drawing.SystemColors.Window;
      this.mPanelReload.Controls.Add(this.mLLReloadBufferContent);
      resources.ApplyResources(this.mPanelReload, "mPanelReload");
      this.mPanelReload.Name = "mPanelReload";
      // 
      // mPanelTimeRange
      // 
      this.mPanelTimeRange.BackColor = System.Drawing.SystemColors.Window;
      this.mPanelTimeRange.Controls.Add(this.mTBTimeRange);
      this.mPanelTimeRange.Controls.Add(this.label2);
      resources.ApplyResources(this.mPanelTimeRange, "mPanelTimeRange");
      this.mPanelTimeRange.Name = "mPanelTimeRange";
      // 
      // mTBTimeRange
      // 
      resources.ApplyResources(this.mTBTimeRange, "mTBTimeRange");
      this.mTBTimeRange.Name = "mTBTimeRange";
      this.mTBTimeRange.Properties.Appearance.Options.UseTextOptions = true;
      this.mTBTimeRange.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.mTBTimeRange.Properties.AppearanceFocused.Options.UseTextOptions = true;
      this.mTBTimeRange.Properties.AppearanceFocused.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.mTBTimeRange.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
      this.mTBTimeRange.Properties.LookAndFeel.UseWindowsXPTheme = true;
      this.mTBTimeRange.Properties.Mask.EditMask = resources.GetString("mTBTimeRange.Properties.Mask.EditMask");
      this.mTBTimeRange.Properties.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("mTBTimeRange.Properties.Mask.MaskType")));
      this.mTBTimeRange.Properties.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("mTBTimeRange.Properties.Mask.UseMaskAsDisplayFormat")));
      this.mTBTimeRange.Properties.ValidateOnEnterKey = true;
      this.mTBTimeRange.EditValueChanged += new System.EventHandler(this.mTBTimeRange_EditValueChanged);
      this.mTBTimeRange.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.mTBTimeRange_KeyPress);
      this.mTBTimeRange.KeyUp += new System.Windows.Forms.KeyEventHandler(this.mTBTimeRange_KeyUp);
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      this.label2.UseCompatibleTextRendering = true;
      // 
      // mTBGoToTimestampError
      // 
      this.mTBGoToTimestampError.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
      this.mTBGoToTimestampError.ContainerControl = this;
      // 
      // DirectNavigationControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
      this.BackColor = System.Drawing.SystemColors.Control;
      this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.Controls.Add(this.mPanelTimeRange);
      this.Controls.Add(this.mPanelReload);
      this.Controls.Add(this.mPanelShiftRange);
      this.Controls.Add(this.mPanelNavigateTo);
      this.Name = "DirectNavigationControl";
      ((System.ComponentModel.ISupportInitialize)(this.mTBGoToTimestamp.Properties)).EndInit();
      this.mPanelNavigateTo.ResumeLayout(false);
      this.mPanelNavigateTo.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.mTBGoToTimestampS.Properties)).EndInit();
      this.mPanelShiftRange.ResumeLayout(false);
      this.mPanelShiftRange.PerformLayout();
      this.mPanelReload.ResumeLayout(false);
      this.mPanelReload.PerformLayout();
      this.mPanelTimeRange.ResumeLayout(false);
      this.mPanelTimeRange.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.mTBTimeRange.Properties)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.mTBGoToTimestampError)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    #endregion
  }
}

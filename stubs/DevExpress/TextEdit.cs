// Stand-in for DevExpress's TextEdit (no registry here serves DevExpress): a TextBox whose EditValue
// takes the typed text only when the whole text is valid for its mask. Only the members that
// DirectNavigationControl uses are here.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DevExpress.Utils
{
  public enum HorzAlignment
  {
    Center
  }
}

namespace DevExpress.XtraEditors.Mask
{
  public enum MaskType
  {
    Numeric,
    RegEx
  }

  public class MaskProperties
  {
    public string EditMask { get; set; }
    public MaskType MaskType { get; set; }
    public bool UseMaskAsDisplayFormat { get; set; }

    /// <summary>
    /// Numeric: a number in the invariant culture; RegEx: the whole text matches EditMask.
    /// </summary>
    internal bool IsValid(string text)
    {
      if (MaskType == MaskType.RegEx)
      {
        return Regex.IsMatch(text, "^(?:" + EditMask + ")$");
      }
      double number;
      return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
    }
  }
}

namespace DevExpress.XtraEditors
{
  public class TextOptions
  {
    public Utils.HorzAlignment HAlignment { get; set; }
  }

  public class AppearanceOptions
  {
    public bool UseTextOptions { get; set; }
  }

  public class Appearance
  {
    public readonly AppearanceOptions Options = new AppearanceOptions();
    public readonly TextOptions TextOptions = new TextOptions();
  }

  public class LookAndFeel
  {
    public bool UseDefaultLookAndFeel { get; set; }
    public bool UseWindowsXPTheme { get; set; }
  }

  public class TextEditProperties : ISupportInitialize
  {
    public readonly Appearance Appearance = new Appearance();
    public readonly Appearance AppearanceFocused = new Appearance();
    public readonly LookAndFeel LookAndFeel = new LookAndFeel();
    public readonly Mask.MaskProperties Mask = new Mask.MaskProperties();
    public string NullText { get; set; }
    public bool ValidateOnEnterKey { get; set; }

    public void BeginInit() { }
    public void EndInit() { }
  }

  public class TextEdit : TextBox
  {
    private object mEditValue;

    public readonly TextEditProperties Properties = new TextEditProperties();

    public event EventHandler EditValueChanged;

    /// <summary>
    /// The last valid value; setting it shows it as the text and raises EditValueChanged.
    /// </summary>
    public object EditValue
    {
      get { return mEditValue; }
      set
      {
        if (Equals(mEditValue, value))
        {
          return;
        }
        mEditValue = value;
        Text = Convert.ToString(value, CultureInfo.InvariantCulture);
        if (EditValueChanged != null)
        {
          EditValueChanged(this, EventArgs.Empty);
        }
      }
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);
      if (Properties.Mask.IsValid(Text))
      {
        EditValue = Text;
      }
    }
  }
}

using System;
using Autodesk.Revit.GeneratedUi.Framework.Automation;

namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel
{
  /// <summary>
  /// A simple UI including static text and truncation/multiple-line options.
  /// </summary>
  public class StaticText : Item
  {
    #region Private fields

    private TruncationType _truncationType;
    /// <summary>
    /// 0 means text is never truncated by line count.
    /// </summary>
    private int _maxLineCount;
    private string _text = string.Empty;

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="StaticText" /> class.
    /// </summary>
    /// <param name="text">The text of the item.</param>
    public StaticText(string text)
    {
      // Assigned through the property, so a null argument is stored as given.
      Text = text;
    }

    /// <summary>
    /// Gets or sets an enumeration value specifying how to truncate overflowing text.
    /// </summary>
    public TruncationType TruncationType
    {
      get => _truncationType;
      set
      {
        if (_truncationType != value)
        {
          _truncationType = value;
          NotifyPropertyChanged();
        }
      }
    }

    /// <summary>
    /// Gets or sets the maximum number of text lines before overflowing text is truncated.
    /// </summary>
    /// <remarks>
    /// The default value is 0, which will not truncate.
    /// </remarks>
    public int MaxLineCount
    {
      get => _maxLineCount;
      set
      {
        if (_maxLineCount != value)
        {
          _maxLineCount = value;
          NotifyPropertyChanged();
        }
      }
    }

    /// <summary>
    /// Gets or sets text.
    /// </summary>
    /// <remarks>
    /// Setting this property to string.Empty will show a blank. Setting this property to null will
    /// show the current string version of the item (via the ToString() method), so it is recommended
    /// to set items to string.Empty if you specifically do not want a label to show.
    /// </remarks>
    public string Text
    {
      get => _text;
      set
      {
        if (_text != value)
        {
          _text = value;
          NotifyPropertyChanged();
        }
      }
    }

    public override string ToString()
    {
      // Whitespace-only Text falls back to the base display text.
      return !string.IsNullOrWhiteSpace(Text) ? Text : base.ToString()!;
    }

    /// <inheritdoc />
    protected sealed override Type GetKnownType()
    {
      return typeof(StaticText);
    }
  }
}

/*
 * Holds the drawing data for a vector icon item: a path string, a fill colour and a stretch mode.
 * Each setter raises a property-change notification only when the new value differs from the
 * stored one.
 */
using System;
using System.Drawing;
using Autodesk.Revit.GeneratedUi.Framework.Automation;

namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel
{
  /// <summary>
  /// Class that wraps a vector icon.
  /// </summary>
  public class Icon : Item
  {
    private string _path;
    /// <summary>
    /// Fill starts as black, so an icon whose Fill is never set still has a colour.
    /// </summary>
    private Color _fill = Color.Black;
    private StretchMode _stretch;

    /// <inheritdoc />
    public string Path
    {
      get => _path;
      set
      {
        if (_path != value)
        {
          _path = value;
          NotifyPropertyChanged();
        }
      }
    }

    /// <inheritdoc />
    public Color Fill
    {
      get => _fill;
      set
      {
        if (_fill != value)
        {
          _fill = value;
          NotifyPropertyChanged();
        }
      }
    }

    /// <inheritdoc />
    public StretchMode Stretch
    {
      get => _stretch;
      set
      {
        if (_stretch != value)
        {
          _stretch = value;
          NotifyPropertyChanged();
        }
      }
    }

    /// <inheritdoc />
    protected override Type GetKnownType()
    {
      return typeof(Icon);
    }
  }
}

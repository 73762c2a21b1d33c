/*
 * Holds what an image item shows: a source object, a stretch mode and an integer resource id. Each
 * setter returns early on an unchanged value, so bindings are notified only on real changes.
 */
using System;
using System.Drawing;
using Autodesk.Revit.GeneratedUi.Framework.Automation;

namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel
{
  /// <summary>
  /// Class that wraps images.
  /// </summary>
  public class Image : Item
  {
    #region Private fields

    private object? _source;
    private StretchMode _stretch;
    /// <summary>
    /// The resource id starts at -1 rather than 0; this class only stores it.
    /// </summary>
    private int m_resourceId = -1;

    #endregion

    /// <inheritdoc />
    public object? Source
    {
      get => _source;
      set
      {
        // Source is typed object, so this compares references, and a different but equal-looking
        // object counts as a change.
        if (value == _source)
        {
          return;
        }

        _source = value;
        NotifyPropertyChanged();
      }
    }

    /// <inheritdoc />
    public StretchMode Stretch
    {
      get => _stretch;
      set
      {
        if (value == _stretch)
        {
          return;
        }

        _stretch = value;
        NotifyPropertyChanged();
      }
    }

    /// <inheritdoc />
    public int ResourceId
    {
      get => m_resourceId;
      set
      {
        if (m_resourceId == value)
        {
          return;
        }

        m_resourceId = value;
        NotifyPropertyChanged();
      }
    }

    /// <inheritdoc />
    protected sealed override Type GetKnownType()
    {
      return typeof(Image);
    }
  }
}

using System;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using Autodesk.Revit.GeneratedUi.Framework.Automation;
using Autodesk.Revit.GeneratedUi.Framework.DialogModel;

namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel
{
  /// <summary>
  /// The base type of layout UI.
  /// </summary>
  public abstract class Layout : Item
  {
    private bool _isSharedSizeScope;
    /// <summary>
    /// New layouts start at medium spacing rather than the enum's default member.
    /// </summary>
    private Spacing _spacing = Spacing.Medium;

    /// <summary>
    /// Gets or sets a value indicating whether the layout uses shared sizing.
    /// </summary>
    public bool IsSharedSizeScope
    {
      get => _isSharedSizeScope;
      set
      {
        if (_isSharedSizeScope != value)
        {
          _isSharedSizeScope = value;
          NotifyPropertyChanged();
        }
      }
    }

    /// <summary>
    /// Gets or sets spacing.
    /// </summary>
    public Spacing Spacing
    {
      get => _spacing;
      set
      {
        // Notify only on a real change, so bound views don't re-layout for a repeated value.
        if (_spacing != value)
        {
          _spacing = value;
          NotifyPropertyChanged();
        }
      }
    }

    /// <inheritdoc />
    protected override Type GetKnownType()
    {
      // All layouts that don't override this report the Layout type as their known type.
      return typeof(Layout);
    }
  }

}

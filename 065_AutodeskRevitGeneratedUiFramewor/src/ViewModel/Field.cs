using System;
using Autodesk.Revit.GeneratedUi.Framework.Automation;

namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel
{
  /// <summary>
  /// This layout creates a built-in label for a single item and allows it to be grouped with other field elements.
  /// The most common use cases are to use it to group widgets going vertically or another group that also goes
  /// vertically.
  /// </summary>
  public class Field : CaptionedItemContainer
  {
    /// <summary>
    /// Fields lay out caption and item side by side unless this is changed.
    /// </summary>
    private Orientation _orientation = Orientation.Horizontal;

    /// <summary>
    /// Gets or sets the orientation of the field.
    /// </summary>
    public Orientation Orientation
    {
      get => _orientation;
      set
      {
        if (_orientation != value)
        {
          _orientation = value;
          NotifyPropertyChanged();
        }
      }
    }

    /// <summary>
    /// Gets the name of any shared size group required for the field.
    /// </summary>
    public string? SharedSizeGroup { get; }

    internal string? AccessKeyTarget { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="Field" /> class.
    /// </summary>
    /// <param name="caption">The caption of the item.</param>
    /// <param name="item">The wrapped item.</param>
    /// <param name="sharedSizeGroup">The name of any shared size group required for the field.</param>
    public Field(string caption, Item item, string? sharedSizeGroup = null)
      : base(caption, item)
    {
      // The shared size group is fixed at construction and has no setter.
      SharedSizeGroup = sharedSizeGroup;
      // The access key targets the wrapped item's Id as it is at construction; the base
      // constructor has already rejected a null item.
      AccessKeyTarget = item?.Id;
    }

    /// <inheritdoc />
    protected sealed override Type GetKnownType()
    {
      return typeof(Field);
    }
  }
}

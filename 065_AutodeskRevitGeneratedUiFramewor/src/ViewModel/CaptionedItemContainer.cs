using System;
using System.Runtime.CompilerServices;
using System.Text.Json.Serialization;
using Autodesk.Revit.GeneratedUi.Framework.Automation;
using Autodesk.Revit.GeneratedUi.Framework.DialogModel;

namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel
{
  /// <summary>
  /// The base implementation for a caption plus an internally typed item.
  /// </summary>
  public abstract class CaptionedItemContainer : Item
  {
    /// <summary>
    /// The backing of the Caption property.
    /// </summary>
    public string Caption{ get; private set; }

    /// <summary>
    /// The backing of the Item property.
    /// </summary>
    public Item Item{ get; private set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="CaptionedItemContainer" /> class.
    /// </summary>
    /// <param name="caption">The caption of the item.</param>
    /// <param name="item">The wrapped item.</param>
    protected CaptionedItemContainer(string caption, Item item)
    {
      // Whitespace-only captions are rejected as well as null or empty, so ToString can always
      // return Caption.
      if (string.IsNullOrWhiteSpace(caption))
      {
        throw new ArgumentException("Caption cannot be null or empty.", nameof(caption));
      }

      if (item is null)
      {
        throw new ArgumentNullException(nameof(item), "Item cannot be null.");
      }

      Caption = caption;
      Item = item;
      // In the constructor this copies the base's current ParentDialog to the child.
      Item.ParentDialog = ParentDialog;
    }

    /// <inheritdoc />
    [JsonIgnore]
    public override IDialog? ParentDialog
    {
      get => base.ParentDialog;
      set
      {
        // Only a real change updates the child, and the child then handles its own automation
        // registration.
        if (ParentDialog != value)
        {
          base.ParentDialog = value;
          // The child items should have the same parent dialog.
          Item.ParentDialog = ParentDialog;
        }
      }
    }

    public override string ToString()
    {
      return string.IsNullOrWhiteSpace(Caption) ? base.ToString()! : Caption;
    }
  }
}

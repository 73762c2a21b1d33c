using System;
using Autodesk.Revit.GeneratedUi.Framework.Automation;

namespace Autodesk.Revit.GeneratedUi.Framework.ViewModel
{
  /// <summary>
  /// The model of the GroupBox view.
  /// </summary>
  public class GroupBox : CaptionedItemContainer
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="GroupBox" /> class.
    /// </summary>
    /// <param name="caption">The caption of the item.</param>
    /// <param name="item">The wrapped item.</param>
    public GroupBox(string caption, Item item)
      : base(caption, item)
    {
    }
    
    /// <inheritdoc />
    protected sealed override Type GetKnownType()
    {
      // Only the caption and container behaviour come from the base; this class adds nothing else.
      return typeof(GroupBox);
    }
  }
}

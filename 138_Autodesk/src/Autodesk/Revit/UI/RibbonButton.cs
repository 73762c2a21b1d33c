using System;
using System.Windows.Media;
using Autodesk.Windows;
using UIFramework;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// Defines RibbonButton.
  /// </summary>
  public class RibbonButton : RibbonItem
  {
    #region Protected Methods

    /// <summary>
    /// Only RevitAPI.DLL can create instance of RibbonButton object.
    /// </summary>
    /// <param name="item">The Autodesk.Windows.RibbonButton that this Revit.UI.RibbonButton object wraps.</param>
    /// <param name="parentId">The id of the parent item.</param>
    protected RibbonButton(Autodesk.Windows.RibbonButton item, String parentId)
      : base(item, parentId)
    {
    }

    /// <summary>
    /// Gets or sets image of button when it is shown in large size in the ribbon.
    /// </summary>
    public System.Windows.Media.ImageSource LargeImage
    {
      get { return getRibbonItem().LargeImage; }
      set { getRibbonItem().LargeImage = value; }
    }

    /// <summary>
    /// The image used in all size.
    /// </summary>
    public System.Windows.Media.ImageSource Image
    {
      get { return getRibbonItem().Image; }
      set { getRibbonItem().Image = value; }
    }

    /// <summary>
    /// Is this command enabled in the current context.
    /// </summary>
    public bool IsEnabledByContext
    {
      get
      {
        // Returns false for an item that is not a RibbonCommandItem or when no global command
        // handler is registered, instead of throwing.
        Autodesk.Windows.RibbonCommandItem commandItem = getRibbonItem() as Autodesk.Windows.RibbonCommandItem;

        if (null == commandItem)
        {
          return false;
        }

        if (RibbonGlobalHandler.Command == null)
        {
          return false;
        }

        // Availability comes from the global command's CanExecute for this item, so the answer
        // depends on the current context each time it is read.
        return RibbonGlobalHandler.Command.CanExecute(commandItem);
      }
    }

    #endregion /*Protected Method*/
  }
}

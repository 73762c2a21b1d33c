using System;
using System.Linq;

using Autodesk.Windows;
using Autodesk.Revit.Exceptions;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// Provides access to the ribbon split button data.
  /// </summary>
  public class SplitButtonData : PulldownButtonData
  {
    /// <summary>
    /// Initializes a new SplitButtonData object.
    /// </summary>
    /// <param name="name">The internal (non-localizable) name of the button. 
    /// This name will be used to identify the button uniquely.</param>
    /// <param name="text">The text displayed on the button.</param>
    ///
    public SplitButtonData( string name, string text ) : base( name, text ) { }

    /// <summary>
    /// Creates a configured SplitButton object from PulldownButtonData.
    /// </summary>
    static internal SplitButton createSplitButton( SplitButtonData splitButtonData, bool standardSize, string parentId )
    {
      // Null data is rejected before any ribbon control is created.
      if( null == splitButtonData )
      {
        throw new Autodesk.Revit.Exceptions.ArgumentNullException(
          new FunctionId( "F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonSplitButton.cpp", 95, "Autodesk::Revit::UI::SplitButtonData::createSplitButton" ),
          "splitButtonData" );
      }
      // Name and Text are passed to Module1.ofo before use; its effect is not shown here.
      Module1.ofo( splitButtonData.Name, "splitButtonData.Name" );
      Module1.ofo( splitButtonData.Text, "splitButtonData.Text" );

      RibbonSplitButton ribbonButton = new RibbonSplitButton();
      // The SplitButton constructor sets split mode and synchronization on, so no split flags are
      // set here.
      SplitButton splitButton = new SplitButton( ribbonButton, parentId );
      splitButton.Name = splitButtonData.Name;
      // The label must be set before Size, as the existing note says, so the orientation and size
      // branch below has to stay after it.
      splitButton.ItemText = splitButtonData.Text; // button label should be initialized before size is set.
      if( splitButtonData.Image != null ) { splitButton.Image = splitButtonData.Image; }
      if( splitButtonData.LargeImage != null ) { splitButton.LargeImage = splitButtonData.LargeImage; }
      // Only the plain tooltip is copied; unlike the pulldown path, the long description, tooltip
      // image and contextual help are not applied.
      if( splitButtonData.ToolTip != null ) { splitButton.ToolTip = splitButtonData.ToolTip; }

      // Standard size lays image and text side by side; large size stacks them.
      if( standardSize )
      {
        ribbonButton.Orientation = System.Windows.Controls.Orientation.Horizontal;
        ribbonButton.Size = RibbonItemSize.Standard;
      }
      else
      {
        ribbonButton.Orientation = System.Windows.Controls.Orientation.Vertical;
        ribbonButton.Size = RibbonItemSize.Large;
      }
      ribbonButton.ShowText = true;
      ribbonButton.ShowImage = true;
      return splitButton;
    }
  }
} // namespace Autodesk.Revit.UI

using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using Autodesk.Windows;
using Autodesk.Revit.Exceptions;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// Provides access to the ribbon pulldown button data.
  /// </summary>
  ///
  public class PulldownButtonData : ButtonData
  {
    /// <summary>
    /// Initializes a new PulldownButtonData object.
    /// </summary>
    /// <param name="name">The internal (non-localizable) name of the button. 
    /// This name will be used to identify the button uniquely.</param>
    /// <param name="text">The text displayed on the button.</param>
    ///
    public PulldownButtonData(string name, string text)
        : base(name, text)
    {
    }

    /// <summary>
    /// Creates a configured PulldownButton object from PulldownButtonData.
    /// </summary>
    static internal PulldownButton createPulldownButton( PulldownButtonData pulldownButtonData, bool standardSize, string parentId )
    {
      // Null data is rejected before any ribbon control is created, so a failed call leaves
      // nothing half built.
      if( null == pulldownButtonData )
      {
        throw new Autodesk.Revit.Exceptions.ArgumentNullException(
          new FunctionId( "F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonPulldownButton.cpp", 90, "Autodesk::Revit::UI::PulldownButtonData::createPulldownButton" ),
          "pulldownButtonData" );
      }
      // Name and Text are passed to Module1.ofo before use; its effect is not shown here.
      Module1.ofo( pulldownButtonData.Name, "pulldownButtonData.Name" );
      Module1.ofo( pulldownButtonData.Text, "pulldownButtonData.Text" );

      // A pulldown is a RibbonSplitButton with split behaviour switched off, so clicking anywhere
      // on it opens the list instead of running an item.
      RibbonSplitButton ribbonButton = new RibbonSplitButton();
      PulldownButton pulldownButton = new PulldownButton( ribbonButton, parentId );
      ribbonButton.IsSplit = false;
      // With synchronization off, the face of the button keeps its own image and text instead of
      // taking those of the last clicked entry.
      ribbonButton.IsSynchronizedWithCurrentItem = false;
      pulldownButton.Name = pulldownButtonData.Name;
      pulldownButton.ItemText = pulldownButtonData.Text;
      // Images are copied only when given, so a null in the data never overwrites the wrapper's
      // existing image.
      if( pulldownButtonData.Image != null ) { pulldownButton.Image = pulldownButtonData.Image; }
      if( pulldownButtonData.LargeImage != null ) { pulldownButton.LargeImage = pulldownButtonData.LargeImage; }
      // ToolTipImage is supposed to be drawn before the Name as per requirements.
      // This is taken care by ribbon tab tool tip code.
      pulldownButton.setupTooltip( pulldownButtonData.ToolTip,
                                   pulldownButtonData.LongDescription,
                                   pulldownButtonData.ToolTipImage );
      ContextualHelp contextualHelp = pulldownButtonData.GetContextualHelp();
      if( contextualHelp != null ) { pulldownButton.SetContextualHelp( contextualHelp ); }

      // Standard size lays image and text side by side; large size stacks them for the tall ribbon
      // slot.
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
      // Text and image are always shown, whatever size was picked.
      ribbonButton.ShowText = true;
      ribbonButton.ShowImage = true;
      return pulldownButton;
    }
  }
} // namespace Autodesk.Revit.UI

using System;
using Autodesk.Windows;
using Autodesk.Revit.Exceptions;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// Provides access to the ribbon text box data.
  /// </summary>
  ///
  public class TextBoxData : RibbonItemData
  {


    /// <summary>
    /// Initializes a TextBoxData object.
    /// </summary>
    /// <param name="name">The internal (non-localizable) name of the text box. This name will be used to identify the text box uniquely.</param>
    ///
    public TextBoxData( string name ) : base( name ) { }
    /// <summary>
    /// Null means no image was chosen; createTextBox then leaves the control's own default image.
    /// </summary>
    System.Windows.Media.ImageSource m_image = null;

    /// <summary>
    /// The image represents the content owned by textbox  
    /// as button that can be clicked on to take action.
    /// Note - when this property is not set, default RibbonTextBoxEntryImage 
    /// will be used as the magnifying glass look.
    /// </summary>
    public System.Windows.Media.ImageSource Image
    {
      get { return m_image; }
      set { m_image = value; }
    }
    internal static TextBox createTextBox( TextBoxData textBoxData, string parentId )
    {
      // Null data is rejected before any ribbon control is created.
      if( null == textBoxData )
      {
        throw new Autodesk.Revit.Exceptions.ArgumentNullException(
          new FunctionId( "F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonTextBox.cpp", 143, "Autodesk::Revit::UI::TextBoxData::createTextBox" ),
          "textBoxData" );
      }
      // Only Name is passed to Module1.ofo; a text box has no display text.
      Module1.ofo( textBoxData.Name, "textBoxData.Name" );

      RibbonTextBox ribbonTextBox = new RibbonTextBox();
      var returnValue = new TextBox( ribbonTextBox, parentId );
      returnValue.Name = textBoxData.Name;
      // The image is copied only when set, so the control's default image stays otherwise.
      if( textBoxData.Image != null ) { returnValue.Image = textBoxData.Image; }
      // Tooltip and contextual help go on after the wrapper exists, because they are set through
      // it.
      returnValue.setupTooltip( textBoxData.ToolTip,
                                textBoxData.LongDescription,
                                textBoxData.ToolTipImage );
      ContextualHelp contextualHelp = textBoxData.GetContextualHelp();
      if( contextualHelp != null ) { returnValue.SetContextualHelp( contextualHelp ); }

      //Currently in SCC, the text box magnifying glass icon is shown only in command bar mode
      //and PM will require it to always be shown. To cater for that, ShowImage is always set
      //to true in RevitAPIUI
      ribbonTextBox.ShowImage = true;
     // ShowImage is set to true just before this for every text box, so the icon shows in every
     // mode, not only in command bar mode.
     return returnValue;
    }
  }
} // namespace Autodesk.Revit.UI

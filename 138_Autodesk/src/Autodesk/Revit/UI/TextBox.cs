using System;
using System.Collections.Generic;

using Autodesk.Windows;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// Represents a text box item in the Revit user interface.
  /// </summary>
  public class TextBox : RibbonItem
  {
    System.EventHandler<TextBoxEnterPressedEventArgs> m_enterPressedCallback = null;

    /// <summary>
    /// Static map from each ribbon text box to its wrapper, used by the shared command handler to
    /// find the wrapper; entries are added but never removed here.
    /// </summary>
    static Dictionary<RibbonTextBox, TextBox> m_textBoxWrapperDictionary = new Dictionary<RibbonTextBox,TextBox>();

    internal TextBox( RibbonTextBox item, string parentId )
      : base( item, parentId )
    {
      m_ItemType = RibbonItemType.TextBox;

      // With this off, leaving the box does not accept the text, so only Enter produces the event.
      item.AcceptTextOnLostFocus = false;

      // Dictionary.Add throws if the same RibbonTextBox is wrapped twice, so each control can have
      // only one wrapper.
      m_textBoxWrapperDictionary.Add( item, this );
      // Enter reaches the API event through this handler, which looks the wrapper up in the static
      // map.
      item.CommandHandler = new TextBoxCommandHandler();
      item.InvokesCommand = true;

      // Keeps the box at least one unit wide; the layout reason is not shown.
      getRibbonItem().MinWidth = 1;
      GC.KeepAlive( this );
    }


    /// <summary>
    /// Prompt text appears in text box when it is empty.
    /// </summary>
    public string PromptText
    {
      get { var returnValue = getTextBox().Prompt; GC.KeepAlive( this ); return returnValue; }
      set { getTextBox().Prompt = value; GC.KeepAlive( this ); }
    }
    /// <summary>
    /// Specifies whether text should be selected when input focus is set to text box.
    /// </summary>
    public bool SelectTextOnFocus
    {
      get { var returnValue = getTextBox().SelectTextOnFocus; GC.KeepAlive( this ); return returnValue; }
      set { getTextBox().SelectTextOnFocus = value; GC.KeepAlive( this ); }
    }
    /// <summary>
    /// Represents formatted value of the text box.
    /// </summary>
    public object Value
    {
      get { var returnValue = getTextBox().Value; GC.KeepAlive( this ); return returnValue; }
      set { getTextBox().Value = value; GC.KeepAlive( this ); }
    }
    /// <summary>
    /// Icon image of the text box, default is a magnifying glass.
    /// </summary>
    public System.Windows.Media.ImageSource Image
    {
      get { var returnValue = getTextBox().Image; GC.KeepAlive( this ); return returnValue; }
      set { getTextBox().Image = value; GC.KeepAlive( this ); }
    }
    /// <summary>
    /// Show the magnifying glass image of the text box in command bar mode as a button.
    /// </summary>
    public bool ShowImageAsButton
    {
      get { var returnValue = getTextBox().ShowImageAsButton; GC.KeepAlive( this ); return returnValue; }
    }
    /// <summary>
    /// Property not supported by TextBox.
    /// </summary>
    /// <exception cref="Autodesk.Revit.Exceptions.InvalidOperationException">Not supported.</exception>
    protected override void setItemText( string text )
    {
      throw new Autodesk.Revit.Exceptions.InvalidOperationException(
        new FunctionId( "F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonTextBox.cpp", 46, "Autodesk::Revit::UI::TextBox::setItemText" ),
        "ItemText property is not supported by TextBox." );
    }

    public double Width
    {
      get { var returnValue = getRibbonItem().Width; GC.KeepAlive( this ); return returnValue; }
      set
      {
        // Width errors from the ribbon control are rethrown as the API ArgumentException, keeping
        // the original as the inner exception.
        try
        {
          getRibbonItem().Width = value;
        }
        catch( System.ArgumentException e )
        {
          throw new Autodesk.Revit.Exceptions.ArgumentException(
              new FunctionId( "F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonTextBox.cpp", 121, "Autodesk::Revit::UI::TextBox::Width::set" ), e.Message, e );
        }
        GC.KeepAlive( this );
      }
    }


    internal RibbonTextBox getTextBox()
    {
      return getRibbonItem() as RibbonTextBox;
    }

    static internal TextBox getAPIWrapperOfRibbonTextBox( RibbonTextBox ribbonTextBox )
    {
      // Throws KeyNotFoundException for a text box that was not created through this wrapper.
      return m_textBoxWrapperDictionary[ribbonTextBox];
    }

    internal void raiseEnterPressedEvent()
    {
      // A fresh argument object is built for every Enter press.
      TextBoxEnterPressedEventArgs args = new TextBoxEnterPressedEventArgs();

      Module1.ofp( m_enterPressedCallback, this, args );
    }

  }
} // namespace Autodesk.Revit.UI

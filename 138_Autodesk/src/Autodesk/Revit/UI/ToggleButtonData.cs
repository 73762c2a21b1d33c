using System;
using Autodesk.Windows;

using Autodesk.Revit;
using Autodesk.Revit.Exceptions;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// Provides access to the ribbon toggle button data.
  /// </summary>
  ///
  public class ToggleButtonData : PushButtonData
  {
    /// <summary>
    /// Initializes a new ToggleButtonData object, 
    /// this constructor doesn't associate an external 
    /// command to ribbon toggles button automatically.
    /// </summary>
    /// <param name="name">The internal (not localized) name of the toggle button.
    /// This name will be used to identify a toggle button uniquely</param>
    /// <param name="text">The text displayed on the toggle button.</param>

    public ToggleButtonData( string name, string text ) : base( name, text ) { }

    /// <summary>
    /// Initializes a new ToggleButtonData object.
    /// This constructor automatically associates an external command to ribbon toggle button.
    /// </summary>
    /// <param name="name">The internal (not localiable) name of the push button. 
    /// This name will be used to identify a toggle button uniquely.</param>
    public ToggleButtonData( string name, string text, string assemblyName, string className ) : base( name, text, assemblyName, className ) 
    {
      // The flag is set only after both checks pass; if one throws, the finally block disposes the
      // base object before the exception leaves.
      bool fUnwindObjects = false;  
      try
      {
        // Both names are passed to Module1.ofo; its effect is not shown here.
        Module1.ofo( className, "className" );
        Module1.ofo( assemblyName, "assemblyName" );
        GC.KeepAlive( this );
        fUnwindObjects = true;
      }
      finally
      {
        if( false == fUnwindObjects )
        {
          base.Dispose( true );
        }
      }
    }

    /// <summary>
    /// Creates a configured toggle button from push button data object.
    /// </summary>
    static internal ToggleButton createToggleButton( ToggleButtonData toggleButtonData, string parentId )
    {
      // The shared push button factory is relied on to build a toggle for toggle data; a
      // non-toggle result comes back as null here.
      return PushButtonData.createButton( toggleButtonData, false, parentId ) as ToggleButton;
    }
  }
} // namespace Autodesk.Revit.UI

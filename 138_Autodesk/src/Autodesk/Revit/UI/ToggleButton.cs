using System;


using Autodesk.Revit;
using Autodesk.Revit.Exceptions;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// Represents a toggle button item in the Revit user interface.
  /// </summary>
  /// 
  public class ToggleButton : PushButton
  {
    internal ToggleButton( Autodesk.Windows.RibbonToggleButton item, string parentId )
      : base( item, parentId )
    {
      m_ItemType = RibbonItemType.ToggleButton;
    }

    internal Autodesk.Windows.RibbonToggleButton getToggleButton()
    {
      return getRibbonItem() as Autodesk.Windows.RibbonToggleButton;
    }

    /// <summary>
    /// Assembly name has to coexist with class name in the same time. 
    /// Set only assembly name is not allowed in toggle button.
    /// </summary>
    protected override void setAssemblyName( string assemblyName )
    {
      // Both names must already be set, so a toggle created without an external command can never
      // get one later.
      if( !string.IsNullOrEmpty( AssemblyName ) && !string.IsNullOrEmpty( ClassName ) )
      {
        base.setAssemblyName( assemblyName );
      }
      else
      {
        throw new Autodesk.Revit.Exceptions.InvalidOperationException(
          new FunctionId( "F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonToggleButton.cpp", 44, "Autodesk::Revit::UI::ToggleButton::setAssemblyName" ),
          "Cannot set assembly name. The toggle button is not initialized with an external command." );
      }
    }

    /// <summary>
    /// Class name has to coexist with assembly name in the same time.  
    /// Set only class name is not allowed in the toggle button.
    /// </summary>
    protected override void setClassName( string className )
    {
      // The same rule as for the assembly name: both names must already be present before either
      // can change.
      if( !string.IsNullOrEmpty( AssemblyName ) && !string.IsNullOrEmpty( ClassName ) )
      {
        base.setClassName( className );
      }
      else
      {
        throw new Autodesk.Revit.Exceptions.InvalidOperationException(
          new FunctionId( "F:\\Ship_4_0\\2027_px64\\Source\\API\\RevitAPIUI\\Objects\\APIRibbonToggleButton.cpp", 52, "Autodesk::Revit::UI::ToggleButton::setClassName" ),
          "Cannot set class name. The toggle button is not initialized with an external command." );
      }
    }
  }
} // namespace Autodesk.Revit.UI

using System;
using System.Windows;
using Autodesk.Windows;
using UIFramework;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// Defines pushbutton.
  /// </summary>
  public partial class PushButton : RibbonButton
  {
    private Boolean m_isInPulldown = false;

    /// <summary>
    /// Set the AssemblyName to the pushbutton.
    /// </summary>
    public string AssemblyName
    {
      get
      {
        return m_assemblyName;
      }
      set
      {
        setAssemblyName(value);
      }
    }

    /// <summary>
    /// Set the ClassName to the pushbutton.
    /// </summary>
    public string ClassName
    {
      get
      {
        return m_className;
      }
      set
      {
        setClassName(value);
      }
    }

    /// <summary>
    /// Set the AvailabilityClassName to the pushbutton.
    /// </summary>
    public string AvailabilityClassName
    {
      get
      {
        return m_availabilityClassName;
      }
      set
      {
        setAvailabilityClassName(value);
      }
    }

    internal Autodesk.Windows.RibbonButton getRibbonButton()
    {
      return getRibbonItem() as Autodesk.Windows.RibbonButton;
    }

    /// <summary>
    /// Set by PulldownButton.AddPushButton after the button is created, so any text set during
    /// creation runs before this flag is true.
    /// </summary>
    internal Boolean isInPulldown
    {
      get
      {
        return m_isInPulldown;
      }
      set
      {
        m_isInPulldown = value;
      }
    }

    /// <summary>
    /// Set the text of RibbonItem.
    /// </summary>
    /// <param name="text">The text of RibbonItem.</param>
    protected override void setItemText(string text)
    {
      base.setItemText(text);

      if (isInPulldown)
      {
        //For a PushButton in a Pulldown, assign Text to RibbonButton.Name in addition to RibbonButton.Text
        //A PushButton not in a Pulldown is not affected
        getRibbonItem().Name = text;
      }
    }
  }

}

using System;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// The external command a push button runs: the assembly and the class that implements
  /// IExternalCommand, and the class that tells when the button is available.
  /// </summary>
  public partial class PushButton
  {
    private string m_assemblyName;
    private string m_className;
    private string m_availabilityClassName;

    internal PushButton(Autodesk.Windows.RibbonButton item, string parentId)
      : base(item, parentId)
    {
      m_ItemType = RibbonItemType.PushButton;
    }

    /// <summary>Sets both names at creation, past the checks a toggle button makes on later changes.</summary>
    internal void setCommand(string assemblyName, string className)
    {
      m_assemblyName = assemblyName;
      m_className = className;
    }

    protected virtual void setAssemblyName(string assemblyName)
    {
      Module1.ValidateArgument(assemblyName, "assemblyName");
      m_assemblyName = assemblyName;
    }

    protected virtual void setClassName(string className)
    {
      Module1.ValidateArgument(className, "className");
      m_className = className;
    }

    protected virtual void setAvailabilityClassName(string availabilityClassName)
    {
      m_availabilityClassName = availabilityClassName;
    }
  }
}

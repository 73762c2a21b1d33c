namespace Autodesk.Revit.UI
{
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.Proxy.UI;
using System;
/// <summary>
/// Represents the implementation of the IContextMenuCreator
/// interface that wraps a managed object.  This class is instantiated
/// by the client and the resulting object is passed to the core function
/// call wrapped in an IContextMenuCreatorBase proxy object.
/// </summary>
/// <remarks>
/// This class should not be used by add-ins.  It is for internal use only.
/// </remarks>
internal class IContextMenuCreatorManagedWrapper : Autodesk.Revit.Proxy.UI.IContextMenuCreatorBase
{


  #region Methods Implementation
  #region BuildContextMenu
  public virtual void BuildContextMenu(ContextMenuProxy menu)
  {
    Autodesk.Revit.UI.ContextMenu managedMenu = null;
    // Converts the native menu to the public ContextMenu type before handing it to the add-in's
    // creator.
    Module1.ToPublicContextMenu(menu, ref managedMenu);

    // An exception thrown by the add-in's BuildContextMenu propagates to the caller unchanged.
    m_managedInstance.BuildContextMenu(managedMenu);
    System.GC.KeepAlive(this);
  }
  #endregion

  #region getManagedIContextMenuCreator
  internal IContextMenuCreator getManagedIContextMenuCreator()
  {
    return m_managedInstance;
  }
  #endregion
  #endregion

  #region Constructors
  internal IContextMenuCreatorManagedWrapper(IContextMenuCreator managedInstance) : base()
  {
    // Stored without a null check. createManagedWrapper constructs this only with a non-null
    // instance.
    m_managedInstance = managedInstance;
  }
  #endregion

  #region Attributes
  protected IContextMenuCreator m_managedInstance;
  #endregion
}
}

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.Proxy.GenericProxy;
using Autodesk.Revit.Proxy.ProxyHelper;
using Autodesk.Revit.Proxy.Services;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Runtime;

using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Adds the link path callbacks on top of the data-manager wrapper, so one instance serves both
    /// interfaces.
    /// </summary>
    internal class IManageLinkServerBaseManagedWrapper : IExternalDataManagerServerManagedWrapper, Autodesk.Revit.Proxy.UI.IManageLinkServerBaseBase
  {
    /// <summary>
    /// Needs no cast because IManageLinkServerBase is passed directly to the base constructor.
    /// </summary>
    internal IManageLinkServerBaseManagedWrapper(IManageLinkServerBase managedInstance) : base(managedInstance)
    {
    }
    
    /// <summary>
    /// void IManageLinkServerBaseBase.OnPathTypeChanged(DocumentProxy pDocument, ExternalDataManagerDataItemIdProxy dataId, string newPathType)
    /// "Changes" the path type for the provided data item - either by actually changing it (if newPathType is different) or by "renaming" if newPathType is the same.
    /// </summary>
    /// <param name="pDocument">The document in which the item resides.</param>
    /// <param name="dataId">Self explanatory.</param>
    /// <param name="newPathType">The new path type.</param>
    public virtual void OnPathTypeChanged(Autodesk.Revit.Proxy.DB.DocumentProxy pDocument, ExternalDataManagerDataItemIdProxy dataId, string newPathType) 
    {
      Autodesk.Revit.UI.ExternalDataManagerDataItemId dataId_local = null;    // "Autodesk.Revit.UI.ExternalDataManagerDataItemId"
      Autodesk.Revit.DB.Document _local__IN__prototypepDocument_local = null;   // "Autodesk.Revit.DB.Document"
      Module1.ConvertDocumentProxyToPublic(pDocument, ref _local__IN__prototypepDocument_local);
      dataId_local = null;   // "Autodesk.Revit.UI.ExternalDataManagerDataItemId"
      Module1.ToPublicExternalDataManagerDataItemId(dataId, ref dataId_local);
      // The same newPathType value means a rename, not a change; that decision is left to the
      // add-in.
      getManagedIManageLinkServerBase().OnPathTypeChanged(_local__IN__prototypepDocument_local, dataId_local, newPathType);
      GC.KeepAlive(this);
    }

    /// <summary>
    /// void IManageLinkServerBaseBase.OnPathTypesChanged(DocumentProxy pDocument, IList<ExternalDataManagerDataItemIdProxy> dataIds, string newPathType)
    /// "Changes" the path type for the provided data items - either by actually changing it (if newPathType is different) or by "renaming" if newPathType is the same.
    /// </summary>
    /// <param name="pDocument">The document in which the items reside.</param>
    /// <param name="dataIds">Self explanatory.</param>
    /// <param name="newPathType">The new path type.</param>
    public virtual void OnPathTypesChanged(Autodesk.Revit.Proxy.DB.DocumentProxy pDocument, IList<ExternalDataManagerDataItemIdProxy> dataIds, string newPathType) 
    {
      IList<Autodesk.Revit.UI.ExternalDataManagerDataItemId> dataIds_local = null ;
      Autodesk.Revit.DB.Document _local__IN__prototypepDocument_local = null;   // "Autodesk.Revit.DB.Document"
      Module1.ConvertDocumentProxyToPublic(pDocument, ref _local__IN__prototypepDocument_local);
      dataIds_local = null;   // "System.Collections.Generic.IList`1[[Autodesk.Revit.UI.ExternalDataManagerDataItemId, RevitAPIUI, Version=27.4.0.0, Culture=neutral, PublicKeyToken=null]]"/"System.Collections.Generic.IList`1[[Autodesk.Revit.Proxy.UI.ExternalDataManagerDataItemIdProxy, RevitAPIUI, Version=27.4.0.0, Culture=neutral, PublicKeyToken=null]]"
      _api_publictype_tag_ilist _dataIds_local_arg0;
      // A multi-item variant; the whole list is converted before any item reaches the add-in.
      Module1.ExternalDataItemIdListFromProxy(dataIds, ref dataIds_local, _dataIds_local_arg0);
      getManagedIManageLinkServerBase().OnPathTypesChanged(_local__IN__prototypepDocument_local, dataIds_local, newPathType);
      GC.KeepAlive(this);
    }

    internal IManageLinkServerBase getManagedIManageLinkServerBase()
    {
      // Returns null when the instance lacks IManageLinkServerBase.
      return m_managedInstance as IManageLinkServerBase;
    }
  }
}

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.Proxy.GenericProxy;
using Autodesk.Revit.Proxy.ProxyHelper;
using Autodesk.Revit.Proxy.Services;
using Autodesk.Revit.Proxy.UI;
using Autodesk.Revit.Runtime;
using System;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// Special protocol for External Data Managers for managing links. If you want to manage the link
    /// paths in the "Manage Links" dialog (for RFA, for instance), the service needs to implement this.
    /// Example use case for this is having file types that have a master file pointing to many others, like DWG
    /// (some software produce a single master DWG which includes each drawing you have in the project as another DWG
    /// or producer a master PDF file that references children PDF files): providing this protocol means the Updater (Data Management)
    /// is not given the children DWG/PDF files as external resources, rather only one is given - the Master.
    /// </summary>
    internal class IManageLinkServerBaseProxy : IExternalDataManagerServerProxy, IManageLinkServerBase
    {
    public void OnPathTypeChanged(Document pDocument, ExternalDataManagerDataItemId dataId, string newPathType) => ((dynamic)getProxy()).OnPathTypeChanged(pDocument, dataId, newPathType);
    public void OnPathTypesChanged(Document pDocument, System.Collections.Generic.IList<ExternalDataManagerDataItemId> dataIds, string newPathType) => ((dynamic)getProxy()).OnPathTypesChanged(pDocument, dataIds, newPathType);

        /// <summary>
        /// A native wrapper of the wrong type becomes null when passed to the base constructor.
        /// </summary>
        internal IManageLinkServerBaseProxy(Object pNativeWrapper) : base(pNativeWrapper as IManageLinkServerBaseNativeWrapper)
        {
        }

        /// <summary>
        /// Returns the underlying native wrapper object for this object.
        /// </summary>
        internal Autodesk.Revit.Proxy.UI.IManageLinkServerBaseNativeWrapper getProxyAsIManageLinkServerBaseBase()
        {
            // Returns null when the proxy is only the base data-manager native wrapper.
            return getProxy() as Autodesk.Revit.Proxy.UI.IManageLinkServerBaseNativeWrapper;
        }
    }
}

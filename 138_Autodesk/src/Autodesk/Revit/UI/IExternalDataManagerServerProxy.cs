/*
 * Lets a native external data manager server wrapper be used through the public
 * IExternalDataManagerServer interface. This runs the opposite way to
 * IExternalDataManagerServerManagedWrapper, which exposes a managed server to the proxy side. Each
 * interface method passes its public-type arguments unchanged to the object from getProxy(), using
 * dynamic dispatch, so the target member is found only at run time. IManageLinkServerBaseProxy
 * derives from this class and adds the link path type calls.
 */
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
    /// Interface that needs to be implemented by external launchers to share cached data manager data with Revit.
    /// </summary>
    internal class IExternalDataManagerServerProxy : IExternalServerProxy, IExternalDataManagerServer
    {
    /// <summary>
    /// A dynamic call binds by member name and argument types when it runs. If the wrapper has no
    /// matching member, or its result cannot be converted to the declared return type, a
    /// RuntimeBinderException is thrown at that point rather than a compile error.
    /// </summary>
    public System.Collections.Generic.IList<ExternalDataManagerCommandId> GetCommandsForAdd() => ((dynamic)getProxy()).GetCommandsForAdd();
    public System.Collections.Generic.IList<ExternalDataManagerTool> GetContentTools(Document document) => ((dynamic)getProxy()).GetContentTools(document);
    public System.Collections.Generic.IList<ExternalDataManagerDataItem> GetData(Document document) => ((dynamic)getProxy()).GetData(document);
    /// <summary>
    /// The bitmap handle is returned as the IntPtr the wrapper gives back; this method neither
    /// copies nor releases it.
    /// </summary>
    public System.IntPtr GetPreviewImage(Document document, ExternalDataManagerDataItemId dataId) => ((dynamic)getProxy()).GetPreviewImage(document, dataId);
    public string GetPreviewImageFile(Document document, ExternalDataManagerDataItemId dataId) => ((dynamic)getProxy()).GetPreviewImageFile(document, dataId);
    public string GetTitle() => ((dynamic)getProxy()).GetTitle();
    public bool IsCommandEnabled(Document document, ExternalDataManagerCommandId commandId, System.Collections.Generic.IList<ExternalDataManagerDataItemId> dataIds) => ((dynamic)getProxy()).IsCommandEnabled(document, commandId, dataIds);
    public bool IsEnabledInFamilyDocuments() => ((dynamic)getProxy()).IsEnabledInFamilyDocuments();
    public void OnCommand(Document document, ExternalDataManagerCommandId commandId, System.Collections.Generic.IList<ExternalDataManagerDataItemId> dataIds) => ((dynamic)getProxy()).OnCommand(document, commandId, dataIds);

        /// <summary>
        /// The 'as' cast passes null to the base, rather than throwing, when the object is not an
        /// IExternalDataManagerServerNativeWrapper.
        /// </summary>
        internal IExternalDataManagerServerProxy(Object pNativeWrapper) : base(pNativeWrapper as IExternalDataManagerServerNativeWrapper)
        {
        }

        /// <summary>
        /// Returns the underlying native wrapper object for this object.
        /// </summary>
        internal Autodesk.Revit.Proxy.UI.IExternalDataManagerServerNativeWrapper getProxyAsIExternalDataManagerServerBase()
        {
            // Returns null when the stored proxy is of another type.
            return getProxy() as Autodesk.Revit.Proxy.UI.IExternalDataManagerServerNativeWrapper;
        }
    }
}

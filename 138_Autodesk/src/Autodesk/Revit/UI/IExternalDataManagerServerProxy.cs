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
        /// A native wrapper of any other type becomes null when passed to the base.
        /// </summary>
        internal IExternalDataManagerServerProxy(Object pNativeWrapper) : base(pNativeWrapper as IExternalDataManagerServerNativeWrapper)
        {
        }

        /// <summary>
        /// Returns the underlying native wrapper object for this object.
        /// </summary>
        internal Autodesk.Revit.Proxy.UI.IExternalDataManagerServerNativeWrapper getProxyAsIExternalDataManagerServerBase()
        {
            // Returns null when the stored proxy is not this native wrapper type.
            return getProxy() as Autodesk.Revit.Proxy.UI.IExternalDataManagerServerNativeWrapper;
        }
    }
}

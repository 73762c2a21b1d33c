/*
 * Bridges the view sheet set UI server between native and managed code. The proxy class lets
 * managed callers reach a native server through run-time bound calls on the object getProxy
 * returns. The managed wrapper lets the host call an add-in's IViewSheetSetUIServer, first
 * converting the document proxy and the dialog data proxy to public objects through Module1. The
 * creator registers itself in MapOfManagedWrapperCreators when create() runs.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    internal class IViewSheetSetUIServerProxy : Autodesk.Revit.DB.ExternalService.IExternalServerProxy, IViewSheetSetUIServer
    {
    /// <summary>
    /// Dynamic binding resolves the call at run time, so a mismatch throws only then.
    /// </summary>
    public bool ShowDialog(Document document, ViewSheetSetUIData data) => ((dynamic)getProxy()).ShowDialog(document, data);

        internal IViewSheetSetUIServerProxy(object pNativeWrapper)
            : base(pNativeWrapper as IViewSheetSetUIServerNativeWrapper)
        {
        }

        internal IViewSheetSetUIServerNativeWrapper getProxyAsIViewSheetSetUIServerBase()
        {
            return getProxy() as IViewSheetSetUIServerNativeWrapper;
        }
    }

    internal class IViewSheetSetUIServerManagedWrapper : Autodesk.Revit.DB.ExternalService.IExternalServerManagedWrapper, IViewSheetSetUIServerBase
    {
        internal IViewSheetSetUIServerManagedWrapper(IViewSheetSetUIServer managedInstance)
            : base(managedInstance)
        {
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool ShowDialog(DocumentProxy document, ViewSheetSetUIDataProxy data)
        {
            Autodesk.Revit.DB.Document document2 = null;
            Module1.ConvertDocumentProxyToPublic(document, ref document2);
            ViewSheetSetUIData data2 = null;
            // The dialog data is converted like the document, so the add-in gets a
            // ViewSheetSetUIData wrapper instead of the native proxy.
            Module1.ConvertToPublicViewSheetSetUIData(data, ref data2);
            IViewSheetSetUIServer managedIViewSheetSetUIServer = getManagedIViewSheetSetUIServer();
            ViewSheetSetUIData p = data2;
            Autodesk.Revit.DB.Document p2 = document2;
            bool result = managedIViewSheetSetUIServer.ShowDialog(p2, p);
            // Keeps this wrapper reachable until the add-in's dialog has returned.
            GC.KeepAlive(this);
            return result;
        }

        internal IViewSheetSetUIServer getManagedIViewSheetSetUIServer()
        {
            // Returns null if the instance held by the base class does not implement the
            // interface.
            return m_managedInstance as IViewSheetSetUIServer;
        }
    }

    internal class IViewSheetSetUIServerInterfaceWrapperCreator : InterfaceManagedWrapperCreator
    {
        private static IViewSheetSetUIServerInterfaceWrapperCreator s_managedWrapperCreator;

        public static void create()
        {
            s_managedWrapperCreator = new IViewSheetSetUIServerInterfaceWrapperCreator();
        }

        public virtual ProxyInterfaceBase createManagedWrapper(object interfaceObject)
        {
            // Objects that lack the interface get null back.
            IViewSheetSetUIServer iViewSheetSetUIServer = interfaceObject as IViewSheetSetUIServer;
            if (iViewSheetSetUIServer != null)
            {
                return new IViewSheetSetUIServerManagedWrapper(iViewSheetSetUIServer);
            }
            return null;
        }

        private IViewSheetSetUIServerInterfaceWrapperCreator()
        {
            // Each create() call adds this instance under the interface type.
            MapOfManagedWrapperCreators.add(typeof(IViewSheetSetUIServer), this);
        }

        static IViewSheetSetUIServerInterfaceWrapperCreator()
        {
        }
    }
}

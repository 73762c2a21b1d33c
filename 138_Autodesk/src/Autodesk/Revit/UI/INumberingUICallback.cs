/*
 * Bridges the numbering UI callback between native and managed code, in both directions. The proxy
 * class lets managed code call a native server through dynamic dispatch on the object it wraps.
 * The managed wrapper lets native code call an add-in's INumberingUICallback, first turning proxy
 * arguments into public Document and ElementId objects. The creator registers itself when create()
 * runs, so wrappers can be built for objects that implement the interface.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    internal class INumberingUICallbackProxy : Autodesk.Revit.DB.ExternalService.IExternalServerProxy, INumberingUICallback
    {
    /// <summary>
    /// The call is bound at run time on the object getProxy returns, so a missing or mismatched
    /// member fails only when it is called.
    /// </summary>
    public bool ShowNumberingPartitioningDialog(Document document, ElementId parameterId) => ((dynamic)getProxy()).ShowNumberingPartitioningDialog(document, parameterId);

        internal INumberingUICallbackProxy(object pNativeWrapper)
            : base(pNativeWrapper as INumberingUICallbackNativeWrapper)
        {
        }

        internal INumberingUICallbackNativeWrapper getProxyAsINumberingUICallbackBase()
        {
            return getProxy() as INumberingUICallbackNativeWrapper;
        }
    }

    internal class INumberingUICallbackManagedWrapper : Autodesk.Revit.DB.ExternalService.IExternalServerManagedWrapper, INumberingUICallbackBase
    {
        internal INumberingUICallbackManagedWrapper(INumberingUICallback managedInstance)
            : base(managedInstance)
        {
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool ShowNumberingPartitioningDialog(DocumentProxy document, ElementIdProxy parameterId)
        {
            Autodesk.Revit.DB.Document document2 = null;
            // The converters fill these ref variables, so the add-in sees only public types.
            Module1.ConvertDocumentProxyToPublic(document, ref document2);
            Autodesk.Revit.DB.ElementId elementId = null;
            Module1.ConvertElementIdProxyToPublic(parameterId, ref elementId);
            INumberingUICallback managedINumberingUICallback = getManagedINumberingUICallback();
            Autodesk.Revit.DB.ElementId p = elementId;
            Autodesk.Revit.DB.Document p2 = document2;
            bool result = managedINumberingUICallback.ShowNumberingPartitioningDialog(p2, p);
            // Keeps this wrapper reachable until the managed call has returned.
            GC.KeepAlive(this);
            return result;
        }

        internal INumberingUICallback getManagedINumberingUICallback()
        {
            return m_managedInstance as INumberingUICallback;
        }
    }

    internal class INumberingUICallbackInterfaceWrapperCreator : InterfaceManagedWrapperCreator
    {
        private static INumberingUICallbackInterfaceWrapperCreator s_managedWrapperCreator;

        public static void create()
        {
            s_managedWrapperCreator = new INumberingUICallbackInterfaceWrapperCreator();
        }

        public virtual ProxyInterfaceBase createManagedWrapper(object interfaceObject)
        {
            // An object that doesn't implement the interface yields null, not an exception.
            INumberingUICallback iNumberingUICallback = interfaceObject as INumberingUICallback;
            if (iNumberingUICallback != null)
            {
                return new INumberingUICallbackManagedWrapper(iNumberingUICallback);
            }
            return null;
        }

        private INumberingUICallbackInterfaceWrapperCreator()
        {
            // Each create() call runs this and adds an entry under the interface type, which is
            // how the map finds this creator.
            MapOfManagedWrapperCreators.add(typeof(INumberingUICallback), this);
        }

        static INumberingUICallbackInterfaceWrapperCreator()
        {
        }
    }
}

/*
 * Gives add-ins the numbering UI services: a session instance made on first use, registration of a
 * callback as the active server of its external service, and the document's parameter filters.
 * GetFilterList makes one NumberingFilterInfo per ParameterFilterElement, in collector order,
 * holding the element's id and name but no proxy; a document without filters gives an empty list.
 * The session instance has no native proxy, so its IsValidObject throws and its Dispose releases
 * nothing; instances backed by a proxy come only from the internal constructor.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class NumberingUIManager : IDisposable
    {
        internal NumberingUIManagerProxy m_proxy;

        /// <summary>
        /// The first GetInstance call creates the instance with a null proxy, and later calls
        /// return that same object.
        /// </summary>
        private static NumberingUIManager s_instance;

        /// <summary>The session's numbering UI manager.</summary>
        public static NumberingUIManager GetInstance() => s_instance ??= new NumberingUIManager(null);

        /// <summary>Registers the add-in's dialog callback as the server of the host's numbering UI service.</summary>
        public void RegisterExtCallback(INumberingUICallback callback)
        {
            // Does nothing unless the registry returns a SingleServerService for the callback's
            // service id; a null callback throws here.
            if (Autodesk.Revit.DB.ExternalService.ExternalServiceRegistry.GetService(callback.GetServiceId()) is Autodesk.Revit.DB.ExternalService.SingleServerService service)
            {
                // The server is added only if none with its id is registered, so calling this
                // twice with the same callback adds it once; it is made active either way.
                if (service.GetServer(callback.GetServerId()) == null)
                    service.AddServer(callback);
                service.SetActiveServer(callback.GetServerId());
            }
        }

        /// <summary>The document's parameter filters.</summary>
        public static System.Collections.Generic.IList<NumberingFilterInfo> GetFilterList(Autodesk.Revit.DB.Document document) =>
            new Autodesk.Revit.DB.FilteredElementCollector(document).OfClass(typeof(Autodesk.Revit.DB.ParameterFilterElement))
                .Select(e => new NumberingFilterInfo(e.Id, e.Name)).ToList();

        /// <summary>Opens the host's filters dialog; the host shows no dialog here.</summary>
        public static void DisplayProjectFiltersDialog(Autodesk.Revit.DB.Document document)
        {
        }

        internal NumberingUIManager(object proxy)
        {
            m_proxy = proxy as NumberingUIManagerProxy;
        }

        private void DisposeCore()
        {
            ReleaseUnmanagedResources(true);
            GC.SuppressFinalize(this);
        }

        private void FinalizeCore()
        {
            ReleaseUnmanagedResources(false);
        }

        /// <summary>
        /// Only the Dispose path disposes a proxy; with the null proxy of GetInstance it does
        /// nothing.
        /// </summary>
        protected virtual void ReleaseUnmanagedResources([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                NumberingUIManagerProxy numberingUIManagerProxy = m_proxy;
                if (numberingUIManagerProxy != null)
                {
                    ((IDisposable)numberingUIManagerProxy).Dispose();
                }
            }
            GC.KeepAlive(this);
        }

        public bool IsValidObject
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool isValid = getProxyAsNumberingUIManagerProxy().IsValidObject;
                GC.KeepAlive(this);
                return isValid;
            }
        }

        internal NumberingUIManagerProxy getProxy()
        {
            return m_proxy;
        }

        internal NumberingUIManagerProxy getProxyAsNumberingUIManagerProxy()
        {
            return getProxy();
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DisposeCore();
                return;
            }
            FinalizeCore();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}

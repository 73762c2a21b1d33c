/*
 * Wraps a scenario-operation proxy and also forwards a document's scenario sync to an external
 * server. SyncWithScenario looks through the servers of every registered external service, not one
 * named service. It hands the document and data to the first server it finds that implements
 * IFormaOperationServer.
 */
using System;
using System.Linq;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class FormaScenarioOperationUtil : IDisposable
    {
        internal FormaScenarioOperationUtilProxy m_proxy;

        internal FormaScenarioOperationUtil(object proxy)
        {
            // An argument that is not a FormaScenarioOperationUtilProxy leaves m_proxy null, so
            // Dispose then does nothing.
            m_proxy = proxy as FormaScenarioOperationUtilProxy;
        }

        internal FormaScenarioOperationUtilProxy getProxy() => m_proxy;

        /// <summary>Syncs the document with its scenario through the registered scenario-operation server.</summary>
        internal static void SyncWithScenario(Autodesk.Revit.DB.Document document, SyncWithScenarioData data)
        {
            // Servers are taken in registry order and the first IFormaOperationServer wins. With
            // none registered, the throw happens before anything is synced.
            IFormaOperationServer server = Autodesk.Revit.DB.ExternalService.ExternalServiceRegistry.GetServices()
                .SelectMany(service => service.GetRegisteredServerIds().Select(service.GetServer))
                .OfType<IFormaOperationServer>().FirstOrDefault()
                ?? throw new Autodesk.Revit.Exceptions.InvalidOperationException(new Autodesk.Revit.Exceptions.FunctionId(), "No scenario operation server is registered.");
            server.SyncWithScenario(document, data);
        }

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}

using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class UIFabricationUtils : IDisposable
    {
        internal UIFabricationUtilsProxy m_proxy;

        internal UIFabricationUtils(object proxy)
        {
            m_proxy = proxy as UIFabricationUtilsProxy;
        }

        internal UIFabricationUtilsProxy getProxy() => m_proxy;

        /// <summary>The parts put on the cursor for placement, newest last (the host's placement editor takes them from here).</summary>
        public static System.Collections.Generic.List<string> PlacementRequests { get; } = new System.Collections.Generic.List<string>();

        public static void PlaceFabricationPart(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.FabricationServiceButton button)
        {
            if (doc == null || button == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException(new Autodesk.Revit.Exceptions.FunctionId(), doc == null ? "doc" : "button");
            PlacementRequests.Add($"service {button.ServiceId} palette {button.PaletteIndex} button {button.ButtonIndex}");
        }

        public static void PlaceFabricationPart(Autodesk.Revit.DB.Document doc, int serviceId, Autodesk.Revit.DB.FabricationItemFile itemFile)
        {
            if (doc == null || itemFile == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException(new Autodesk.Revit.Exceptions.FunctionId(), doc == null ? "doc" : "itemFile");
            PlacementRequests.Add($"service {serviceId} item file {itemFile.Identifier}");
        }

        public void Dispose()
        {
            m_proxy?.Dispose();
        }
    }
}

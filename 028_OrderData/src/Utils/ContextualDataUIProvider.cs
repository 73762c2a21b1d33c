/*
 * Opens the order data window for a URL at the request of the contextual data service, runs inside
 * the Revit API context, and logs that the panel was opened.
 */
using Autodesk.Revit.UI;
using Autodesk.Revit.WebUI.MicroAppManagement;
using OrderData.UI;
using System.Collections.Generic;
using System.Threading.Tasks;
using UserInterfaceUtility.Framework;
using Autodesk.Revit.FCC.ContextualData;
using Autodesk.OrderData;


namespace OrderData.Utils
{
	class ContextualDataUIProvider : IContextualDataUIProvider
	{
        public async Task ShowOrderDataDialog(string url)
        {
            // MUST call ExecuteInApiContext when user clicks UI buttons (WPF dialogs)
            // to access Revit API
            await Autodesk.OrderData.OrderDataApp.ApiContextAccessor.ExecuteInApiContext( uiApp =>
            {
                var doc = uiApp.ActiveUIDocument.Document;
                var microAppManagementCollector =
                    doc.Application.GetInternalExtendedApiService<IMicroAppManagementCollector>();
                // Without the micro app management service, nothing is shown or logged.
                if (microAppManagementCollector is null)
                    return;
                var orderDataWindow = OrderDataWindow.GetInstance(uiApp, url);
                // ShowDialog is modal, so logging runs only after the window closes; a null window
                // skips the dialog but is still logged.
                orderDataWindow?.ShowDialog();
                Dictionary<string,string> dictionary = new Dictionary<string, string> ()
                    {{"Rvt.Attr.OpenOrderDataPanel",url}} ;

                OrderDataApp.AdpDataCollector.CollectADPData("Rvt.OrderData.OpenOrderDataPanel", dictionary);

            });
        }
	}
}

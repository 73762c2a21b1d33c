using Autodesk.FCC.RevitAdapter;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using OrderData.Commands;
using OrderData.Utils;
using System.Collections.Generic;
using UserInterfaceUtility.Framework;
using static OrderData.UI.OrderDataWindow;

namespace Autodesk.OrderData
{
    /// <summary>
    /// Entrance to the OrderData external application.
    /// </summary>
    public class OrderDataApp : IExternalApplication
    {
        // Order data collector instance, need to be public so it can be use on any other location to log other events.
        public static ADPDataCollectorAdapter AdpDataCollector { get; private set; }

        // Cache UI controlled application.
        public static UIControlledApplication UIControlApp { get; private set; }

        // Managed API context accessor.
        internal static ApiContextAccessor ApiContextAccessor { get; private set; }

        // Command bindings.
        private List<BaseCommandBinding> CommandBindings { get; } = new List<BaseCommandBinding>();

        /// <summary>
        /// Called when the Addin is starting.
        /// </summary>
        /// <param name="uiApp">UIControlledApplication interface instance passed into this Addin. </param>
        /// <returns> ExternalApplication interface instance </returns>
        public Autodesk.Revit.UI.Result OnStartup(UIControlledApplication uiApp)
        {
            // Cached before anything else so later handlers and commands can reach the controlled
            // application through the static property.
            UIControlApp = uiApp;

            // Only register load OrderData when debug mode is set.
            if (Application.IsDebugModeSet("EnableOrderContexualData"))
            {
                // Registered only when the debug flag is set at startup; changing the flag needs a
                // restart to take effect.
                CommandBindings.Add(new LoadOrderDataCommand(uiApp));
            }
            CommandBindings.Add(new ConvertContextualDataPickSelection(uiApp));
            // Converter, UI provider and sketch post-processor are only registered when Revit
            // raises this event, so the subscription must exist before it fires.
            uiApp.ControlledApplication.ExtendedApiToConfigure += OnExtendedApiToConfigure;

            // Created once per session; the converter and UI provider marshal work back onto the
            // Revit API thread through this accessor.
            ApiContextAccessor = new ApiContextAccessor(uiApp.ActiveAddInId);

            // Must exist before any conversion or panel opening, since those call CollectADPData
            // on it without a null check.
            AdpDataCollector = new ADPDataCollectorAdapter(new ADPSharedComponents.ADPDataCollector());
            AdpDataCollector.SetApplication(uiApp);

            return Autodesk.Revit.UI.Result.Succeeded;
        }

        /// <summary>
        /// Called when the Addin is being shutdown.
        /// </summary>
        /// <param name="uiApp">UIControlledApplication interface instance passed into this Addin. </param>
        /// <returns> ExternalApplication interface instance </returns>
        public Autodesk.Revit.UI.Result OnShutdown(UIControlledApplication uiApp)
        {
            // Bindings without a command id are skipped because there is nothing to remove for
            // them.
            foreach (var binding in CommandBindings)
            {
                if (null != binding.CommandId)
                    uiApp.RemoveAddInCommandBinding(binding.CommandId);
            }
            uiApp.ControlledApplication.ExtendedApiToConfigure -= OnExtendedApiToConfigure;
            // Destroyed and cleared so a late callback finds null instead of a torn-down accessor.
            ApiContextAccessor?.Destroy();
            ApiContextAccessor = null;

            return Autodesk.Revit.UI.Result.Succeeded;
        }

        private void OnExtendedApiToConfigure(object sender, ExtendedApiToConfigureEventArgs e)
        {
            (sender as Autodesk.Revit.ApplicationServices.Application).AddInternalExtendedApiService<Autodesk.Revit.FCC.ContextualData.IContextualDataConverter, ContextualDataConverter>();
            (sender as Autodesk.Revit.ApplicationServices.Application).AddInternalExtendedApiService<Autodesk.Revit.FCC.ContextualData.IContextualDataUIProvider, ContextualDataUIProvider>();
            (sender as Autodesk.Revit.ApplicationServices.Application).AddInternalExtendedApiService<Autodesk.Revit.FCC.SketchSelection.ISketchSelectionPostProcessor, SketchSelectionPostProcessor>();
        }
    }
}

/*
 * Static entry points that the panes' controls call. A palette click or Enter key wraps the button
 * or item file in a handler object and raises it through the application's external event handler.
 * When the add-in has not started, that handler is null and nothing happens. Every other method
 * forwards straight to UIFabricationUtils with GlobalInfo.CurrentDoc, so it acts on whichever
 * document is current at the time of the call. The highlight calls clear the highlight when passed
 * an invalid id, a null mapping or an invalid profile type.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Fabrication;
using Autodesk.Revit.UI;
using FabricationPartBrowser.Modules;

namespace FabricationPartBrowser
{
    /// <summary>
    /// What the browser's panes do to the host: a part picked in the palettes goes on the cursor through the
    /// browser's external event, and the swap-out and route-and-fill panes tell the host's fabrication editor of
    /// the active document what the user chose or hovers over.
    /// </summary>
    public static class FabPartOperation
    {
        public static void OnButtonCodeMouseLeftButtonUp(FabricationServiceButton button)
        {
            // Mouse-up and Enter raise different handler types for a service button.
            FabPartBrowserApplication.getExternalEventHandler()?.RaiseEvent(new MouseLeftButtonUpSelectFabPartTypeEventHandler { FabServiceButton = button });
        }

        public static void OnButtonCodeEnterKeyDown(FabricationServiceButton button)
        {
            FabPartBrowserApplication.getExternalEventHandler()?.RaiseEvent(new SelectFabPartTypeEventHandler { FabServiceButton = button });
        }

        public static void OnItemFileLeftButtonUp(int serviceId, FabricationItemFile itemFile)
        {
            FabPartBrowserApplication.getExternalEventHandler()?.RaiseEvent(new MouseLeftButtonUpSelectFabItemFileEventHandler { ServiceId = serviceId, FabItemFile = itemFile });
        }

        public static void OnItemFileEnterKeyDown(int serviceId, FabricationItemFile itemFile)
        {
            // For item files, pressing Enter does exactly what a click does.
            OnItemFileLeftButtonUp(serviceId, itemFile);
        }

        /// <summary>
        /// This and the calls below are made directly, not through the external event.
        /// </summary>
        public static void OnServiceSwapOutServiceChange(int serviceId) => UIFabricationUtils.SetServiceSwapOutService(GlobalInfo.CurrentDoc, serviceId);

        public static void OnServiceSwapOutServicePaletteChange(int paletteIndex) => UIFabricationUtils.SetServiceSwapOutPalette(GlobalInfo.CurrentDoc, paletteIndex);

        public static void OnServiceSwapOutRestrictServicePaletteChange(bool restrict) => UIFabricationUtils.SetServiceSwapOutRestrictPalette(GlobalInfo.CurrentDoc, restrict);

        public static void OnChangeServiceMappingState(bool state) => UIFabricationUtils.SetChangeServiceMappingState(GlobalInfo.CurrentDoc, state);

        public static void OnChangeServiceDeleteFailuresState(bool state) => UIFabricationUtils.SetChangeServiceDeleteFailuresState(GlobalInfo.CurrentDoc, state);

        public static void OnServiceSwapOutPartTypeMappingsChange(IDictionary<ElementId, ElementId> mappings) => UIFabricationUtils.SetServiceSwapOutPartTypeMappings(GlobalInfo.CurrentDoc, mappings);

        public static void OnServiceSwapOutSizeMappingsChange(ISet<FabricationPartSizeMap> mappings) => UIFabricationUtils.SetServiceSwapOutSizeMappings(GlobalInfo.CurrentDoc, mappings);

        public static void OnServiceSwapOutPartTypeMouseOver(ElementId partTypeId) => UIFabricationUtils.HighlightPartType(GlobalInfo.CurrentDoc, partTypeId);

        public static void OnServiceSwapOutServiceMouseOver(int serviceId) => UIFabricationUtils.HighlightService(GlobalInfo.CurrentDoc, serviceId);

        /// <summary>Null (the pointer left the list) clears the highlight.</summary>
        public static void OnSizeSwapOutMouseOverChanged(SwapOutSizeBase size) => UIFabricationUtils.HighlightSize(GlobalInfo.CurrentDoc, size?.GetMapping());

        /// <summary>
        /// A null shape maps to ConnectorProfileType.Invalid, which clears the shape highlight.
        /// </summary>
        public static void OnShapeMouseOverChanged(SwapOutShape shape) =>
            UIFabricationUtils.HighlightShape(GlobalInfo.CurrentDoc, shape == null ? ConnectorProfileType.Invalid : shape.ProfileType);

        /// <summary>
        /// Ticking and unticking use the same call, differing only in the flag.
        /// </summary>
        public static void OnRouteFillTickPartType(ElementId partTypeId) => UIFabricationUtils.SetRouteFillPartTypeTicked(GlobalInfo.CurrentDoc, partTypeId, true);

        public static void OnRouteFillUntickPartType(ElementId partTypeId) => UIFabricationUtils.SetRouteFillPartTypeTicked(GlobalInfo.CurrentDoc, partTypeId, false);

        /// <summary>
        /// A selection change in route and fill uses the same part-type highlight as hovering in
        /// service swap-out.
        /// </summary>
        public static void OnRouteFillPartTypeSelectionChanged(ElementId partTypeId) => UIFabricationUtils.HighlightPartType(GlobalInfo.CurrentDoc, partTypeId);

        /// <summary>
        /// InvalidElementId clears the highlight when the pointer leaves the pane.
        /// </summary>
        public static void OnRouteAndFillMouseLeave() => UIFabricationUtils.HighlightPartType(GlobalInfo.CurrentDoc, ElementId.InvalidElementId);
    }
}

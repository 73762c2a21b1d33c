/*
 * Wraps a UI fabrication proxy and offers static helpers for fabrication part placement, the part
 * browser's panes, open connector indicator colours and condition size text. The placement and
 * browser methods don't change the document. Each turns its arguments into one line of text and
 * appends it to PlacementRequests or BrowserRequests, so readers of those shared lists see the
 * requests in call order. The indicator colours live in three static fields that are shared by the
 * whole process. Disposing an instance disposes only the wrapped proxy.
 */
using System;
using Autodesk.Revit.Proxy.UI;

namespace Autodesk.Revit.UI
{
    public class UIFabricationUtils : IDisposable
    {
        /// <summary>
        /// Null when the constructor's object is not a UIFabricationUtilsProxy.
        /// </summary>
        internal UIFabricationUtilsProxy m_proxy;

        internal UIFabricationUtils(object proxy)
        {
            // The as cast gives null instead of throwing for an object of another type, and
            // getProxy then returns null.
            m_proxy = proxy as UIFabricationUtilsProxy;
        }

        internal UIFabricationUtilsProxy getProxy() => m_proxy;

        /// <summary>The parts put on the cursor for placement, newest last (the host's placement editor takes them from here).</summary>
        public static System.Collections.Generic.List<string> PlacementRequests { get; } = new System.Collections.Generic.List<string>();

        public static void PlaceFabricationPart(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.FabricationServiceButton button)
        {
            // doc is tested first, so when both arguments are null the exception names "doc".
            // Nothing is recorded unless both checks pass.
            if (doc == null || button == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException(new Autodesk.Revit.Exceptions.FunctionId(), doc == null ? "doc" : "button");
            // Example: service 3, palette 1, button 4 is recorded as "service 3 palette 1 button
            // 4".
            PlacementRequests.Add($"service {button.ServiceId} palette {button.PaletteIndex} button {button.ButtonIndex}");
        }

        public static void PlaceFabricationPart(Autodesk.Revit.DB.Document doc, int serviceId, Autodesk.Revit.DB.FabricationItemFile itemFile)
        {
            // Same check order as the button overload: "doc" is named when both are null.
            if (doc == null || itemFile == null) throw new Autodesk.Revit.Exceptions.ArgumentNullException(new Autodesk.Revit.Exceptions.FunctionId(), doc == null ? "doc" : "itemFile");
            // Example: service 7 with item file identifier "A" is recorded as "service 7 item file
            // A".
            PlacementRequests.Add($"service {serviceId} item file {itemFile.Identifier}");
        }

        // What the fabrication part browser's panes tell the host's fabrication editor (the stand-in keeps it), newest last.
        public static System.Collections.Generic.List<string> BrowserRequests { get; } = new System.Collections.Generic.List<string>();
        /// <summary>
        /// None of these browser methods reads doc. Each call appends one line, so the same call
        /// made twice leaves two identical entries, and a bool is written as True or False.
        /// </summary>
        public static void SetServiceSwapOutService(Autodesk.Revit.DB.Document doc, int serviceId) => BrowserRequests.Add($"swap-out service {serviceId}");
        public static void SetServiceSwapOutPalette(Autodesk.Revit.DB.Document doc, int paletteIndex) => BrowserRequests.Add($"swap-out palette {paletteIndex}");
        public static void SetServiceSwapOutRestrictPalette(Autodesk.Revit.DB.Document doc, bool restrict) => BrowserRequests.Add($"swap-out restrict palette {restrict}");
        public static void SetChangeServiceMappingState(Autodesk.Revit.DB.Document doc, bool state) => BrowserRequests.Add($"change service mapping {state}");
        public static void SetChangeServiceDeleteFailuresState(Autodesk.Revit.DB.Document doc, bool state) => BrowserRequests.Add($"change service delete failures {state}");
        public static void SetCanFinishChangeService(Autodesk.Revit.DB.Document doc, bool canFinish) => BrowserRequests.Add($"change service can finish {canFinish}");
        /// <summary>
        /// Pairs are written as key-&gt;value, separated by a comma and a space, in the
        /// dictionary's enumeration order. An empty dictionary leaves only the prefix, and a null
        /// one makes Enumerable.Select throw.
        /// </summary>
        public static void SetServiceSwapOutPartTypeMappings(Autodesk.Revit.DB.Document doc, System.Collections.Generic.IDictionary<Autodesk.Revit.DB.ElementId, Autodesk.Revit.DB.ElementId> mappings) =>
            BrowserRequests.Add("swap-out part types " + string.Join(", ", System.Linq.Enumerable.Select(mappings, x => $"{x.Key}->{x.Value}")));
        /// <summary>
        /// Example: a size map with size string "100", mapped width 100 and depth 50 is written as
        /// "100-&gt;100x50".
        /// </summary>
        public static void SetServiceSwapOutSizeMappings(Autodesk.Revit.DB.Document doc, System.Collections.Generic.ISet<Autodesk.Revit.DB.Fabrication.FabricationPartSizeMap> mappings) =>
            BrowserRequests.Add("swap-out sizes " + string.Join(", ", System.Linq.Enumerable.Select(mappings, x => $"{x.SizeString}->{x.MappedWidthDiameter}x{x.MappedDepth}")));
        /// <summary>
        /// Unlike the other bool setters, the flag is written as the word ticked or unticked.
        /// </summary>
        public static void SetRouteFillPartTypeTicked(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.ElementId partTypeId, bool ticked) => BrowserRequests.Add($"route fill part type {partTypeId} {(ticked ? "ticked" : "unticked")}");
        public static void HighlightPartType(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.ElementId partTypeId) => BrowserRequests.Add($"highlight part type {partTypeId}");
        public static void HighlightService(Autodesk.Revit.DB.Document doc, int serviceId) => BrowserRequests.Add($"highlight service {serviceId}");
        /// <summary>
        /// A null size records "highlight size " with nothing after it, because of the
        /// null-conditional access.
        /// </summary>
        public static void HighlightSize(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.Fabrication.FabricationPartSizeMap size) => BrowserRequests.Add($"highlight size {size?.SizeString}");
        public static void HighlightShape(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.ConnectorProfileType profile) => BrowserRequests.Add($"highlight shape {profile}");

        /// <summary>A model's fabrication configuration is connected to its source while it holds a valid configuration.</summary>
        public static bool IsFabConfigConnectedToSource(Autodesk.Revit.DB.Document doc) =>
            Autodesk.Revit.DB.FabricationConfiguration.GetFabricationConfiguration(doc)?.HasValidConfiguration() ?? false;

        // the colours of open connector indicators: in plan, towards and away from the viewer
        private static Autodesk.Revit.DB.Color s_planColor = new Autodesk.Revit.DB.Color(255, 0, 0), s_towardsColor = new Autodesk.Revit.DB.Color(0, 128, 0), s_awayColor = new Autodesk.Revit.DB.Color(0, 0, 255);
        /// <summary>
        /// Each getter returns the colour last given to the matching setter. Until then it returns
        /// the default: plan (255,0,0), towards (0,128,0) or away (0,0,255).
        /// </summary>
        public static Autodesk.Revit.DB.Color GetOpenConnectorIndicatorPlanColor() => s_planColor;
        public static Autodesk.Revit.DB.Color GetOpenConnectorIndicatorTowardsColor() => s_towardsColor;
        public static Autodesk.Revit.DB.Color GetOpenConnectorIndicatorAwayColor() => s_awayColor;
        /// <summary>
        /// Whatever is passed, null included, is stored and returned by the matching getter from
        /// then on.
        /// </summary>
        public static void SetOpenConnectorIndicatorPlanColor(Autodesk.Revit.DB.Color color) => s_planColor = color;
        public static void SetOpenConnectorIndicatorTowardsColor(Autodesk.Revit.DB.Color color) => s_towardsColor = color;
        public static void SetOpenConnectorIndicatorAwayColor(Autodesk.Revit.DB.Color color) => s_awayColor = color;

        /// <summary>The sizes a button's condition takes, in the document's units: from the previous condition's limit up to its own.</summary>
        public static string GetConditionSizeDescription(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.FabricationServiceButton button, int condition, object options)
        {
            // Buttons in the piping domain are formatted as pipe sizes, and buttons in any other
            // domain as duct sizes.
            Autodesk.Revit.DB.ForgeTypeId spec = button.Domain == Autodesk.Revit.DB.ConnectorDomainType.Piping ? Autodesk.Revit.DB.SpecTypeId.PipeSize : Autodesk.Revit.DB.SpecTypeId.DuctSize;
            string Format(double size) => Autodesk.Revit.DB.UnitFormatUtils.Format(doc.GetUnits(), spec, size, false);
            // condition must be a valid index into button.Conditions. Condition 0 also needs no
            // earlier entry.
            double max = button.Conditions[condition].MaxSize;
            // Example: with condition limits 2 and 4, condition 0 gives "<= 2" and condition 1
            // gives "2 - 4", each number formatted in the document's units.
            return condition == 0 ? $"<= {Format(max)}" : $"{Format(button.Conditions[condition - 1].MaxSize)} - {Format(max)}";
        }

        public void Dispose()
        {
            // The static lists and colours are left as they are.
            m_proxy?.Dispose();
        }
    }
}

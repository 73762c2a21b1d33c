using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using ResultsExplorer.Addin;
using ResultsExplorer.Avf;

using System.Windows;

namespace ResultsExplorer.Wpf
{ 
    /// <summary>
    /// Copies the override values through SetOverrideProperties. The color arrays are shared with
    /// the source object, not copied.
    /// </summary>
    public class OverridenDisplayStyle : DisplayStyleOverrideProperties
    {
        /// <summary>
        /// Style key represents the global LinearGradient, Bar etc custom
        /// type ui colour field style keys, but overriden values.
        /// </summary>
        public StyleKey DisplayStyle { get; set; } = StyleKey.Default();

        /// <summary>
        /// Style key represents the global LinearGradient, Bar etc custom 
        /// type ui colour field style keys, overrides values found in UI.
        /// </summary>
        public StyleKey OriginDisplayStyle { get; set; } = StyleKey.Default();

        public OverridenDisplayStyle(DisplayStyleOverrideProperties data)
        {
            SetOverrideProperties(data);
        }
        public void SetOverrideProperties(DisplayStyleOverrideProperties data)
        {
            Labels = data.Labels;
            ColorMin = data.ColorMin;
            ColorMax = data.ColorMax;
            ColoringType = data.ColoringType;
            Transparency = data.Transparency;
            // The Override* flags say which of the copied values replace the ones from the base
            // style.
            ResultsTypeId = data.ResultsTypeId;

            OverrideLabels = data.OverrideLabels;
            OverrideColorMin = data.OverrideColorMin;
            OverrideColorMax = data.OverrideColorMax;
            OverrideColoringType = data.OverrideColoringType;
            OverrideTransparency = data.OverrideTransparency;
        }
    }
}

/*
 * Layers display style override data over DisplayStylePropertiesData. The first subclass adds
 * nothing to its base. The second adds a results type id and one Override flag for each style
 * property, so a caller can tell which values replace the original style. Its copy constructor
 * takes the five base values from a data object.
 */
using System.Windows;
using System.Windows.Interop;
using System.Windows.Threading;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.DB.Structure;

using ResultsExplorer.Avf;
using ResultsExplorer.Dialog;
using ResultsExplorer.Addin;

namespace ResultsExplorer.Wpf
{
    public class DisplayStyleOverridePropertiesData : DisplayStylePropertiesData
    {
        public DisplayStyleOverridePropertiesData()
        {
        }
    }

    public class DisplayStyleOverrideProperties : DisplayStyleOverridePropertiesData
    {
        public DisplayStyleOverrideProperties()
        {
        }

        /// <summary>
        /// Only the five style values are copied; ResultsTypeId stays empty and every Override flag
        /// stays false. The color arrays are assigned by reference, so both objects share the same
        /// arrays.
        /// </summary>
        public DisplayStyleOverrideProperties(DisplayStyleOverridePropertiesData data)
        {
            Labels = data.Labels;
            ColorMin = data.ColorMin;
            ColorMax = data.ColorMax;
            ColoringType = data.ColoringType;
            Transparency = data.Transparency;
        }

        public string ResultsTypeId { get; set; } = "";
        public bool OverrideLabels { get; set; }
        public bool OverrideColorMin { get; set; }
        public bool OverrideColorMax { get; set; }
        public bool OverrideColoringType { get; set; }
        public bool OverrideTransparency { get; set; }
    }
}

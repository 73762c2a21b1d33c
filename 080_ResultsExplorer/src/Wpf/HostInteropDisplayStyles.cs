using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.ExtensibleStorage;
using System.Windows.Threading;

using ResultsExplorer.Avf;
using ResultsExplorer.Addin;

namespace ResultsExplorer.Wpf
{
    /// <summary>
    /// Colors are RGB triples in the 0–255 range. The defaults run from red at the minimum to blue
    /// at the maximum.
    /// </summary>
    public class DisplayStylePropertiesData
    {
        /// <summary>
        /// Display Labels along with display color bands.
        /// </summary>
        public bool Labels { get; set; } = true;

        /// <summary>
        /// Minimum color value of the color band.
        /// </summary>
        public int[] ColorMin { get; set; } = new int[3] { 255, 0, 0 };
        
        /// <summary>
        /// Maximum color value of the color band.
        /// </summary>
        public int[] ColorMax { get; set; } = new int[3] { 0, 0, 255 };
        
        /// <summary>
        /// User-selected coloring type.
        /// </summary>
        public string ColoringType { get; set; } = string.Empty;
        
        /// <summary>
        /// Transparency percentage of the maximum valued color band. Transparency increases from 0% of the minimum value to 
        /// "Transparency"% of the max value. Therefore, 50% transparency means 100% transparency will never occur in the results visualization.
        /// </summary>
        public int Transparency { get; set; } = 50;
    }

    /// <summary>
    /// Custom UI display style value. This is a json serializable properties class used to pass display style properties to the UI.  It must 
    /// be updated as different display style values are added. The parent class, DisplayStylePropertiesData, 
    /// contains the list of properties which are available to edit in the template.
    /// </summary>
    public class DisplayStyle
    {
        public DisplayStyle()
        {
        }

        /// <summary>
        /// Flags values are powers of two so a style can combine several types. For example,
        /// Diagram|Vector = 3.
        /// </summary>
        [Flags]
        public enum DisplayStyleType
        {
            Default = 0,
			Diagram = 1,
			Vector = 2,
			ColoredSurface = 4,
			MarkersWithText = 8,
			DeformedShape = 16
        }

        public DisplayStyle.DisplayStyleType displayStyleType { get; set; }

        /// <summary>
        /// Name of the display style. 
        /// </summary>
        public string Name { get; set; } = string.Empty;

        /// <summary>
        /// Id of the display style. Not necessary for the UI or API.
        /// </summary>
        public long Id { get; set; } = -1;

        public int[] Visualizations { get; set; } = Array.Empty<int>();
        /// <summary>
        /// The default rounding step is 1.
        /// </summary>
        public double Rounding { get; set; } = 1;
        public DisplayStylePropertiesData Properties { get; set; } = new DisplayStylePropertiesData();
    }
}

/*
 * Carries one graphic-override request: which views to change, which elements and/or categories to
 * target, and a set of optional override values. Every override field is nullable, and the tool
 * skips a null field when it builds the Revit override settings, so the target keeps its current
 * value for that property. The tool checks ViewIds, the target lists, the line-weight and
 * transparency ranges, and the pattern ids before anything is written. For Coordination Model link
 * instances, only SurfaceTransparency and SurfaceForegroundPatternColor are used.
 */
using System.ComponentModel;
using Autodesk.Revit.DB;

namespace Autodesk.MCP.Tools.Tools.VisualGraphics.Model
{
    public class ElementsGraphicOverridesData
    {
        /// <summary>
        /// Must hold at least one id; each view is processed in its own transaction and reported on
        /// separately.
        /// </summary>
        [Description("Ids of the views to override graphics in.")]
        public long[] ViewIds { get; set; }

        /// <summary>
        /// ElementIds and Categories may each be null or empty, but not both, or the tool rejects
        /// the request.
        /// </summary>
        [Description("Ids of the elements to override graphics for ; leave null to override only for categories.")]
        public long[] ElementIds { get; set; }

        [Description("Element categories to override graphics for ; leave null to override only for individual elements.")]
        public BuiltInCategory[] Categories { get; set; }

        [Description("Color to be applied to the cut background.")]
        public Autodesk.Revit.DB.Color CutBackgroundPatternColor { get; set; }

        /// <summary>
        /// Pattern ids are checked against the document up front: the fill-pattern fields must name
        /// a FillPatternElement, and the line-pattern fields a LinePatternElement.
        /// </summary>
        [Description("Id of a fill pattern to be applied to the cut background.")]
        public long? CutBackgroundPatternId { get; set; }

        [Description("Whether the cut background pattern is to be visible or not.")]
        public bool? IsCutBackgroundPatternVisible { get; set; }

        [Description("Color to be applied to the cut foreground.")]
        public Autodesk.Revit.DB.Color CutForegroundPatternColor { get; set; }

        [Description("Id of a fill pattern to be applied to the cut foreground.")]
        public long? CutForegroundPatternId { get; set; }

        [Description("Whether the cut foreground pattern is to be visible or not.")]
        public bool? IsCutForegroundPatternVisible { get; set; }

        [Description("Color to be applied to the cut line.")]
        public Autodesk.Revit.DB.Color CutLineColor { get; set; }

        [Description("Id of a line pattern to be applied to the cut line.")]
        public long? CutLinePatternId { get; set; }

        /// <summary>
        /// The tool checks this only when it is set: null skips the range check, while 0 or 17
        /// rejects the whole request.
        /// </summary>
        [Description("Cut line weight (thickness) to be applied, from 1 to 16.")]
        public int? CutLineWeight { get; set; }

        [Description("Detail level to be applied ; this is available only for categories, and not for individual elements - applying it to individual elements will take no effect.")]
        public ViewDetailLevel? DetailLevel { get; set; }

        [Description("Whether to apply halftone.")]
        public bool? Halftone { get; set; }

        [Description("Color to be applied to the projection line.")]
        public Autodesk.Revit.DB.Color ProjectionLineColor { get; set; }

        [Description("Id of a line pattern to be applied to the projection line.")]
        public long? ProjectionLinePatternId { get; set; }

        [Description("Projection line weight (thickness) to be applied, from 1 to 16.")]
        public int? ProjectionLineWeight { get; set; }

        [Description("Color to be applied to the surface background.")]
        public Autodesk.Revit.DB.Color SurfaceBackgroundPatternColor { get; set; }

        [Description("Id of a fill pattern to be applied to the surface background.")]
        public long? SurfaceBackgroundPatternId { get; set; }

        [Description("Whether the surface background pattern is to be visible or not.")]
        public bool? IsSurfaceBackgroundPatternVisible { get; set; }

        [Description("Color to be applied to the surface foreground.")]
        public Autodesk.Revit.DB.Color SurfaceForegroundPatternColor { get; set; }

        [Description("Id of a fill pattern to be applied to the surface foreground.")]
        public long? SurfaceForegroundPatternId { get; set; }

        [Description("Whether the surface foreground pattern is to be visible or not.")]
        public bool? IsSurfaceForegroundPatternVisible { get; set; }

        /// <summary>
        /// Range-checked like the line weights; it is also one of the two fields applied to
        /// Coordination Model link instances.
        /// </summary>
        [Description("Surface transparency value to be applied, from 0 (no transparent at all) to 100 (fully transparent).")]
        public int? SurfaceTransparency { get; set; }
    }
}

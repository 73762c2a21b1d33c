// Stand-in for the CAD host's data-model API: OverrideGraphicSettings, how a view draws an element or category instead of its defaults.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Stores each override in a dictionary keyed by its property name; getters return the stored
    /// value or a fixed default, and setters store their argument unchecked and return this
    /// instance for chaining.
    /// </summary>
    public class OverrideGraphicSettings : APIObject
    {
        private readonly Dictionary<string, object> m_values;

        public OverrideGraphicSettings() => m_values = new Dictionary<string, object>();

        /// <summary>
        /// A null other gives empty settings here, unlike the host, which throws
        /// ArgumentNullException.
        /// </summary>
        public OverrideGraphicSettings(OverrideGraphicSettings other) => m_values = new Dictionary<string, object>(other?.m_values ?? new Dictionary<string, object>());

        private T Get<T>(string name, T fallback) => m_values.TryGetValue(name, out object value) ? (T)value : fallback;

        private OverrideGraphicSettings Set(string name, object value)
        {
            m_values[name] = value;
            return this;
        }

        public Color CutBackgroundPatternColor => Get<Color>(nameof(CutBackgroundPatternColor), null);
        public OverrideGraphicSettings SetCutBackgroundPatternColor(Color color) => Set(nameof(CutBackgroundPatternColor), color);

        public ElementId CutBackgroundPatternId => Get(nameof(CutBackgroundPatternId), ElementId.InvalidElementId);
        public OverrideGraphicSettings SetCutBackgroundPatternId(ElementId id) => Set(nameof(CutBackgroundPatternId), id);

        public bool IsCutBackgroundPatternVisible => Get(nameof(IsCutBackgroundPatternVisible), true);
        public OverrideGraphicSettings SetCutBackgroundPatternVisible(bool value) => Set(nameof(IsCutBackgroundPatternVisible), value);

        public Color CutForegroundPatternColor => Get<Color>(nameof(CutForegroundPatternColor), null);
        public OverrideGraphicSettings SetCutForegroundPatternColor(Color color) => Set(nameof(CutForegroundPatternColor), color);

        public ElementId CutForegroundPatternId => Get(nameof(CutForegroundPatternId), ElementId.InvalidElementId);
        public OverrideGraphicSettings SetCutForegroundPatternId(ElementId id) => Set(nameof(CutForegroundPatternId), id);

        public bool IsCutForegroundPatternVisible => Get(nameof(IsCutForegroundPatternVisible), true);
        public OverrideGraphicSettings SetCutForegroundPatternVisible(bool value) => Set(nameof(IsCutForegroundPatternVisible), value);

        public Color CutLineColor => Get<Color>(nameof(CutLineColor), null);
        public OverrideGraphicSettings SetCutLineColor(Color color) => Set(nameof(CutLineColor), color);

        public ElementId CutLinePatternId => Get(nameof(CutLinePatternId), ElementId.InvalidElementId);
        public OverrideGraphicSettings SetCutLinePatternId(ElementId id) => Set(nameof(CutLinePatternId), id);

        public int CutLineWeight => Get(nameof(CutLineWeight), -1);
        /// <summary>
        /// Any int is kept here; the host throws unless the pen number is 1 to 16 or -1.
        /// </summary>
        public OverrideGraphicSettings SetCutLineWeight(int value) => Set(nameof(CutLineWeight), value);

        public ViewDetailLevel DetailLevel => Get(nameof(DetailLevel), ViewDetailLevel.Undefined);
        public OverrideGraphicSettings SetDetailLevel(ViewDetailLevel detailLevel) => Set(nameof(DetailLevel), detailLevel);

        public bool Halftone => Get(nameof(Halftone), false);
        public OverrideGraphicSettings SetHalftone(bool value) => Set(nameof(Halftone), value);

        public Color ProjectionLineColor => Get<Color>(nameof(ProjectionLineColor), null);
        public OverrideGraphicSettings SetProjectionLineColor(Color color) => Set(nameof(ProjectionLineColor), color);

        public ElementId ProjectionLinePatternId => Get(nameof(ProjectionLinePatternId), ElementId.InvalidElementId);
        public OverrideGraphicSettings SetProjectionLinePatternId(ElementId id) => Set(nameof(ProjectionLinePatternId), id);

        public int ProjectionLineWeight => Get(nameof(ProjectionLineWeight), -1);
        public OverrideGraphicSettings SetProjectionLineWeight(int value) => Set(nameof(ProjectionLineWeight), value);

        public Color SurfaceBackgroundPatternColor => Get<Color>(nameof(SurfaceBackgroundPatternColor), null);
        public OverrideGraphicSettings SetSurfaceBackgroundPatternColor(Color color) => Set(nameof(SurfaceBackgroundPatternColor), color);

        public ElementId SurfaceBackgroundPatternId => Get(nameof(SurfaceBackgroundPatternId), ElementId.InvalidElementId);
        public OverrideGraphicSettings SetSurfaceBackgroundPatternId(ElementId id) => Set(nameof(SurfaceBackgroundPatternId), id);

        public bool IsSurfaceBackgroundPatternVisible => Get(nameof(IsSurfaceBackgroundPatternVisible), true);
        public OverrideGraphicSettings SetSurfaceBackgroundPatternVisible(bool value) => Set(nameof(IsSurfaceBackgroundPatternVisible), value);

        public Color SurfaceForegroundPatternColor => Get<Color>(nameof(SurfaceForegroundPatternColor), null);
        public OverrideGraphicSettings SetSurfaceForegroundPatternColor(Color color) => Set(nameof(SurfaceForegroundPatternColor), color);

        public ElementId SurfaceForegroundPatternId => Get(nameof(SurfaceForegroundPatternId), ElementId.InvalidElementId);
        public OverrideGraphicSettings SetSurfaceForegroundPatternId(ElementId id) => Set(nameof(SurfaceForegroundPatternId), id);

        public bool IsSurfaceForegroundPatternVisible => Get(nameof(IsSurfaceForegroundPatternVisible), true);
        public OverrideGraphicSettings SetSurfaceForegroundPatternVisible(bool value) => Set(nameof(IsSurfaceForegroundPatternVisible), value);

        public int SurfaceTransparency => Get(nameof(SurfaceTransparency), 0);
        /// <summary>
        /// Any int is kept here; the host throws for a transparency outside 0 to 100.
        /// </summary>
        public OverrideGraphicSettings SetSurfaceTransparency(int value) => Set(nameof(SurfaceTransparency), value);
    }
}

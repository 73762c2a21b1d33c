// Stand-in for the CAD host's data-model API: AnalysisDisplayColorSettings, the colour range of an analysis display style.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.Analysis
{
    /// <summary>
    /// IsValidObject is fixed at true in this stub, unlike the host's settings objects, which
    /// report false once disposed.
    /// </summary>
    public class AnalysisDisplayColorSettings
    {
        private List<AnalysisDisplayColorEntry> m_intermediate = new List<AnalysisDisplayColorEntry>();

        public AnalysisDisplayColorSettings() { }

        public AnalysisDisplayColorSettings(AnalysisDisplayColorSettings other)
        {
            MinColor = other.MinColor;
            MaxColor = other.MaxColor;
            ColorSettingsType = other.ColorSettingsType;
            m_intermediate = new List<AnalysisDisplayColorEntry>(other.m_intermediate);
        }

        public bool IsValidObject => true;

        public Color MinColor { get; set; } = new Color(0, 0, 255);

        public Color MaxColor { get; set; } = new Color(255, 0, 0);

        public AnalysisDisplayStyleColorSettingsType ColorSettingsType { get; set; }

        public IList<AnalysisDisplayColorEntry> GetIntermediateColors() => new List<AnalysisDisplayColorEntry>(m_intermediate);

        public void SetIntermediateColors(IList<AnalysisDisplayColorEntry> entries) => m_intermediate = new List<AnalysisDisplayColorEntry>(entries);
    }
}

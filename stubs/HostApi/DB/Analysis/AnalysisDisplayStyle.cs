// Stand-in for the CAD host's data-model API: AnalysisDisplayStyle, a named display style element holding one kind of settings plus colour and legend.
using System;
using System.Linq;

namespace Autodesk.Revit.DB.Analysis
{
    public class AnalysisDisplayStyle : Element
    {
        private AnalysisDisplayColoredSurfaceSettings m_surface;
        private AnalysisDisplayMarkersAndTextSettings m_markers;
        private AnalysisDisplayDiagramSettings m_diagram;
        private AnalysisDisplayVectorSettings m_vector;
        private AnalysisDisplayDeformedShapeSettings m_deformed;
        private AnalysisDisplayColorSettings m_color;
        private AnalysisDisplayLegendSettings m_legend;

        private static AnalysisDisplayStyle Create(Document document, string name, AnalysisDisplayColorSettings color, AnalysisDisplayLegendSettings legend, Action<AnalysisDisplayStyle> set)
        {
            document.RequireTransaction();
            if (document.Elements.OfType<AnalysisDisplayStyle>().Any(s => s.Name == name))
                throw new Autodesk.Revit.Exceptions.ArgumentException("The name is already used by another analysis display style.", "name");
            var style = new AnalysisDisplayStyle { Name = name, m_color = new AnalysisDisplayColorSettings(color), m_legend = new AnalysisDisplayLegendSettings(legend) };
            set(style);
            return document.CreateElement(style);
        }

        public static AnalysisDisplayStyle CreateAnalysisDisplayStyle(Document document, string name, AnalysisDisplayColoredSurfaceSettings settings, AnalysisDisplayColorSettings color, AnalysisDisplayLegendSettings legend) =>
            Create(document, name, color, legend, s => s.m_surface = new AnalysisDisplayColoredSurfaceSettings(settings));

        public static AnalysisDisplayStyle CreateAnalysisDisplayStyle(Document document, string name, AnalysisDisplayMarkersAndTextSettings settings, AnalysisDisplayColorSettings color, AnalysisDisplayLegendSettings legend) =>
            Create(document, name, color, legend, s => s.m_markers = new AnalysisDisplayMarkersAndTextSettings(settings));

        public static AnalysisDisplayStyle CreateAnalysisDisplayStyle(Document document, string name, AnalysisDisplayDiagramSettings settings, AnalysisDisplayColorSettings color, AnalysisDisplayLegendSettings legend) =>
            Create(document, name, color, legend, s => s.m_diagram = new AnalysisDisplayDiagramSettings(settings));

        public static AnalysisDisplayStyle CreateAnalysisDisplayStyle(Document document, string name, AnalysisDisplayVectorSettings settings, AnalysisDisplayColorSettings color, AnalysisDisplayLegendSettings legend) =>
            Create(document, name, color, legend, s => s.m_vector = new AnalysisDisplayVectorSettings(settings));

        public static AnalysisDisplayStyle CreateAnalysisDisplayStyle(Document document, string name, AnalysisDisplayDeformedShapeSettings settings, AnalysisDisplayColorSettings color, AnalysisDisplayLegendSettings legend) =>
            Create(document, name, color, legend, s => s.m_deformed = new AnalysisDisplayDeformedShapeSettings(settings));

        public bool HasColoredSurfaceSettings() => m_surface != null;
        public bool HasMarkersAndTextSettings() => m_markers != null;
        public bool HasDiagramSettings() => m_diagram != null;
        public bool HasVectorSettings() => m_vector != null;
        public bool HasDeformedShapeSettings() => m_deformed != null;

        public AnalysisDisplayColoredSurfaceSettings GetColoredSurfaceSettings() => Require(m_surface);
        public AnalysisDisplayMarkersAndTextSettings GetMarkersAndTextSettings() => Require(m_markers);
        public AnalysisDisplayDiagramSettings GetDiagramSettings() => Require(m_diagram);
        public AnalysisDisplayVectorSettings GetVectorSettings() => Require(m_vector);
        public AnalysisDisplayDeformedShapeSettings GetDeformedShapeSettings() => Require(m_deformed);
        public AnalysisDisplayColorSettings GetColorSettings() => m_color;
        public AnalysisDisplayLegendSettings GetLegendSettings() => m_legend;

        public void SetColoredSurfaceSettings(AnalysisDisplayColoredSurfaceSettings settings) { Require(m_surface); m_surface = new AnalysisDisplayColoredSurfaceSettings(settings); }
        public void SetMarkersAndTextSettings(AnalysisDisplayMarkersAndTextSettings settings) { Require(m_markers); m_markers = new AnalysisDisplayMarkersAndTextSettings(settings); }
        public void SetDiagramSettings(AnalysisDisplayDiagramSettings settings) { Require(m_diagram); m_diagram = new AnalysisDisplayDiagramSettings(settings); }
        public void SetVectorSettings(AnalysisDisplayVectorSettings settings) { Require(m_vector); m_vector = new AnalysisDisplayVectorSettings(settings); }
        public void SetDeformedShapeSettings(AnalysisDisplayDeformedShapeSettings settings) { Require(m_deformed); m_deformed = new AnalysisDisplayDeformedShapeSettings(settings); }
        public void SetColorSettings(AnalysisDisplayColorSettings settings) => m_color = new AnalysisDisplayColorSettings(settings);
        public void SetLegendSettings(AnalysisDisplayLegendSettings settings) => m_legend = new AnalysisDisplayLegendSettings(settings);

        private static T Require<T>(T settings) where T : class =>
            settings ?? throw new Autodesk.Revit.Exceptions.InvalidOperationException("The display style has no settings of this kind.");
    }
}

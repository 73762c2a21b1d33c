// Stand-in for the CAD host's data-model API: EnergyDataSettings, the project's energy analysis settings.
using System.Linq;

namespace Autodesk.Revit.DB.Analysis
{
    public class EnergyDataSettings : Element
    {
        private gbXMLServiceType m_serviceType = gbXMLServiceType.VAVSingleDuct;
        private HVACLoadConstructionClass m_constructionClass = HVACLoadConstructionClass.Medium;
        private HVACLoadLoadsReportType m_reportType = HVACLoadLoadsReportType.Standard;
        private bool m_useHeatingCredits;

        /// <summary>The project's construction set: the document's first MEPBuildingConstruction.</summary>
        public static ElementId GetBuildingConstructionSetElementId(Document document) =>
            document.Elements.OfType<MEPBuildingConstruction>().FirstOrDefault()?.Id ?? ElementId.InvalidElementId;

        /// <summary>The document's settings element, or null when it has none.</summary>
        public static EnergyDataSettings GetEnergyDataSettings(Document document) => document.Elements.OfType<EnergyDataSettings>().FirstOrDefault();

        public gbXMLServiceType ServiceType
        {
            get => m_serviceType;
            set { gbXMLServiceType old = m_serviceType; Modify(() => m_serviceType = old); m_serviceType = value; }
        }

        public HVACLoadConstructionClass BuildingConstructionClass
        {
            get => m_constructionClass;
            set { HVACLoadConstructionClass old = m_constructionClass; Modify(() => m_constructionClass = old); m_constructionClass = value; }
        }

        public HVACLoadLoadsReportType ProjectReportType
        {
            get => m_reportType;
            set { HVACLoadLoadsReportType old = m_reportType; Modify(() => m_reportType = old); m_reportType = value; }
        }

        private AnalysisMode m_analysisType = AnalysisMode.ConceptualMassAndBuildingElement;
        private ElementId m_exportCategory = new ElementId(BuiltInCategory.OST_Rooms);
        private string m_reportsFolder = "";

        /// <summary>The level taken as the ground plane.</summary>
        public ElementId GroundPlane { get; set; } = ElementId.InvalidElementId;

        /// <summary>Whether conceptual zones are split into perimeter and core zones.</summary>
        public bool DividePerimeter { get; set; }

        /// <summary>The depth of the perimeter zones, in feet.</summary>
        public double CoreOffset { get; set; } = 15;

        /// <summary>The target glazing of conceptual masses, 0 to 1.</summary>
        public double PercentageGlazing { get; set; } = 0.4;

        public gbXMLBuildingType BuildingType { get; set; } = gbXMLBuildingType.Office;

        /// <summary>The phase whose elements the energy model is built from.</summary>
        public ElementId ProjectPhase { get; set; } = ElementId.InvalidElementId;

        public AnalysisMode AnalysisType
        {
            get => m_analysisType;
            set { AnalysisMode old = m_analysisType; Modify(() => m_analysisType = old); m_analysisType = value; }
        }

        /// <summary>The category (rooms or spaces) a schematic analysis exports.</summary>
        public ElementId ExportCategory
        {
            get => m_exportCategory;
            set { ElementId old = m_exportCategory; Modify(() => m_exportCategory = old); m_exportCategory = value; }
        }

        /// <summary>The systems-analysis reports folder as entered; it may hold environment variables.</summary>
        public string ReportsFolder => m_reportsFolder;

        public void SetReportsFolder(string folder)
        {
            string old = m_reportsFolder;
            Modify(() => m_reportsFolder = old);
            m_reportsFolder = folder ?? "";
        }

        /// <summary>The reports folder with its environment variables expanded.</summary>
        public string GetReportsFolderParsed() => System.Environment.ExpandEnvironmentVariables(m_reportsFolder);

        public bool UseHeatingCredits
        {
            get => m_useHeatingCredits;
            set { bool old = m_useHeatingCredits; Modify(() => m_useHeatingCredits = old); m_useHeatingCredits = value; }
        }
    }
}

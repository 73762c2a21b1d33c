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

        public bool UseHeatingCredits
        {
            get => m_useHeatingCredits;
            set { bool old = m_useHeatingCredits; Modify(() => m_useHeatingCredits = old); m_useHeatingCredits = value; }
        }
    }
}

// Stand-in for the CAD host's data-model API: GBXMLExportOptions, the options of a gbXML export.
namespace Autodesk.Revit.DB
{
    public class GBXMLExportOptions : APIObject
    {
        public GBXMLExportOptions()
        {
        }

        /// <summary>Exports only the given masses and mass zones.</summary>
        public GBXMLExportOptions(System.Collections.Generic.IList<ElementId> massIds, System.Collections.Generic.IList<ElementId> massZoneIds)
        {
            ExportEnergyModelType = ExportEnergyModelType.SimpleMassModel;
        }

        public ForceGbxmlExportMode ForceGbXMLExport { get; set; }

        public ExportEnergyModelType ExportEnergyModelType { get; set; }
    }
}

// Stand-in for the IFC exporter's configuration library: IFCExportConfiguration, one named set of export options.
namespace Revit.IFC.Export.Utility
{
    public class IFCExportConfiguration
    {
        public string Name { get; set; }

        /// <summary>Shipped with the exporter; never saved in a document.</summary>
        public bool IsBuiltIn { get; set; }

        /// <summary>Made for this session only; never saved in a document.</summary>
        public bool IsInSession { get; set; }

        public bool ExportIFCCommonPropertySets { get; set; } = true;
        public bool ExportInternalRevitPropertySets { get; set; }
        public bool ExportBaseQuantities { get; set; }
        public bool ExportMaterialPsets { get; set; }
        public bool ExportSchedulesAsPsets { get; set; }
        public bool? ExportSpecificSchedules { get; set; }
        public bool ExportUserDefinedPsets { get; set; }
        public string ExportUserDefinedPsetsFileName { get; set; }

        /// <summary>The parameter mapping (template) the export uses.</summary>
        public string PropertyMapping { get; set; }

        public IFCExportConfiguration Clone() => (IFCExportConfiguration)MemberwiseClone();
    }
}

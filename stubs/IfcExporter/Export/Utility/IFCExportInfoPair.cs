// Stand-in for the IFC exporter library: IFCExportInfoPair, the entity and predefined type an element is exported as.
using Revit.IFC.Common.Enums;

namespace Revit.IFC.Export.Utility
{
    public class IFCExportInfoPair
    {
        public IFCEntityType? ExportInstance { get; set; }

        public string PredefinedType { get; set; }
    }
}

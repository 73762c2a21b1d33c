// Stand-in for the CAD host's data-model API: FabricationPartSizeMap.
namespace Autodesk.Revit.DB.Fabrication
{
    public class FabricationPartSizeMap : APIObject
    {
        public string SizeString { get; set; }
        public double WidthDiameter { get; set; }
        public double Depth { get; set; }
        public ConnectorProfileType ProfileType { get; set; } = ConnectorProfileType.Invalid;
        public int ServiceId { get; set; }
        public bool IsProductList { get; set; }
        // what the size becomes in a swap-out
        public bool IsMappedProductList { get; set; }
        public ConnectorProfileType MappedProfileType { get; set; } = ConnectorProfileType.Invalid;
        public int MappedServiceId { get; set; }
        public double MappedWidthDiameter { get; set; }
        public double MappedDepth { get; set; }
    }
}

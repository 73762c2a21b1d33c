// Stand-in for the CAD host's data-model API: FabricationPartSizeMap.
namespace Autodesk.Revit.DB.Fabrication
{
    public class FabricationPartSizeMap : APIObject
    {
        public string SizeString { get; set; }
        public double WidthDiameter { get; set; }
        public double Depth { get; set; }
        public ConnectorProfileType ProfileType { get; set; } = ConnectorProfileType.Invalid;
    }
}

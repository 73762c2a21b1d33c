// Stand-in for the CAD host's data-model API: a material's structural properties (internal units).
namespace Autodesk.Revit.DB
{
    public class StructuralAsset
    {
        public StructuralAssetClass StructuralAssetClass { get; set; }
        public double MinimumTensileStrength { get; set; }
        public double MinimumYieldStress { get; set; }
        public XYZ YoungModulus { get; set; } = XYZ.Zero;
        public double Density { get; set; }
    }
}

// Stand-in for the CAD host's data-model API: FabricationDimensionDefinition.
namespace Autodesk.Revit.DB.Fabrication
{
    public class FabricationDimensionDefinition
    {
        public string Name { get; set; }
        public FabricationDimensionType Type { get; set; }
        public bool IsModifiable { get; set; } = true;
        /// <summary>The value a part starts with.</summary>
        public double Value { get; set; }
    }
}

// Stand-in for the CAD platform's data-model API: an inserted block with its attribute values.
namespace Autodesk.AutoCAD.DatabaseServices
{
    public class BlockReference : Entity
    {
        public BlockReference(BlockTableRecord definition)
        {
            Definition = definition;
        }

        internal BlockTableRecord Definition { get; }

        public string Name => Definition.Name;

        public AttributeCollection AttributeCollection { get; } = new AttributeCollection();
    }
}

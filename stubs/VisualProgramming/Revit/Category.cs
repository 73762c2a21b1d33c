// Stand-in for the visual-programming host's CAD-host node library: Category, a graph's handle on a host category.
namespace Revit.Elements
{
    public class Category
    {
        internal Category(Autodesk.Revit.DB.Category category) => InternalCategory = category;

        internal Autodesk.Revit.DB.Category InternalCategory { get; }

        public long Id => InternalCategory.Id.Value;

        public string Name => InternalCategory.Name;

        public override string ToString() => Name;
    }
}

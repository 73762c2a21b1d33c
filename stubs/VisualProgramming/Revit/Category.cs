// Stand-in for the visual-programming host's CAD-host node library: Category, a graph's handle on a host category.
namespace Revit.Elements
{
    public class Category
    {
        internal Category(Autodesk.Revit.DB.Category category) => InternalCategory = category;

        internal Autodesk.Revit.DB.Category InternalCategory { get; }

        public long Id => InternalCategory.Id.Value;

        /// <summary>The current document's category of that built-in name (OST_...).</summary>
        public static Category ByName(string name) =>
            new Category(Autodesk.Revit.DB.Category.GetCategory(RevitServices.Persistence.DocumentManager.Instance.CurrentDBDocument, System.Enum.Parse<Autodesk.Revit.DB.BuiltInCategory>(name)));

        public string Name => InternalCategory.Name;

        public override string ToString() => Name;
    }
}

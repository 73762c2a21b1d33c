// Stand-in for the visual-programming host's CAD-host node library: Category, a graph's handle on a host category.
namespace Revit.Elements
{
    public class Category
    {
        internal Category(Autodesk.Revit.DB.Category category) => InternalCategory = category;

        internal Autodesk.Revit.DB.Category InternalCategory { get; }

        public long Id => InternalCategory.Id.Value;

        public string Name => InternalCategory.Name;

        /// <summary>The built-in category of that name (e.g. "OST_Walls" or "Walls").</summary>
        public static Category ByName(string name)
        {
            string builtIn = name.StartsWith("OST_") ? name : "OST_" + name.Replace(" ", "");
            if (!System.Enum.TryParse(builtIn, out Autodesk.Revit.DB.BuiltInCategory category))
                throw new System.ArgumentException("Not a category: " + name);
            return new Category(new Autodesk.Revit.DB.Category(new Autodesk.Revit.DB.ElementId(category), builtIn));
        }

        public override string ToString() => Name;
    }
}

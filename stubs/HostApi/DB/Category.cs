// Stand-in for the CAD host's data-model API: Category.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class Category : APIObject
    {
        /// <summary>
        /// The constructor is public in this stub, unlike the host API, which offers no public
        /// constructor and takes its categories from the document.
        /// </summary>
        public Category(ElementId id, string name)
        {
            Id = id;
            Name = name;
        }

        public ElementId Id { get; }

        public string Name { get; }

        /// <summary>
        /// Parent and IsVisibleInUI can be set in this stub, unlike the host, where both are
        /// read-only.
        /// </summary>
        public Category Parent { get; set; }

        public bool IsVisibleInUI { get; set; } = true;

        /// <summary>The subcategories (the stand-in's model fills them).</summary>
        public CategoryNameMap SubCategories { get; } = new CategoryNameMap();

        /// <summary>Whether a view can show or hide the category: any category the UI lists.</summary>
        public bool get_AllowsVisibilityControl(View view) => IsVisibleInUI;

        /// <summary>Whether the view shows the category (its hidden-category setting).</summary>
        public bool get_Visible(View view) => !view.GetCategoryHidden(Id);

        public void set_Visible(View view, bool visible) => view.SetCategoryHidden(Id, !visible);

        /// <summary>The category of the id: one an element of the document has, else a built-in category.</summary>
        public static Category GetCategory(Document document, ElementId categoryId)
        {
            Category used = document.Elements.Select(e => e.Category).FirstOrDefault(c => c != null && c.Id.Value == categoryId.Value);
            if (used != null)
                return used;
            // A category that no element uses comes back as a new object named by its enum
            // identifier, with the OST_ prefix, unlike the host, which returns the document's own
            // category under its display name.
            return System.Enum.IsDefined(typeof(BuiltInCategory), (int)categoryId.Value) && categoryId.Value != (long)BuiltInCategory.INVALID
                ? new Category(categoryId, ((BuiltInCategory)categoryId.Value).ToString())
                : null;
        }

        public static Category GetCategory(Document document, BuiltInCategory categoryId) => GetCategory(document, new ElementId(categoryId));

        /// <summary>Model, except the stand-in's annotation categories (tags, text notes, views).</summary>
        public CategoryType CategoryType =>
            Name.EndsWith("Tags") || Name.EndsWith("TextNotes") || Name.EndsWith("Views") ? CategoryType.Annotation : CategoryType.Model;

        public BuiltInCategory BuiltInCategory => System.Enum.IsDefined(typeof(BuiltInCategory), (int)Id.Value) ? (BuiltInCategory)Id.Value : BuiltInCategory.INVALID;

        public static ForgeTypeId GetBuiltInCategoryTypeId(BuiltInCategory category) => IsBuiltInCategoryValid(category)
            ? new ForgeTypeId("autodesk.revit.category.family:" + category.ToString().Substring(4).ToLowerInvariant() + "-1.0.0")
            : throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The category is not a built-in category.", "category");

        /// <summary>The categories extended properties bind to: the stand-in's model categories.</summary>
        public static System.Collections.Generic.IList<ForgeTypeId> GetBuiltInExtendedPropertiesCategories() =>
            new[] { "Walls", "Doors", "Windows", "Floors", "Roofs", "Columns", "StructuralColumns", "StructuralFraming", "GenericModel" }
                .Select(name => new ForgeTypeId("autodesk.revit.category.family:" + name.ToLowerInvariant() + "-1.0.0")).ToList();

        /// <summary>Whether the id names a built-in category ("autodesk.revit.category.family:NAME-VERSION", see <see cref="GetBuiltInCategoryTypeId"/>).</summary>
        public static bool IsBuiltInCategory(ForgeTypeId categoryTypeId) => FindBuiltInCategory(categoryTypeId) != BuiltInCategory.INVALID;

        public static BuiltInCategory GetBuiltInCategory(ForgeTypeId categoryTypeId)
        {
            BuiltInCategory category = FindBuiltInCategory(categoryTypeId);
            return category != BuiltInCategory.INVALID ? category
                : throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The id is not a built-in category.", "categoryTypeId");
        }

        private static BuiltInCategory FindBuiltInCategory(ForgeTypeId categoryTypeId)
        {
            const string prefix = "autodesk.revit.category.family:";
            string id = categoryTypeId?.TypeId ?? "";
            if (!id.StartsWith(prefix))
                return BuiltInCategory.INVALID;
            string name = System.Text.RegularExpressions.Regex.Replace(id.Substring(prefix.Length), @"-\d+\.\d+\.\d+$", "");
            return System.Enum.GetValues<BuiltInCategory>().FirstOrDefault(c => IsBuiltInCategoryValid(c) && string.Equals(c.ToString().Substring(4), name, System.StringComparison.OrdinalIgnoreCase),
                BuiltInCategory.INVALID);
        }

        public static bool IsBuiltInCategoryValid(BuiltInCategory category) =>
            category != BuiltInCategory.INVALID && System.Enum.IsDefined(category) && category.ToString().StartsWith("OST_");
    }
}

// Stand-in for the CAD host's data-model API: ExtendedPropertiesBindings, the categories a linked parameter schema binds to.
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ExternalData
{
    public class ExtendedPropertiesBindings
    {
        private readonly List<ForgeTypeId> m_categories = new List<ForgeTypeId>();

        public ExtendedPropertiesBindingType BindingType { get; set; }

        public void AddCategory(ForgeTypeId category)
        {
            if (!m_categories.Contains(category)) m_categories.Add(category);
        }

        public void AddCategories(IEnumerable<ForgeTypeId> categories)
        {
            foreach (ForgeTypeId category in categories) AddCategory(category);
        }

        public IList<ForgeTypeId> GetCategories() => m_categories.AsReadOnly();
    }
}

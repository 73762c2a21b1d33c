// Stand-in for the CAD host's data-model API: ColorFillScheme, colours for the elements of a category by the values of one parameter.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ColorFillScheme : Element
    {
        private Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

        public ElementId CategoryId { get; set; } = ElementId.InvalidElementId;

        private ElementId m_parameterDefinition = ElementId.InvalidElementId;

        /// <summary>The parameter whose values the scheme colours.</summary>
        public ElementId ParameterDefinition
        {
            get => m_parameterDefinition;
            set
            {
                ElementId old = m_parameterDefinition;
                Modify(() => m_parameterDefinition = old);
                m_parameterDefinition = value;
            }
        }

        /// <summary>One entry per value the parameter has on the category's elements, with the colour set for it.</summary>
        public IList<ColorFillSchemeEntry> GetEntries() => Document.Elements
            .Where(e => e.Category?.Id.Value == CategoryId.Value)
            .Select(e => e.get_Parameter((BuiltInParameter)(int)ParameterDefinition.Value)?.AsValueString())
            .Where(v => v != null).Distinct().OrderBy(v => v)
            .Select(v => new ColorFillSchemeEntry(v) { Color = m_colors.TryGetValue(v, out Color c) ? c : null }).ToList();

        public void SetEntries(IList<ColorFillSchemeEntry> entries)
        {
            Dictionary<string, Color> old = m_colors;
            Modify(() => m_colors = old);
            m_colors = entries.Where(e => e.Color != null).ToDictionary(e => e.GetStringValue(), e => e.Color);
        }

        /// <summary>A copy of the scheme under the name; needs an open transaction.</summary>
        public ElementId Duplicate(string name)
        {
            var copy = new ColorFillScheme { Category = Category, CategoryId = CategoryId, m_parameterDefinition = m_parameterDefinition, m_colors = new Dictionary<string, Color>(m_colors) };
            Document.CreateElement(copy);
            copy.Name = name;
            return copy.Id;
        }
    }
}

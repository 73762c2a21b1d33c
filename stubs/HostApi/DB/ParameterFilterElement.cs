// Stand-in for the CAD host's data-model API: ParameterFilterElement, a named filter over categories.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ParameterFilterElement : Element
    {
        /// <summary>The filtered categories by name, as the model file gives them.</summary>
        public List<string> CategoryNames { get; set; } = new List<string>();

        public ICollection<ElementId> GetCategories() =>
            CategoryNames.Select(n => System.Enum.TryParse(n, out BuiltInCategory c) ? new ElementId(c) : ElementId.InvalidElementId).ToList();
    }
}

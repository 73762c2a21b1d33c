// Stand-in for the CAD host's data-model API: ViewSheetSet, a named set of views for printing or export.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ViewSheetSet : Element
    {
        /// <summary>The ids of the set's views (a model file's "properties": {"ViewIds": [..]}).</summary>
        public List<long> ViewIds { get; set; } = new List<long>();

        public IEnumerable<View> Views => ViewIds.Select(id => Document?.GetElement(new ElementId(id))).OfType<View>().ToList();
    }
}

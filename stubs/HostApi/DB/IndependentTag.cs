// Stand-in for the CAD host's data-model API: IndependentTag, a tag of an element placed in a view.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// A tag. Its location point is the top-left corner of its head; its "Tagged Element" parameter (an id) names the
    /// element it tags.
    /// </summary>
    public class IndependentTag : Element
    {
        internal const string TaggedElementParameter = "Tagged Element";

        public ISet<LinkElementId> GetTaggedElementIds() => GetOrderedParameters()
            .Where(p => p.Definition.Name == TaggedElementParameter)
            .Select(p => new ElementId(p.StorageType == StorageType.Double ? (long)p.AsDouble() : p.AsInteger()))
            .Where(id => id.Value > 0).Select(id => new LinkElementId(id)).ToHashSet();
    }
}

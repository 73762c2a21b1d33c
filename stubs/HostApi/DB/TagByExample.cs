// Stand-in for the CAD host's data-model API: TagByExample, places a copy of a tag on another host.
using System.Linq;

namespace Autodesk.Revit.DB
{
    public static class TagByExample
    {
        /// <summary>A tag can serve as an example when it tags an element.</summary>
        public static bool IsAllowedTag(IndependentTag tag) => tag != null && tag.GetTaggedElementIds().Count > 0;

        /// <summary>
        /// Creates a tag of the example's type and size on the target (an element of the document), its head placed
        /// where the example's head stands from the example's host.
        /// </summary>
        public static ElementId CreateTagByExample(Document document, View view, IndependentTag exampleTag, LinkElementId target, TagByExampleOptions options)
        {
            Element host = document.GetElement(exampleTag.GetTaggedElementIds().FirstOrDefault()?.HostElementId);
            Element targetElement = document.GetElement(target.HostElementId);
            if (!IsAllowedTag(exampleTag) || targetElement == null || Anchor(targetElement) == null)
            {
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The target cannot be tagged by this example.", "target");
            }

            var tag = new IndependentTag { Name = exampleTag.Name, TypeId = exampleTag.GetTypeId(), Category = exampleTag.Category };
            foreach (Parameter p in exampleTag.GetOrderedParameters().Where(p => p.Definition.Name != IndependentTag.TaggedElementParameter))
            {
                tag.AddParameter(new Parameter(p.Definition.Name, p.StorageType switch
                {
                    StorageType.Integer => p.AsInteger(), StorageType.Double => p.AsDouble(), StorageType.ElementId => p.AsElementId(), _ => p.AsString()
                }));
            }
            tag.AddParameter(new Parameter(IndependentTag.TaggedElementParameter, (int)target.HostElementId.Value));
            XYZ head = (exampleTag.Location as LocationPoint)?.Point ?? XYZ.Zero;
            XYZ offset = host == null || Anchor(host) == null ? XYZ.Zero : head.Subtract(Anchor(host));
            tag.Location = new LocationPoint(Anchor(targetElement).Add(offset));
            return document.CreateElement(tag).Id;
        }

        /// <summary>Where an element stands: its point, or the middle of its curve.</summary>
        private static XYZ Anchor(Element element) => element.Location switch
        {
            LocationPoint p => p.Point,
            LocationCurve c => c.Curve.GetEndPoint(0).Add(c.Curve.GetEndPoint(1)).Divide(2),
            _ => null
        };
    }
}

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

        /// <summary>Tags the referenced element in the view with its head at the point; needs an open transaction.</summary>
        public static IndependentTag Create(Document document, ElementId ownerViewId, Reference referenceToTag, bool addLeader,
            TagMode tagMode, TagOrientation tagOrientation, XYZ tagHeadPosition)
        {
            if (!(document.GetElement(ownerViewId) is View) || document.GetElement(referenceToTag?.ElementId) == null)
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The view or the tagged element does not exist.", "referenceToTag");
            var tag = new IndependentTag { OwnerViewId = ownerViewId, Location = new LocationPoint(tagHeadPosition) };
            tag.AddParameter(new Parameter(TaggedElementParameter, (int)referenceToTag.ElementId.Value));
            return document.CreateElement(tag);
        }

        public XYZ TagHeadPosition
        {
            get => (Location as LocationPoint)?.Point;
            set => Location = new LocationPoint(value);
        }

        public bool HasLeader { get; set; }

        public TagOrientation TagOrientation { get; set; }

        public double RotationAngle { get; set; }

        public LeadersPresentationMode LeadersPresentationMode { get; set; }

        public LeaderEndCondition LeaderEndCondition { get; set; }

        /// <summary>The text of the tag: the tagged element's name.</summary>
        public string TagText => string.Join(", ", GetTaggedLocalElements().Select(e => e.Name));

        /// <summary>True when the tagged element no longer exists.</summary>
        public bool IsOrphaned => GetTaggedLocalElements().Count == 0;

        public IList<Reference> GetTaggedReferences() => GetTaggedLocalElements().Select(e => new Reference(e)).ToList();

        public ICollection<Element> GetTaggedLocalElements() =>
            GetTaggedElementIds().Select(id => Document?.GetElement(id.HostElementId)).Where(e => e != null).ToList();

        public bool IsLeaderVisible(Reference reference) => HasLeader;

        public bool HasLeaderElbow(Reference reference) => false;

        public XYZ GetLeaderElbow(Reference reference) => throw new Exceptions.InvalidOperationException("The leader has no elbow.");

        /// <summary>A free leader ends where the tagged element stands.</summary>
        public XYZ GetLeaderEnd(Reference reference) => (Document?.GetElement(reference)?.Location as LocationPoint)?.Point ?? TagHeadPosition;

        public ISet<LinkElementId> GetTaggedElementIds() => GetOrderedParameters()
            .Where(p => p.Definition.Name == TaggedElementParameter)
            .Select(p => new ElementId(p.StorageType == StorageType.Double ? (long)p.AsDouble() : p.AsInteger()))
            .Where(id => id.Value > 0).Select(id => new LinkElementId(id)).ToHashSet();
    }
}

// Stand-in for the visual-programming host's CAD-host node library: Element, a graph's wrapper of a host element.
using Autodesk.DesignScript.Geometry;
using Autodesk.Revit.DB;
using Revit.GeometryConversion;

namespace Revit.Elements
{
    public abstract class Element
    {
        public abstract Autodesk.Revit.DB.Element InternalElement { get; }

        public long Id => InternalElement.Id.Value;

        /// <summary>Set by a wrapper when it takes its host element.</summary>
        public Autodesk.Revit.DB.ElementId InternalElementId { get; protected set; }

        public string InternalUniqueId { get; protected set; }

        public string UniqueId => InternalElement.UniqueId;

        /// <summary>Runs a wrapper's set-up.</summary>
        protected void SafeInit(System.Action init) => init();

        public string Name => InternalElement.Name;

        /// <summary>The host element's bounding box in graph units; null when the host gives none.</summary>
        public BoundingBox BoundingBox
        {
            get
            {
                var box = InternalElement.get_BoundingBox(null);
                return box == null ? null : BoundingBox.ByCorners(box.Min.ToPoint(true), box.Max.ToPoint(true));
            }
        }

        /// <summary>The element's location point or curve in graph units; null for an element without one.</summary>
        public Autodesk.DesignScript.Geometry.Geometry GetLocation()
        {
            switch (InternalElement.Location)
            {
                case LocationPoint point:
                    return point.Point.ToPoint(true);
                case LocationCurve curve:
                    return curve.Curve.ToProtoType(true);
                default:
                    return null;
            }
        }

        public override string ToString() => $"{GetType().Name}(Id = {Id})";

        public virtual string ToString(string format, System.IFormatProvider formatProvider) => ToString();
    }
}

// Stand-in for the CAD host's data-model API: ReferencePlane, a named plane of a family that geometry and connectors are placed on.
namespace Autodesk.Revit.DB
{
    public class ReferencePlane : Element
    {
        public XYZ BubbleEnd { get; internal set; }
        public XYZ FreeEnd { get; internal set; }
        public XYZ Normal { get; internal set; }

        public Reference GetReference() => new Reference(this);

        public Plane GetPlane() => Plane.CreateByNormalAndOrigin(Normal, BubbleEnd);
    }
}

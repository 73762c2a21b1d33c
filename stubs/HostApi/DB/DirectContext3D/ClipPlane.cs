// Stand-in for the CAD host's direct 3D drawing API: ClipPlane, a plane the view clips the drawing by.
namespace Autodesk.Revit.DB.DirectContext3D
{
    public class ClipPlane : APIObject
    {
        public ClipPlane(XYZ normal, XYZ origin)
        {
            Normal = normal;
            Origin = origin;
        }

        public XYZ Normal { get; }
        public XYZ Origin { get; }
    }
}

using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.DirectContext3D;

namespace Autodesk.CoordinationModelDB
{
    /// <summary>
    /// What a view's last draw of a link saw: camera, clip rectangle and clip planes (used to pick
    /// and snap in that view).
    /// </summary>
    public class DrawInfo
    {
        public Camera camera;
        public Rectangle clipRect;
        public List<ClipPlane> clipPlanes;
    }
}

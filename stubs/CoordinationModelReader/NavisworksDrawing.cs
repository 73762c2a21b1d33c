// Stands in for the coordination-model reader: NavisworksDrawing, a model file opened for drawing, picking and its objects' properties. No model is read here: Create gives null, as for a file the reader can't open.
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.DirectContext3D;

namespace NavisworksDrawing
{
    public class NavisworksDrawing
    {
        private NavisworksDrawing()
        {
        }

        public static NavisworksDrawing Create(string dataSource) => null;

        public void Close()
        {
        }

        public void Destroy()
        {
        }

        public void GetModelParametersInfo(string nameCategoryTitle, ref IList<ExternalDataPropertyInfo> parameters)
        {
        }

        public string GetModelParameterValue(string category, string internalName) => string.Empty;

        public void OverrideColor(Color color)
        {
        }

        public void RegisterMaterial(Color color, double transparency = 0.0)
        {
        }

        public void RenderScene(DisplayStyle displayStyle, IList<ulong> hiddenObjects, IList<ulong> coloredObjects, IDictionary<ulong, Color> objectColors, Color defaultColor = null)
        {
        }

        public Outline GetBoundingBox() => null;

        public Outline GetObjectBoundingBox(ulong objectId) => null;

        public IList<ulong> Pick(Camera camera, Rectangle clipRect, IList<ClipPlane> clipPlanes, int xMin, int yMin, int xMax, int yMax, double eps) => new List<ulong>();

        public void GetAllParametersInfo(string nameCategoryTitle, ref IList<ExternalDataPropertyInfo> parameters)
        {
        }

        public void GetObjectParametersInfo(ulong objectId, string nameCategoryTitle, ref IList<ExternalDataPropertyInfo> parameters)
        {
        }

        public string GetObjectParameterValue(ulong objectId, string category, string internalName) => string.Empty;

        public string GetObjectExternalId(ulong objectId) => string.Empty;

        public void GetExternalIdsMapping(IList<string> externalIds, ref IDictionary<string, ulong> mapping)
        {
        }

        public void GetSnaps(XYZ refPoint, XYZ viewDirection, XYZ upDirection, IList<Plane> clipPlanes, ref List<XYZ> snapLines, ref List<XYZ> snapPoints)
        {
        }

        public void GetSnaps(XYZ refPoint, Camera camera, Rectangle clipRect, IList<ClipPlane> clipPlanes, ref List<XYZ> snapLines, ref List<XYZ> snapPoints)
        {
        }
    }
}

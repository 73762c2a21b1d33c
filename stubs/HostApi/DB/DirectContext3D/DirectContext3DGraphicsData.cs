// Stand-in for the CAD host's data-model API: DirectContext3DGraphicsData, a group of a handle's graphics (a category or schema name); equal by type and id.
namespace Autodesk.Revit.DB.DirectContext3D
{
    public class DirectContext3DGraphicsData : APIObject
    {
        public DirectContext3DGraphicsData(DirectContext3DGraphicsType graphicsType, string graphicsId)
        {
            GraphicsType = graphicsType;
            GraphicsId = graphicsId;
        }

        public DirectContext3DGraphicsType GraphicsType { get; }
        public string GraphicsId { get; }

        public override bool Equals(object obj) => obj is DirectContext3DGraphicsData other && other.GraphicsType == GraphicsType && other.GraphicsId == GraphicsId;

        public override int GetHashCode() => (GraphicsType, GraphicsId).GetHashCode();
    }
}

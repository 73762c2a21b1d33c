// Stand-in for the CAD host's data-model API: RebarShapeDefinitionBySegments, a shape made of straight segments.
namespace Autodesk.Revit.DB.Structure
{
    public class RebarShapeDefinitionBySegments : RebarShapeDefinition
    {
        public int NumberOfSegments { get; set; }

        public System.Collections.Generic.List<RebarShapeVertex> Vertices { get; } = new System.Collections.Generic.List<RebarShapeVertex>();

        public int NumberOfVertices => Vertices.Count;

        public RebarShapeVertex GetVertex(int index) => Vertices[index];
    }
}

// Stand-in for the CAD host's data-model API: PolymeshFacet, one triangle of an exported mesh.
namespace Autodesk.Revit.DB
{
    public class PolymeshFacet : APIObject
    {
        public PolymeshFacet(int v1, int v2, int v3)
        {
            V1 = v1;
            V2 = v2;
            V3 = v3;
        }

        public int V1 { get; }
        public int V2 { get; }
        public int V3 { get; }
    }
}

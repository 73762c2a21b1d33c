// Stand-in for the CAD host's data-model API: DistributionOfNormals, how an exported mesh's normals are given.
namespace Autodesk.Revit.DB
{
    public enum DistributionOfNormals
    {
        AtEachPoint,
        OnePerFace,
        OnEachFacet
    }
}

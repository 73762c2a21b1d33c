// Stand-in for the CAD host's data-model API: ExternallyTaggedNonBRepUsage, what an added geometry object is used for.
namespace Autodesk.Revit.DB
{
    public enum ExternallyTaggedNonBRepUsage
    {
        Annotation,
        Referencing
    }
}

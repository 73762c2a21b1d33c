// Stand-in for the CAD host's data-model API: SectionType.
namespace Autodesk.Revit.DB
{
    public enum SectionType
    {
        Header,
        Body,
        Summary,
        Footer
    }
}

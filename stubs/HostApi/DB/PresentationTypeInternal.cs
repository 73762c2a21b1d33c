// Stand-in for the CAD host's data-model API: PresentationTypeInternal, how a direct shape is presented.
namespace Autodesk.Revit.DB
{
    public enum PresentationTypeInternal
    {
        Normal,
        Hidden
    }
}

// Stand-in for the CAD host's data-model API: RevitLinkType, the type of a linked model.
namespace Autodesk.Revit.DB
{
    public class RevitLinkType : ElementType
    {
    }
}

// Stand-in for the CAD host's data-model API: ViewFamilyType.
namespace Autodesk.Revit.DB
{
    public class ViewFamilyType : Element
    {
        public ViewFamily ViewFamily { get; set; }
    }
}

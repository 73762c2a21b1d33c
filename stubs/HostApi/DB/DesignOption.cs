// Stand-in for the CAD host's data-model API: DesignOption, one option of a design option set.
namespace Autodesk.Revit.DB
{
    public class DesignOption : Element
    {
    }
}

// Stand-in for the CAD host's data-model API: ToposolidType, the type of a toposolid.
namespace Autodesk.Revit.DB
{
    public class ToposolidType : ElementType
    {
    }
}

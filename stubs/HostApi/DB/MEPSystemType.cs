// Stand-in for the CAD host's data-model API: MEPSystemType, the type of an MEP system.
namespace Autodesk.Revit.DB
{
    public class MEPSystemType : ElementType
    {
    }
}

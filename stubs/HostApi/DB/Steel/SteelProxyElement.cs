// Stand-in for the CAD host's data-model API: SteelProxyElement, the host element standing for a fabrication object.
namespace Autodesk.Revit.DB.Steel
{
    public class SteelProxyElement : Element
    {
    }
}

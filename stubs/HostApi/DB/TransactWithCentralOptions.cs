// Stand-in for the CAD host's data-model API: TransactWithCentralOptions.
namespace Autodesk.Revit.DB
{
    public class TransactWithCentralOptions : APIObject
    {
    }
}

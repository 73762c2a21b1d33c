// Stand-in for the CAD host's data-model API: TransactionMode, how the host wraps an external command in a transaction.
namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode
    {
        Manual = 1,
        ReadOnly = 2
    }
}

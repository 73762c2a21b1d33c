// Stand-in for the CAD host's data-model API: TransactionStatus.
namespace Autodesk.Revit.DB
{
    public enum TransactionStatus
    {
        Uninitialized,
        Started,
        RolledBack,
        Committed,
        Pending,
        Error,
        Proceed
    }
}

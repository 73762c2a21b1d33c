// Stand-in for the CAD host's data-model API: UndoOperation, how a change reached the document.
namespace Autodesk.Revit.DB.Events
{
    public enum UndoOperation
    {
        TransactionCommitted,
        TransactionUndone,
        TransactionRedone,
        TransactionGroupRolledBack,
        TransactionRolledBack,
        TransactionFailedAndRolledBack
    }
}

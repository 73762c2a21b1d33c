namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.TransactionStatus" />
/// </summary>
public enum TransactionStatus
{
    //
    // Summary:
    //     Transaction has not started.
    Uninitialized,
    //
    // Summary:
    //     Transaction has started and is ready for operations and database changes.
    Started,
    //
    // Summary:
    //     Changes to the document during the transaction have been rolled back.
    RolledBack,
    //
    // Summary:
    //     Changes have been committed.
    Committed,
    //
    // Summary:
    //     The current state of this transaction is TransactionStatus.Pending.
    Pending,
    //
    // Summary:
    //     Transaction cannot be committed,has been rolled back or is pending.
    Error,
    //
    // Summary:
    //     Expert option only, Errors still exist, but user has chosen to proceed.
    Proceed
}

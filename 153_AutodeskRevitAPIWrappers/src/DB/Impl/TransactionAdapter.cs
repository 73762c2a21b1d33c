using System.Diagnostics.CodeAnalysis;

using Autodesk.Revit.API.Wrappers.Helpers;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

/// <summary>
/// <para>A wrapper around the Transaction class to allow unit testing. </para>
/// </summary>
[ExcludeFromCodeCoverage]
public class TransactionAdapter : ITransaction
{
    /// <summary>
    /// The adapter owns this transaction and releases it when disposed.
    /// </summary>
    private readonly Transaction _transaction;
    private bool _disposedValue;

    /// <summary>
    /// Creates the transaction but does not start it; Start must be called before Commit or
    /// RollBack.
    /// </summary>
    public TransactionAdapter(IDocument document)
    {
        Check.IsNotNull(document);

        var doc = document.ToRevit<Document>();

        _transaction = new Transaction(doc);
    }

    //
    // Summary:
    //     Commits all changes made to the document during the transaction.
    //
    // Returns:
    //     A status indicating whether the transaction was successfully committed (TransactionStatus.Committed),
    //     rolled back (TransactionStatus.RolledBack), or is still active (TransactionStatus.Started).
    public TransactionStatus Commit()
    {
        // The host status is converted to the wrapper's enum.
        var status = _transaction.Commit();

        return status.To<TransactionStatus>();
    }

    public void Dispose()
    {
        Dispose(disposing: true);
        GC.SuppressFinalize(this);
    }

    //
    // Summary:
    //     Rolls back all changes made to the document during the transaction.
    //
    // Returns:
    //     A status indicating whether the transaction was successfully rolled back (TransactionStatus.RolledBack),
    //     committed (TransactionStatus.Committed), or is still active (TransactionStatus.Started).
    public TransactionStatus RollBack()
    {
        var status = _transaction.RollBack();

        return status.To<TransactionStatus>();
    }

    //
    // Summary:
    //     Begins a new transaction with the specified name.
    //
    // Parameters:
    //   name:
    //     The name of the current transaction. This name is used in the undo and redo operations
    //     and appear in the application's Undo and Redo menu items.
    public void Start(
      string name) => _transaction.Start(name);

    /// <summary>
    /// Guarded so that a repeated Dispose does not dispose the host transaction twice.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (_disposedValue) return;

        if (disposing)
        {
            _transaction.Dispose();
        }

        _disposedValue = true;
    }
}

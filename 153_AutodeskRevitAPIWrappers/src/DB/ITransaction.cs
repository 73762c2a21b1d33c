using System;

namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.Transaction" />
/// </summary>
public interface ITransaction : IDisposable
{
    /// <summary>
    ///     Commit ends transaction successfully.
    /// </summary>
    TransactionStatus Commit();

    /// <summary>
    ///     Rollback ends transaction unsuccessfully and roll back operations done in this transaction.
    /// </summary>
    TransactionStatus RollBack();

    /// <summary>
    ///     Start operations for the transaction.
    /// </summary>
    /// <param name="name">Name of the transaction.</param>
    void Start(string name);
}

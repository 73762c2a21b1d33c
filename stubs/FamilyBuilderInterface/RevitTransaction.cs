// Stand-in for the family builder's interface library: RevitTransaction, a transaction that is rolled back unless committed; inside an open transaction it is a sub-transaction.
using System;
using Autodesk.Revit.DB;

public class RevitTransaction : IDisposable
{
    private readonly Transaction m_transaction;
    private readonly SubTransaction m_subTransaction;

    public RevitTransaction(Document document, string name)
    {
        if (document.IsModifiable)
        {
            m_subTransaction = new SubTransaction(document);
            m_subTransaction.Start();
        }
        else
        {
            m_transaction = new Transaction(document, name);
            m_transaction.Start();
        }
    }

    public void Commit()
    {
        TransactionStatus status = m_transaction != null ? m_transaction.Commit() : m_subTransaction.Commit();
        if (status != TransactionStatus.Committed)
            throw new TransactionFailException("The transaction was not committed: " + status);
    }

    public void Dispose()
    {
        if (m_transaction != null && m_transaction.GetStatus() == TransactionStatus.Started) m_transaction.RollBack();
        if (m_subTransaction != null && m_subTransaction.GetStatus() == TransactionStatus.Started) m_subTransaction.RollBack();
    }
}

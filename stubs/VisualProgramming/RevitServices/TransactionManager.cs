// Stand-in for the visual-programming host's CAD-host services: TransactionManager, the one transaction a graph run keeps open on the document.
using Autodesk.Revit.DB;

namespace RevitServices.Transactions
{
    public class TransactionManager
    {
        private Transaction _transaction;

        public static TransactionManager Instance { get; } = new TransactionManager();

        /// <summary>Opens the run's transaction unless one is open.</summary>
        public void EnsureInTransaction(Document document)
        {
            if (_transaction == null || _transaction.GetStatus() != TransactionStatus.Started)
            {
                _transaction = new Transaction(document, "Graph run");
                _transaction.Start();
            }
        }

        /// <summary>A node is done with the transaction; it stays open until the run ends.</summary>
        public void TransactionTaskDone()
        {
        }

        /// <summary>Commits the run's transaction.</summary>
        public void ForceCloseTransaction()
        {
            if (_transaction != null && _transaction.GetStatus() == TransactionStatus.Started)
                _transaction.Commit();
            _transaction = null;
        }
    }
}

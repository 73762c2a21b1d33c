// Stand-in for the CAD host's data-model API: Transaction, the one open scope in which a document may change.
namespace Autodesk.Revit.DB
{
    public class Transaction : APIObject
    {
        private readonly Document m_document;
        private string m_name;
        private int m_mark;
        private TransactionStatus m_status = TransactionStatus.Uninitialized;
        private FailureHandlingOptions m_failureHandlingOptions = new FailureHandlingOptions();

        public Transaction(Document document, string name = null)
        {
            m_document = document ?? throw new Exceptions.ArgumentNullException(new Exceptions.FunctionId(), "document");
            m_name = name;
        }

        /// <summary>A transaction the host makes for itself (not shown in the undo list).</summary>
        public Transaction(Document document, string name, bool isInternal) : this(document, name)
        {
        }

        public TransactionStatus GetStatus() => m_status;

        public string GetName() => m_name;

        public void SetName(string name) => m_name = name;

        public bool HasStarted() => m_status != TransactionStatus.Uninitialized;

        /// <summary>True once the transaction was committed or rolled back.</summary>
        public bool HasEnded() => m_status == TransactionStatus.Committed || m_status == TransactionStatus.RolledBack;

        public TransactionStatus Start() => Start(m_name);

        public TransactionStatus Start(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "A transaction needs a name.", "name");
            }

            if (m_status == TransactionStatus.Started || m_document.m_transaction != null)
            {
                throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "A transaction is already open in the document.");
            }

            m_name = name;
            m_mark = m_document.UndoMark;
            m_document.m_transaction = this;
            return m_status = TransactionStatus.Started;
        }

        /// <summary>Runs the updaters triggered by the transaction's changes, then keeps the changes.</summary>
        public TransactionStatus Commit()
        {
            RequireStarted();
            m_document.RegenerateFreeFormRebars();
            UpdaterRegistry.Execute(m_document);
            m_document.EndTransaction();
            return m_status = TransactionStatus.Committed;
        }

        public FailureHandlingOptions GetFailureHandlingOptions() => m_failureHandlingOptions;

        public void SetFailureHandlingOptions(FailureHandlingOptions options) => m_failureHandlingOptions = options;

        /// <summary>
        /// The options are only stored in this stub and no failures are processed, while the host
        /// uses them when it processes the commit's failures.
        /// </summary>
        public TransactionStatus Commit(FailureHandlingOptions options)
        {
            m_failureHandlingOptions = options;
            return Commit();
        }

        public TransactionStatus RollBack()
        {
            RequireStarted();
            m_document.UndoTo(m_mark);
            m_document.EndTransaction();
            return m_status = TransactionStatus.RolledBack;
        }

        protected override void Dispose(bool disposing)
        {
            if (m_status == TransactionStatus.Started) RollBack();
        }

        private void RequireStarted()
        {
            if (m_status != TransactionStatus.Started)
            {
                throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "The transaction has not been started.");
            }
        }
    }
}

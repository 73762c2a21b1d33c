// Stand-in for the CAD host's data-model API: SubTransaction, a part of the open transaction that can be undone alone.
namespace Autodesk.Revit.DB
{
    public class SubTransaction : APIObject
    {
        private readonly Document m_document;
        private int m_mark;
        private TransactionStatus m_status = TransactionStatus.Uninitialized;

        public SubTransaction(Document document) => m_document = document;

        public TransactionStatus GetStatus() => m_status;

        public TransactionStatus Start()
        {
            m_document.RequireTransaction();
            // Start does not check whether this sub-transaction already started, unlike Revit,
            // which throws then; a second call here just moves the undo mark.
            m_mark = m_document.UndoMark;
            return m_status = TransactionStatus.Started;
        }

        public TransactionStatus Commit()
        {
            RequireStarted();
            return m_status = TransactionStatus.Committed;
        }

        public TransactionStatus RollBack()
        {
            RequireStarted();
            m_document.UndoTo(m_mark);
            return m_status = TransactionStatus.RolledBack;
        }

        protected override void Dispose(bool disposing)
        {
            if (m_status == TransactionStatus.Started && m_document.IsModifiable) RollBack();
        }

        private void RequireStarted()
        {
            if (m_status != TransactionStatus.Started || !m_document.IsModifiable)
            {
                throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "The sub-transaction is not open.");
            }
        }
    }
}

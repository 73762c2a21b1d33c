// Stand-in for the CAD host's data-model API: TransactionGroup, transactions kept or undone together.
namespace Autodesk.Revit.DB
{
    public class TransactionGroup : APIObject
    {
        private readonly Document m_document;
        private string m_name;
        private int m_mark;
        private TransactionStatus m_status = TransactionStatus.Uninitialized;

        public bool HasStarted() => m_status != TransactionStatus.Uninitialized;

        public TransactionGroup(Document document, string name = null)
        {
            m_document = document;
            m_name = name;
        }

        public TransactionStatus GetStatus() => m_status;

        public TransactionStatus Start() => Start(m_name);

        public TransactionStatus Start(string name)
        {
            if (m_document.IsModifiable)
            {
                throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "A group cannot start inside an open transaction.");
            }

            m_name = name;
            m_mark = m_document.UndoMark;
            m_document.m_openGroups++;
            return m_status = TransactionStatus.Started;
        }

        public TransactionStatus Commit() => End(TransactionStatus.Committed);

        /// <summary>
        /// In this stub this is the same as Commit; the host merges the group's transactions into a
        /// single undo item.
        /// </summary>
        public TransactionStatus Assimilate() => End(TransactionStatus.Committed);

        public TransactionStatus RollBack()
        {
            RequireClosable();
            m_document.UndoTo(m_mark);
            return End(TransactionStatus.RolledBack);
        }

        protected override void Dispose(bool disposing)
        {
            if (m_status == TransactionStatus.Started && !m_document.IsModifiable) RollBack();
        }

        private TransactionStatus End(TransactionStatus status)
        {
            RequireClosable();
            if (--m_document.m_openGroups == 0) m_document.ForgetUndo();
            return m_status = status;
        }

        private void RequireClosable()
        {
            if (m_status != TransactionStatus.Started || m_document.IsModifiable)
            {
                throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "The group is not open, or a transaction in it is still open.");
            }
        }
    }
}

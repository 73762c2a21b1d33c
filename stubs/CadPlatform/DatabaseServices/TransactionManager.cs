// Stand-in for the CAD platform's data-model API: a database's transaction manager.
namespace Autodesk.AutoCAD.DatabaseServices
{
    public class TransactionManager
    {
        private readonly Database m_database;

        internal TransactionManager(Database database)
        {
            m_database = database;
        }

        public Transaction StartTransaction() => new Transaction(m_database);

        public Transaction StartOpenCloseTransaction() => new Transaction(m_database);
    }
}

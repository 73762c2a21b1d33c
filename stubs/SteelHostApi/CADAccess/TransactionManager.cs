// Stand-in for the steel host's CAD access API: starts model transactions.
namespace Autodesk.AdvanceSteel.CADAccess
{
    public static class TransactionManager
    {
        public static CADLink.TransactionManagement.Transaction StartTransaction() => new CADLink.TransactionManagement.Transaction();
    }
}

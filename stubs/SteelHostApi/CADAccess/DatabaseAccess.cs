// Stand-in for the steel host's CAD access API: the host's database access objects by name.
namespace Autodesk.AdvanceSteel.CADAccess
{
    public static class DatabaseAccess
    {
        public static class AstCrtlDb
        {
            public static DotNetRoots.DatabaseAccess.AstCrtlDb Instance => DotNetRoots.DatabaseAccess.AstCrtlDb.Instance;
        }
    }
}

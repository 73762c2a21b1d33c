// Stand-in for the steel host's database access: its base database (object representation tables and the like).
namespace Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess
{
    public class AstorBase : DatabaseAccessBasis
    {
        public static AstorBase Instance { get; } = new AstorBase();
    }
}

// Stand-in for the steel host's database access: its base database (object representation tables and the like).
namespace Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess
{
    public class AstorBase : DatabaseAccessBasis
    {
        public static AstorBase Instance { get; } = new AstorBase();

        /// <summary>The names of the ways a work plane can follow its level, in the order of their numbers.</summary>
        public void GetWorkingPlaneLinkMethods(out System.Collections.Generic.List<string> methods)
        {
            methods = new System.Collections.Generic.List<string>();
            foreach (System.Data.DataRow row in DSCODBCCOMLib.HostDatabase.Query("SELECT Name FROM WorkingPlaneLinkMethods ORDER BY [Key]").Rows)
                methods.Add(System.Convert.ToString(row[0]));
        }
    }
}

// Stand-in for the steel host's database access: its user-interface string tables.
namespace Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess
{
    public class AstCrtlDb
    {
        private readonly DSCODBCCOMLib.OdbcUtils m_utils = new DSCODBCCOMLib.OdbcUtils();

        public static AstCrtlDb Instance { get; } = new AstCrtlDb();

        public string readGUI_PRP(int id) { return m_utils.GetGUIString(id); }
        public string readUPS_PRP(int id) { return m_utils.GetUPSString(id); }
    }
}

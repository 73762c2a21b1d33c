// Stand-in for the steel host's database COM library: the creatable table class.
namespace DSCODBCCOMLib
{
    public class OdbcTableClass : OdbcTable
    {
    }
}

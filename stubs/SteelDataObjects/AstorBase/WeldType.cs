// Stands in for the steel host's data object of a row of its weld-type table.
namespace ASDataObjects.AstorBase
{
    public class WeldType
    {
        public int Key { get; set; }
        public string RunName { get; set; }
    }
}

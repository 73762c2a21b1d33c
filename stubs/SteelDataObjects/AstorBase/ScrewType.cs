// Stands in for the steel host's data object of a row of its screw-type table.
namespace ASDataObjects.AstorBase
{
    public class ScrewType
    {
        public int Key { get; set; }
        public string RunName { get; set; }
    }
}

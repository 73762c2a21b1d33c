// Stands in for the steel host's data object of a row of its combined-weld table.
namespace ASDataObjects.AstorBase
{
    public class CombiWelding
    {
        public long Key { get; set; }
        public string RunName { get; set; }
    }
}

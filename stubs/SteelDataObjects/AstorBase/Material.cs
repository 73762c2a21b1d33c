// Stands in for the steel host's data object of a row of its material table.
namespace ASDataObjects.AstorBase
{
    public class Material
    {
        public string Key { get; set; }
        public string RunName { get; set; }
        public int? Group { get; set; }
        public double? Density { get; set; }
    }
}

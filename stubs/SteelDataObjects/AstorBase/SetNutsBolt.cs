// Stands in for the steel host's data object of a row of its nut/washer table.
namespace ASDataObjects.AstorBase
{
    public class SetNutsBolt
    {
        public string Standard { get; set; }
        public string Material { get; set; }
        public double Diameter { get; set; }
        public int? Type { get; set; }
        public double? Height { get; set; }
        public double? Width { get; set; }
        public double? Thickness { get; set; }
    }
}

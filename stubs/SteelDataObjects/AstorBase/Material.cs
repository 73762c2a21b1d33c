// Stands in for the steel host's data object of a row of its material table.
namespace ASDataObjects.AstorBase
{
    public class Material
    {
        public string Key { get; set; }
        public string RunName { get; set; }
        public int? Group { get; set; }
        public double? Density { get; set; }
        public double? Fu { get; set; }
        public double? Fy { get; set; }
        public double? E { get; set; }
        public double? weight { get; set; }
        public string HatchPattern { get; set; }

        public enum GroupTypes
        {
            STEEL,
            CONCRETE
        }
    }
}

// Stands in for the steel host's data object of a row of its bolt-set table (numbered component slots).
namespace ASDataObjects.AstorBase
{
    public class SetOfBolt
    {
        public string Standard { get; set; }
        public string Set { get; set; }
        public string Material { get; set; }
        public double Diameter { get; set; }
        public string Source { get; set; }
        /// <summary>One more than the number of component slots.</summary>
        public int Length { get; set; }
        public string DIN1 { get; set; }
        public double? Diameter1 { get; set; }
        public string Material1 { get; set; }
        public int? Position1 { get; set; }
        public string DIN2 { get; set; }
        public double? Diameter2 { get; set; }
        public string Material2 { get; set; }
        public int? Position2 { get; set; }
        public string DIN3 { get; set; }
        public double? Diameter3 { get; set; }
        public string Material3 { get; set; }
        public int? Position3 { get; set; }
        public string DIN4 { get; set; }
        public double? Diameter4 { get; set; }
        public string Material4 { get; set; }
        public int? Position4 { get; set; }
    }
}

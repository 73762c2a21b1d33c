namespace JointDesignUtils
{
    /// <summary>One bolt group's line in the report's bolt table.</summary>
    public class BoltInfo
    {
        public string Name { get; set; }
        public string BoltType { get; set; }
        public double Diameter { get; set; }
        public int Number { get; set; }
        public string Grade { get; set; }
        public string Assembly { get; set; }
        public double HoleDiameter { get; set; }
        public double Area { get; set; }
    }
}

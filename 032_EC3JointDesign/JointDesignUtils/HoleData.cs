namespace JointDesignUtils
{
    /// <summary>Hole sizes of a bolt pattern, one entry per connected ply.</summary>
    public class HoleData
    {
        private readonly double m_boltDiameter;

        public HoleData(int nPlies, double boltDiameter)
        {
            m_boltDiameter = boltDiameter;
            HorizLength = new double[nPlies];
            VertLength = new double[nPlies];
            HorizOffset = new double[nPlies];
            VertOffset = new double[nPlies];
        }

        public double[] HorizLength { get; }
        public double[] VertLength { get; }
        public double[] HorizOffset { get; }
        public double[] VertOffset { get; }

        /// <summary>Clearance of the first ply's hole over the bolt diameter.</summary>
        public double HoleTolerance
        {
            get { return HorizLength.Length == 0 || HorizLength[0] == 0 ? 0 : HorizLength[0] - m_boltDiameter; }
        }
    }
}

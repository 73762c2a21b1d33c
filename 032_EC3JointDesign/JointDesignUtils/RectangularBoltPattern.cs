using System.Linq;

namespace JointDesignUtils
{
    /// <summary>
    /// A rectangular bolt group: nv bolts vertically and nh horizontally. The spacing arrays hold the
    /// distance from bolt i to bolt i+1 at index i (index 0 and the last index hold no spacing).
    /// </summary>
    public class RectangularBoltPattern
    {
        public RectangularBoltPattern(DesignSystem designSystem, int nv, int nh, double boltDiameter, int nPlies)
        {
            DesignSystem = designSystem;
            this.nv = nv;
            this.nh = nh;
            BoltDiameter = boltDiameter;
            IntermedDistRows = new double[nv + 1];
            IntermedDistCols = new double[nh + 1];
            Hole = new HoleData(nPlies, boltDiameter);
        }

        public DesignSystem DesignSystem { get; }
        public int nv { get; }
        public int nh { get; }
        public double BoltDiameter { get; }
        public double[] IntermedDistRows { get; }
        public double[] IntermedDistCols { get; }
        public HoleData Hole { get; }

        /// <summary>Edge distances: top, bottom, left, right.</summary>
        public double evT { get; set; }
        public double evB { get; set; }
        public double ehL { get; set; }
        public double ehR { get; set; }

        /// <summary>Vertical and horizontal pitch (the first spacing).</summary>
        public double sv { get { return nv > 1 ? IntermedDistRows[1] : 0; } }
        public double sh { get { return nh > 1 ? IntermedDistCols[1] : 0; } }

        /// <summary>Distance between the outer bolts in each direction.</summary>
        public double VertLength { get { return IntermedDistRows.Sum(); } }
        public double HorizLength { get { return IntermedDistCols.Sum(); } }
    }
}

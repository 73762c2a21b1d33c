namespace JointDesignUtils
{
    /// <summary>A fillet weld group: leg size, the lengths of its runs and the connected materials.</summary>
    public class WeldInfo
    {
        public WeldInfo() { }

        public WeldInfo(int nWelds, double thickness, double lengthTop, double lengthBottom, double lengthSide, Material[] materials)
        {
            Number = nWelds;
            Thickness = thickness;
            LengthTop = lengthTop;
            LengthBottom = lengthBottom;
            LengthSide = lengthSide;
            Materials = materials;
        }

        public string Name { get; set; }
        public int Number { get; set; }
        public double Thickness { get; set; }
        public double LengthTop { get; set; }
        public double LengthBottom { get; set; }
        public double LengthSide { get; set; }
        public Material[] Materials { get; set; }

        /// <summary>Second moments of the weld group and the farthest point from its centroid.</summary>
        public double Ix { get; set; }
        public double Iy { get; set; }
        public double Cx { get; set; }
        public double Cy { get; set; }

        /// <summary>
        /// Farthest point of a C-shaped weld group (two runs of lengths lTop and lBottom joined by a
        /// run of length lSide) from the centroid, for leg size a: Cx along the runs, Cy across.
        /// </summary>
        public static void ComponentOfRadialDistance(double lTop, double lBottom, double lSide, double a, out double Cx, out double Cy)
        {
            double total = lTop + lBottom + lSide;
            // centroid measured from the joining run
            double xg = total == 0 ? 0 : (lTop * lTop / 2 + lBottom * lBottom / 2) / total;
            Cx = System.Math.Max(lTop, lBottom) - xg;
            Cy = lSide / 2;
        }
    }
}

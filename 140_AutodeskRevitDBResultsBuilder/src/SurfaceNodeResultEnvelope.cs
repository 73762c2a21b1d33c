namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Class for surface node result envelope, which contains the envelope of value for a node reading by surface node result.
    /// </summary>
    public class SurfaceNodeResultEnvelope : BaseGraph
    {
        private SurfaceResultType type = SurfaceResultType.Moment;
        private double maxValue;
        private double minValue;
        private double x;
        private double y;
        private double z;

        /// <summary>
        /// Callers usually pass the same first value as both max and min, so AddComponenet starts
        /// from a single point.
        /// </summary>
        internal SurfaceNodeResultEnvelope(ElementId elementId, ElementId loadId, double x, double y, double z, double maxValue, double minValue, SurfaceResultType type)
            : base(elementId, loadId)
        {
            this.type = type;
            this.x = x;
            this.y = y;
            this.z = z;
            this.maxValue = maxValue;
            this.minValue = minValue;
        }

        /// <summary>
        /// Widens the bounds with one value. Example: max 3, min 3, adding -2 gives max 3 and min
        /// -2. Both checks run, so a value can update just one bound.
        /// </summary>
        internal void AddComponenet(double value)
        {
            if (value > maxValue)
            {
                maxValue = value;
            }
            if (value < minValue)
            {
                minValue = value;
            }
        }

        /// <summary>
        /// Reads the maximum value of Nx of the line in the node XYZ(x, y, z), which is the axial force along local Positive X axis.
        /// </summary>
        public double MaxValue
        {
            get { return maxValue; }
        }

        /// <summary>
        /// Reads the minimum value of Nx of the line in the node XYZ(x, y, z), which is the axial force along local Positive X axis.
        /// </summary>
        public double MinValue
        {
            get { return minValue; }
        }

        /// <summary>
        /// Reads the Surface results result type.  Acceptable values are SurfaceResultType.Moment, SurfaceResultType.Stress
        /// </summary>
        public SurfaceResultType ResultType
        {
            get { return type; }
        }

        /// <summary>
        /// Reads the x-coordinate of the node.  X axis is the global X axis.
        /// </summary>
        public double X
        {
            get { return x; }
        }

        /// <summary>
        /// Reads the y-coordinate of the node.  Y axis is the global Y axis.
        /// </summary>
        public double Y
        {
            get { return y; }
        }

        /// <summary>
        /// Reads the z-coordinate of the node.  Z axis is the global Z axis.
        /// </summary>
        public double Z
        {
            get { return z; }
        }
    }
}

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Class for surface node result, which contains the node result for truss element (1D element).
    /// </summary>
    public class SurfaceNodeResult : BaseGraph
    {
        private SurfaceResultType type = SurfaceResultType.Moment;
        private double value;
        private double x;
        private double y;
        private double z;
        private ForgeTypeId domainDisplayUnitType = new ForgeTypeId();
        private ForgeTypeId valueDisplayUnitType = new ForgeTypeId();

        /// <summary>
        /// The value arrives as v and is stored alongside the node coordinates x, y and z.
        /// </summary>
        internal SurfaceNodeResult(ElementId elementId, ElementId loadId, double x, double y, double z, double v, SurfaceResultType type, ForgeTypeId domainDisplayUnitType, ForgeTypeId valueDisplayUnitType)
            : base(elementId, loadId)
        {
            this.type = type;
            this.x = x;
            this.y = y;
            this.z = z;
            this.value = v;
            this.domainDisplayUnitType = domainDisplayUnitType;
            this.valueDisplayUnitType = valueDisplayUnitType;
        }

        /// <summary>
        /// Reads the value of Nx of the line in the node XYZ(x, y, z), which is the axial force along local Positive X axis.
        /// </summary>
        public double Value
        {
            // A single value at one node; the envelope variant holds the max and min of such
            // values.
            get { return value; }
        }

        /// <summary>
        /// Reads the Surface results result type.  Acceptable values are SurfaceResultType.Moment, SurfaceResultType.Stress
        /// </summary>
        public SurfaceResultType ResultType
        {
            get { return type; }
        }

        /// <summary>
        /// Reads the x-coordinate of the node.
        /// </summary>
        public double X
        {
            get { return x; }
        }

        /// <summary>
        /// Reads the y-coordinate of the node.
        /// </summary>
        public double Y
        {
            get { return y; }
        }

        /// <summary>
        /// Reads the z-coordinate of the node.
        /// </summary>
        public double Z
        {
            get { return z; }
        }

        /// <summary>
        /// Reads the units type of domains.
        /// </summary>
        public ForgeTypeId DomainDisplayUnitType
        {
            get { return domainDisplayUnitType; }
        }

        /// <summary>
        /// Reads the units type of values.
        /// </summary>
        public ForgeTypeId ValueDisplayUnitType
        {
            get { return valueDisplayUnitType; }
        }
    }
}

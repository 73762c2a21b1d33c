namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Information about a point in some XYZ coordinate system.
    /// </summary>
    public interface IXYZ
    {
        /// <summary>
        /// The X component of the point.
        /// </summary>
        public double X { get; }

        /// <summary>
        /// The Y component of the point.
        /// </summary>
        public double Y { get; }

        /// <summary>
        /// The Z component of the point.
        /// </summary>
        public double Z { get; }
    }
}

namespace Autodesk.FCC.Abstractions
{
    /// <summary>
    /// Maps points from one coordinate system into another.
    /// </summary>
    public interface ITransform
    {
        /// <summary>
        /// Apply transform to the given point.
        /// </summary>
        /// <param name="point">The point in some coordinate system.</param>
        /// <returns>The transformed point, in the coordinate system of the destination of the transform.</returns>
        IXYZ OfPoint(IXYZ point);
    }
}

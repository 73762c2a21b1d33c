namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.XYZ" />
/// </summary>
public interface IXYZ : IRevitAdapter
{
    /// <summary>
    ///     The X coordinate.
    /// </summary>
    double X { get; }

    /// <summary>
    ///     The Y coordinate.
    /// </summary>
    double Y { get; }

    /// <summary>
    ///     The Z coordinate.
    /// </summary>
    double Z { get; }

    /// <summary>
    ///     Adds two XYZ.
    /// </summary>
    /// <param name="source">The XYZ to be added.</param>
    IXYZ Add(IXYZ source);

    /// <summary>
    ///     The angle between this vector and a second vector, measured in radians.
    /// </summary>
    /// <param name="source">The second vector to check the angle to.</param>
    double AngleTo(IXYZ source);

    /// <summary>
    ///     The angle between the normals of right and this measured on a plane perpendicular to the provided normal. If this
    ///     angle is ccw (less than or equal to +pi) to the normal it is positive, if this angle is cw (greater than -pi) it
    ///     is negative.
    /// </summary>
    /// <param name="right">The second vector to check the angle to.</param>
    /// <param name="normal">The plane which to base the calculation.</param>
    double AngleOnPlaneTo(IXYZ right, IXYZ normal);

    /// <summary>
    ///     The cross (vector) product of two vectors.
    /// </summary>
    /// <param name="source">The second vector operand of the product.</param>
    IXYZ CrossProduct(IXYZ source);

    /// <summary>
    ///     The distance from the tail to the head of the vector as if they were position vectors.
    /// </summary>
    /// <param name="source">The second vector operand.</param>
    double DistanceTo(IXYZ source);

    /// <summary>
    ///     Divide a value in XYZ.
    /// </summary>
    /// <param name="value">The multiplicative value.</param>
    IXYZ Divide(double value);

    /// <summary>
    ///     The dot (scalar) product of two vectors.
    /// </summary>
    /// <param name="source">The second vector operand of the product</param>
    double DotProduct(IXYZ source);

    /// <summary>
    ///     Calculate the length of the vector.
    /// </summary>
    double GetLength();

    /// <summary>
    ///     Potentially expensive check for equality to within a relative distance
    /// </summary>
    /// <param name="source">The other vector</param>
    bool IsAlmostEqualTo(IXYZ source);

    /// <summary>
    ///     Potentially expensive check for equality to within a relative distance
    /// </summary>
    /// <param name="source">The other vector</param>
    /// <param name="tolerance">The tolerance for the search.</param>
    bool IsAlmostEqualTo(IXYZ source, double tolerance);

    /// <summary>
    ///     Determines whether the length of the vector is approximately 1.
    /// </summary>
    bool IsUnitLength();

    /// <summary>
    ///     Determines whether the length of the vector is approximately 0.
    /// </summary>
    bool IsZeroLength();

    /// <summary>
    ///     Multiply a value in XYZ..
    /// </summary>
    /// <param name="value">The multiplicative value.</param>
    IXYZ Multiply(double value);

    /// <summary>
    ///     Negate the XYZ.
    /// </summary>
    IXYZ Negate();

    /// <summary>
    ///     Normalize the XYZ.
    /// </summary>
    IXYZ Normalize();

    /// <summary>
    ///     Subtraction between two XYZ.
    /// </summary>
    /// <param name="source">The subtrahend.</param>
    IXYZ Subtract(IXYZ source);

    /// <summary>
    ///     Computes the signed triple product of three vectors.
    /// </summary>
    /// <param name="middle">The 2nd vector operand of the product.</param>
    /// <param name="right">The 3rd vector operand of the product.</param>
    double TripleProduct(IXYZ middle, IXYZ right);
}

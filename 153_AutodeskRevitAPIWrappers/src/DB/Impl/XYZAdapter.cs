/*
 * Wraps a host XYZ and mirrors its vector arithmetic. Each method turns its IXYZ arguments into
 * host XYZ values through Revit and calls the matching host method. It then either returns a
 * scalar as it is or wraps a resulting point in a new XYZAdapter, while the coordinates and
 * ToString read the host point directly.
 */
using System.Diagnostics.CodeAnalysis;
using Autodesk.Extensions;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

/// <summary>
/// Every operation returns a new adapter and never changes the wrapped point.
/// </summary>
[ExcludeFromCodeCoverage]
public class XYZAdapter(XYZ instance) : RevitAdapter<XYZ>(instance), IXYZ
{
    /// <inheritdoc />
    public double X => Instance.X;

    /// <inheritdoc />
    public double Y => Instance.Y;

    /// <inheritdoc />
    public double Z => Instance.Z;

    /// <inheritdoc />
    public IXYZ Add(IXYZ source) => new XYZAdapter(Instance.Add(Revit(source)));

    /// <inheritdoc />
    public double AngleTo(IXYZ source) => Instance.AngleTo(Revit(source));

    /// <inheritdoc />
    public double AngleOnPlaneTo(IXYZ right, IXYZ normal) => Instance.AngleOnPlaneTo(Revit(right), Revit(normal));

    /// <inheritdoc />
    public IXYZ CrossProduct(IXYZ source) => new XYZAdapter(Instance.CrossProduct(Revit(source)));

    /// <inheritdoc />
    public double DistanceTo(IXYZ source) => Instance.DistanceTo(Revit(source));

    /// <inheritdoc />
    public IXYZ Divide(double value) => new XYZAdapter(Instance.Divide(value));

    /// <inheritdoc />
    public double DotProduct(IXYZ source) => Instance.DotProduct(Revit(source));

    /// <inheritdoc />
    public double GetLength() => Instance.GetLength();

    /// <inheritdoc />
    public bool IsAlmostEqualTo(IXYZ source) => Instance.IsAlmostEqualTo(Revit(source));

    /// <inheritdoc />
    public bool IsAlmostEqualTo(IXYZ source, double tolerance) => Instance.IsAlmostEqualTo(Revit(source), tolerance);

    /// <inheritdoc />
    public bool IsUnitLength() => Instance.IsUnitLength();

    /// <inheritdoc />
    public bool IsZeroLength() => Instance.IsZeroLength();

    /// <inheritdoc />
    public IXYZ Multiply(double value) => new XYZAdapter(Instance.Multiply(value));

    /// <inheritdoc />
    public IXYZ Negate() => new XYZAdapter(Instance.Negate());

    /// <inheritdoc />
    public IXYZ Normalize() => new XYZAdapter(Instance.Normalize());

    /// <inheritdoc />
    public IXYZ Subtract(IXYZ source) => new XYZAdapter(Instance.Subtract(Revit(source)));

    /// <inheritdoc />
    public double TripleProduct(IXYZ middle, IXYZ right) => Instance.TripleProduct(Revit(middle), Revit(right));

    /// <inheritdoc />
    public override string ToString() => Instance.ToString();

    /// <summary>
    /// This is the shared unwrapping step for every IXYZ argument. CallerArgumentExpression fills
    /// name with the caller's argument text, so in AngleOnPlaneTo(Revit(right), Revit(normal)) the
    /// check for the second argument receives "normal" rather than "source".
    /// </summary>
    private static XYZ Revit(IXYZ source, [System.Runtime.CompilerServices.CallerArgumentExpression(nameof(source))] string name = "")
    {
        // Passing name lets the check refer to the public method's parameter instead of this
        // helper's own source parameter.
        Check.IsNotNull(source, name);
        // Unwrapping happens only after the check, and the host method then receives a plain XYZ.
        return source.ToRevit<XYZ>();
    }
}

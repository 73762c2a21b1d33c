/*
 * Wraps a Revit Transform. Its basis vectors, origin and inverse are wrapped in new adapters on
 * every read. The operations taking another transform, point or vector reject null, unwrap the
 * argument, call Revit, and wrap any Transform or XYZ result in a fresh adapter.
 */
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

[ExcludeFromCodeCoverage]
public class TransformAdapter(Transform instance) : RevitAdapter<Transform>(instance), ITransform
{
    public IXYZ BasisX => new XYZAdapter(Instance.BasisX);

    public IXYZ BasisY => new XYZAdapter(Instance.BasisY);

    public IXYZ BasisZ => new XYZAdapter(Instance.BasisZ);

    public bool IsIdentity => Instance.IsIdentity;

    public IXYZ Origin => new XYZAdapter(Instance.Origin);

    public double Determinant => Instance.Determinant;

    public bool HasReflection => Instance.HasReflection;

    /// <summary>
    /// Revit computes the inverse; a new adapter is created on every read.
    /// </summary>
    public ITransform Inverse => new TransformAdapter(Instance.Inverse);

    public bool IsConformal => Instance.IsConformal;

    public bool IsTranslation => Instance.IsTranslation;

    public double Scale => Instance.Scale;

    public bool AlmostEqual(ITransform right)
    {
        Check.IsNotNull(right);

        // The closeness test and its tolerance are entirely Revit's.
        return Instance.AlmostEqual(right.ToRevit<Transform>());
    }

    public ITransform Multiply(ITransform right)
    {
        Check.IsNotNull(right);

        // This instance is the left operand and right is the argument, matching Revit's Multiply.
        return new TransformAdapter(Instance.Multiply(right.ToRevit<Transform>()));
    }

    public IXYZ OfPoint(IXYZ point)
    {
        Check.IsNotNull(point);

        // OfPoint applies both the basis and the origin, while OfVector below applies only the
        // basis.
        return new XYZAdapter(Instance.OfPoint(point.ToRevit<XYZ>()));
    }

    public IXYZ OfVector(IXYZ vec)
    {
        Check.IsNotNull(vec);

        return new XYZAdapter(Instance.OfVector(vec.ToRevit<XYZ>()));
    }

    /// <summary>
    /// Both scale methods wrap Revit's returned transform rather than modifying this adapter.
    /// </summary>
    public ITransform ScaleBasis(double scale) => new TransformAdapter(Instance.ScaleBasis(scale));

    public ITransform ScaleBasisAndOrigin(double scale) => new TransformAdapter(Instance.ScaleBasisAndOrigin(scale));
}

namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.Transform" />
/// </summary>
public interface ITransform : IRevitAdapter
{
    /// <summary>
    ///     The X axis basis value.
    /// </summary>
    IXYZ BasisX { get; }

    /// <summary>
    ///     The Y axis basis value.
    /// </summary>
    IXYZ BasisY { get; }

    /// <summary>
    ///     The Z axis basis value.
    /// </summary>
    IXYZ BasisZ { get; }

    /// <summary>
    ///     Determine if this is the identity transform.
    /// </summary>
    bool IsIdentity { get; }

    /// <summary>
    ///     The origin value.
    /// </summary>
    IXYZ Origin { get; }

    /// <summary>
    ///     Calculates the determinant of the transform.
    /// </summary>
    double Determinant { get; }

    /// <summary>
    ///     Indicates if the transform should reflect when applied.
    /// </summary>
    bool HasReflection { get; }

    /// <summary>
    ///     The inverse of the transform.
    /// </summary>
    ITransform Inverse { get; }

    /// <summary>
    ///     Determine if this is an orthogonal transform.
    /// </summary>
    bool IsConformal { get; }

    /// <summary>
    ///     Determine if this is a pure translation transform.
    /// </summary>
    bool IsTranslation { get; }

    /// <summary>
    ///     The geometric scale of the transform.
    /// </summary>
    double Scale { get; }

    /// <summary>
    ///     Determine if this has the same value as other transform.
    /// </summary>
    /// <param name="right">The other transform.</param>
    bool AlmostEqual(ITransform right);

    /// <summary>
    ///     Multiplication with another transform.
    /// </summary>
    /// <param name="right">The operand transform.</param>
    ITransform Multiply(ITransform right);

    /// <summary>
    ///     Apply all the components of the transformation, including origin.
    /// </summary>
    /// <param name="point">A 3d point.</param>
    IXYZ OfPoint(IXYZ point);

    /// <summary>
    ///     Apply only the rotation and reflection component of the transformation.
    /// </summary>
    /// <param name="vec">A 3d vec.</param>
    IXYZ OfVector(IXYZ vec);

    /// <summary>
    ///     Scale the basis by the specified amount.
    /// </summary>
    /// <param name="scale">The scaling factor.</param>
    ITransform ScaleBasis(double scale);

    /// <summary>
    ///     Scale the basis and origin by the specified amount.
    /// </summary>
    /// <param name="scale">The scaling factor.</param>
    ITransform ScaleBasisAndOrigin(double scale);
}

using System;

namespace Autodesk.Revit.Addin.MEPSizingCalculator;

/// <summary>
/// A duct/pipe cross-section described by its outer width and height.
/// Derived classes represent concrete shapes (circle, rectangle, oval)
/// with lightweight value semantics via records.
/// </summary>
public abstract record Profile
{
    /// <summary>
    /// Shared tolerance for comparing dimensions, matching the default used by SameSize and
    /// ParetoFrontier.
    /// </summary>
    internal const double Tol = 1e-9;

    /// <summary>Overall width along the X-axis (diameter for circles).</summary>
    public abstract double Width { get; }

    /// <summary>Overall height along the Y-axis (diameter for circles).</summary>
    public abstract double Height { get; }

    /// <summary>Aspect ratio Width / Height.</summary>
    public abstract double Ratio { get; }

    /// <summary>Cross-sectional area (exact for the concrete shape).</summary>
    public abstract double Area { get; }

    /// <summary>Wetted perimeter (exact for the concrete shape).</summary>
    public abstract double Perimeter { get; }

    /// <summary>Equivalent diameter per ASHRAE formula.</summary>
    public abstract double EquivalentDiameter { get; }

    /// <summary>Ratio of minor to major dimension: always in (0, 1].</summary>
    public virtual double RatioNorm
        => Math.Min(Height, Width) / Math.Max(Height, Width);

    /// <summary>Hydraulic diameter: 4 × Area / Perimeter.</summary>
    public virtual double HydraulicDiameter => 4.0 * Area / Perimeter;

    /// <summary>Section efficiency: Area / Perimeter.</summary>
    public double Efficiency => Area / Perimeter;

    /// <summary>True when both profiles have the same concrete type and dimensions.</summary>
    public bool SameSize(Profile other, double tol = 1e-9)
        => GetType() == other.GetType()
        && Math.Abs(Width  - other.Width)  < tol
        && Math.Abs(Height - other.Height) < tol;
}

/// <summary>
/// A unique size for a specific profile.
/// Implements <see cref="IEquatable{T}"/> for use in pattern matching
/// and collection operations without null-checking.
/// </summary>
public sealed record RectangularProfile : Profile
{
    private readonly double width;
    private readonly double height;

    public override double Width => width;

    public override double Height => height;

    public override double Ratio => Width / Height;

    public RectangularProfile(double width, double height)
    {
        this.width = width;
        this.height = height;
    }

    /// <summary>
    /// The fundamental measurement, which is the Area of the Profile.
    /// </summary>
    public override double Area => Width * Height;

    /// <summary>
    /// The second most important measurement, which is the wetted Perimeter.
    /// </summary>
    public override double Perimeter => 2 * Width + 2 * Height;

    /// <summary>
    /// Example: 0.4 × 0.2 gives 1.3 × 0.08^0.625 / 0.6^0.25 ≈ 0.30.
    /// </summary>
    public override double EquivalentDiameter
        => 1.3 * Math.Pow(Height * Width, 0.625) / Math.Pow(Height + Width, 0.25);
}

/// <summary>
/// Circular duct/pipe cross-section.
/// </summary>
public sealed record CircularProfile : Profile
{
    private readonly double diameter;

    public double Diameter => diameter;

    public override double Width => Diameter;

    public override double Height => Diameter;

    public override double Ratio => 1;

    public override double RatioNorm => 1;

    public CircularProfile(double diameter)
    {
        this.diameter = diameter;
    }

    /// <summary>
    /// Example: diameter 0.2 gives area ≈ 0.0314 and perimeter ≈ 0.628, so 4A/P equals the diameter
    /// again.
    /// </summary>
    public override double Area => Math.PI * Diameter * Diameter / 4;

    public override double Perimeter => Math.PI * Diameter;

    /// <summary>
    /// Overridden with the exact value so rounding in 4 × Area / Perimeter does not creep in.
    /// </summary>
    public override double HydraulicDiameter => Diameter;

    public override double EquivalentDiameter => Diameter;
}

/// <summary>
/// Flat-oval cross-section: two semicircular ends with the minor dimension as
/// diameter, joined by a rectangle spanning the difference between the two
/// outer dimensions.
/// </summary>
public sealed record OvalProfile : Profile
{
    private readonly double width;
    private readonly double height;

    public override double Width => width;

    public override double Height => height;

    public override double Ratio => Width / Height;

    public OvalProfile(double width, double height)
    {
        this.width = width;
        this.height = height;
    }

    private double MaxDim => Math.Max(Width, Height);

    private double MinDim => Math.Min(Width, Height);

    /// <summary>
    /// Example: 0.4 × 0.2 gives π·0.01 + 0.2·0.2 ≈ 0.0714; MinDim and MaxDim make the result
    /// independent of orientation.
    /// </summary>
    public override double Area
        => Math.PI * MinDim * MinDim / 4 + MinDim * (MaxDim - MinDim);

    public override double Perimeter
        => Math.PI * MinDim + 2 * (MaxDim - MinDim);

    /// <summary>
    /// Uses the oval's own area and perimeter, unlike the rectangular form, which uses the raw
    /// width and height.
    /// </summary>
    public override double EquivalentDiameter
        => 1.55 * Math.Pow(Area, 0.625) / Math.Pow(Perimeter, 0.25);
}

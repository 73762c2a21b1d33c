using System;
using Aec.AlignmentCLR;

namespace Autodesk.Revit.DB.Infrastructure
{
  /// <summary>
  /// Represents an endpoint of a horizontal curve within an alignment, including the station and associated curve types.
  /// </summary>
  /// <remarks>This class is typically used to describe the station (location) of a horizontal alignment
  /// endpoint and the types of curves immediately before and after that point. It provides a read-only view of geometric
  /// and type information for alignment design and validation scenarios.</remarks>
  public class HorizontalCurveEndpoint
  {
    /// <summary>
    /// Gets the station value representing a specific location along the transportation alignment.
    /// </summary>
    /// <remarks>Station is a standard measurement in civil engineering and transportation, typically
    /// expressed in feet or meters, used to indicate positions along roads, railways, or pipelines. The value is
    /// read-only and set internally.</remarks>
    public double Station { get; internal set; }
    
    /// <summary>
    /// Gets the horizontal curve type that precedes the current one in the alignment.
    /// </summary>
    public HorizontalCurveType PreviousCurveType { get; internal set; }
    
    /// <summary>
    /// Gets the horizontal curve type that immediately follows the current curve in the alignment.
    /// </summary>
    public HorizontalCurveType NextCurveType { get; internal set; }

    /// <summary>
    /// Internal so that endpoints are only created inside this assembly, which then fills in
    /// Station and both curve types through their internal setters.
    /// </summary>
    internal HorizontalCurveEndpoint()
    {
    }

    /// <summary>
    /// Converts a HCurveType enum value to its corresponding <see cref="HorizontalCurveType"/> enum value.
    /// </summary>
    /// <param name="hCurveType">The horizontal curve type to convert.</param>
    /// <returns>The corresponding HorizontalCurveType enum value.</returns>
    /// <exception cref="InvalidOperationException">Thrown when the curve type is not supported.</exception>
    internal static HorizontalCurveType ToHorizontalCurveType(HCurveType hCurveType)
    {
      // Each supported engine kind maps one-to-one to a HorizontalCurveType; a new case must be
      // added here whenever either enum gains a member.
      switch (hCurveType)
      {
        case HCurveType.HCurveType_Line:
          return HorizontalCurveType.Line;

        case HCurveType.HCurveType_Arc:
          return HorizontalCurveType.Arc;

        case HCurveType.HCurveType_Spiral:
          return HorizontalCurveType.Spiral;

        // The engine's own Unknown kind maps to Unknown here and does not throw; only unlisted
        // values reach the default case.
        case HCurveType.HCurveType_Unknown:
          return HorizontalCurveType.Unknown;

        // Any HCurveType value not listed above, including one added to the geometry engine later,
        // throws instead of falling back to Unknown, so new kinds surface as errors rather than
        // being silently mislabelled.
        default:
          throw new Exceptions.InvalidOperationException("Curve type not supported.");
      }
    }
  }
}

/*
 * String keys that the constructors pass to AddProperty, so each property name is written from one
 * place. Keys are scoped per object, so several constants can share a value without clashing. The
 * value "name" is used by scenario model info, geolocations and control points, while "rotation",
 * "ellipsoidHeight" and "transform" each appear twice. Changing a value renames that property in
 * everything written from then on.
 */
namespace Autodesk.AECDM.DataTypes.Constants;

/// <summary>
/// Internal, so code outside the assembly sets properties through the typed constructors rather
/// than by key.
/// </summary>
internal static class PropertyKeys
{
    /// <summary>
    /// General keys used across the AEC, data and geometry types: for example, Curve is used by the
    /// axis representation and Pieces by the geometry component.
    /// </summary>
    internal const string Curve = "curve";
    internal const string Data = "data";
    internal const string Elements = "elements";
    internal const string FirstByte = "firstByte";
    internal const string Format = "format";
    internal const string Formats = "formats";
    internal const string Generic = "generic";
    internal const string Geometry = "geometry";
    internal const string Id = "id";
    internal const string Identifiers = "identifiers";
    internal const string IfcContent = "ifcContent";
    internal const string LastByte = "lastByte";
    internal const string Matrix = "matrix";
    /// <summary>
    /// Reference always writes ObjectId, but writes ObjectTypeId, RevisionId and TargetComponent
    /// only when they are non-empty.
    /// </summary>
    internal const string ObjectId = "objectId";
    internal const string ObjectTypeId = "objectTypeId";
    internal const string Origin = "origin";
    internal const string Pieces = "pieces";
    internal const string Reference = "reference";
    internal const string ResolvedIfc = "resolvedIfc";
    internal const string RevisionId = "revisionId";
    internal const string RevitElementId = "revitElementId";
    internal const string Scope = "scope";
    /// <summary>
    /// Written by Piece for the Length that wraps its storage unit.
    /// </summary>
    internal const string StorageLengthUnit = "storageLengthUnit";
    internal const string TargetComponent = "targetComponent";
    internal const string Transform = "transform";

    //Geometry
    internal const string Center = "center";
    internal const string Radius = "radius";
    internal const string Normal = "normal";
    internal const string MajorRadius = "majorRadius";
    internal const string RadiusRatio = "radiusRatio";
    internal const string Start = "start";
    internal const string End = "end";
    internal const string Points = "points";
    internal const string Closed = "closed";
    internal const string Position = "position";
    internal const string Direction = "direction";
    internal const string Range = "range";
    internal const string Type = "type";
    internal const string Value = "value";
    internal const string Low = "low";
    internal const string High = "high";
    internal const string Min = "min";
    internal const string Max = "max";
    internal const string Degree = "degree";
    internal const string Knots = "knots";
    internal const string ControlPoints = "controlPoints";
    internal const string Weights = "weights";

    // Forma
    internal const string ScenarioModelAuthoringEngine = "authoringEngine";
    internal const string ScenarioModelName = "name";
    internal const string ScenarioModelSourceReference = "sourceReference";

    // Geospatial

    // GeolocationDefinition - Component
    internal const string Component_GeolocationInfo_Definition = "geolocationDefinition";

    // Geolocation
    internal const string Geolocation_Name = "name";
    /// <summary>
    /// The Geolocation base constructor writes these keys for every subclass, so renaming one
    /// changes all four geolocation kinds.
    /// </summary>
    internal const string Geolocation_PrimaryCoordinateReferenceSystem = "primaryCoordinateReferenceSystem";
    internal const string Geolocation_LinearUnit = "linearUnit";
    internal const string Geolocation_Extent = "extent";
    internal const string Geolocation_FitPoints = "fitPoints";
    internal const string Geolocation_Description = "description";

    // Basic Geolocation
    internal const string BasicGeolocation_GeographicReferencePoint = "geographicReferencePoint";
    /// <summary>
    /// Basic geolocation keys; Rotation is written only when a rotation value is given.
    /// </summary>
    internal const string BasicGeolocation_GeographicReferencePointCRS = "geographicReferencePointCRS";
    internal const string BasicGeolocation_Rotation = "rotation";

    // Advanced Geolocation
    internal const string AdvancedGeolocation_BaseCoordinateReferenceSystem = "baseCoordinateReferenceSystem";
    /// <summary>
    /// Of the advanced geolocation keys, ReferencePoint and LocalReferencePoint are always written,
    /// along with the base CRS above. The others are written only when their argument is non-null.
    /// </summary>
    internal const string AdvancedGeolocation_BaseVerticalCoordinateReferenceSystem = "baseVerticalCoordinateReferenceSystem";
    internal const string AdvancedGeolocation_ReferencePoint = "referencePoint";
    internal const string AdvancedGeolocation_LocalReferencePoint = "localReferencePoint";
    internal const string AdvancedGeolocation_CombinedScaleFactor = "combinedScaleFactor";
    internal const string AdvancedGeolocation_ScaleFactorEstimationMethod = "scaleFactorEstimationMethod";
    internal const string AdvancedGeolocation_Rotation = "rotation";
    internal const string AdvancedGeolocation_EllipsoidHeight = "ellipsoidHeight";

    // Engineering Geolocation
    internal const string EngineeringGeolocation_UniqueID = "uniqueID";

    // Derived Geolocation
    internal const string DerivedGeolocation_BaseGeolocation = "baseGeolocation";
    /// <summary>
    /// DerivingOperation holds the 3D linear transform, while BaseGeolocation holds a data
    /// reference to the geolocation being derived from.
    /// </summary>
    internal const string DerivedGeolocation_DerivingOperation = "derivingOperation";

    // 3d Linear Transform
    internal const string CoordinateOperation_3dLinearTransform_Transform = "transform";

    // CRS Encoding
    internal const string CrsEncodingSet_Encodings = "encodings";
    /// <summary>
    /// The encoding type is written as the CrsEncodingType ordinal, and the definition as plain
    /// text.
    /// </summary>
    internal const string CoordinateReferenceSystem_CrsEncodingType = "crsEncodingType";
    internal const string CoordinateReferenceSystem_Definition = "definition";

    // Geographic Coordinate
    internal const string GeographicCoordinate_Latitude = "latitude";
    /// <summary>
    /// GeographicCoordinate writes all three coordinate keys unconditionally.
    /// </summary>
    internal const string GeographicCoordinate_Longitude = "longitude";
    internal const string GeographicCoordinate_EllipsoidHeight = "ellipsoidHeight";

    // Control Point
    internal const string Component_ControlPoint_Name = "name";
    /// <summary>
    /// Control point keys; ReferenceGeolocation holds a data reference, not the geolocation itself.
    /// </summary>
    internal const string Component_ControlPoint_Coordinates = "coordinates";
    internal const string Component_ControlPoint_ReferenceGeolocation = "referenceGeolocation";
}

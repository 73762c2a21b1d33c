/*
 * Versioned type id strings for the AEC types, each of the form namespace:name-major.minor.patch.
 * Constructors pass these ids to their base class, and the AnyOf and OneOf type infos list them.
 * The nested classes follow the namespaces of the classes that use them.
 */
namespace Autodesk.AECDM.DataTypes.Constants.TypeIds;
public static class Aec
{
    public const string OriginPoint = "autodesk.aec:originPoint-1.0.0";
    /// <summary>
    /// Internal, unlike its sibling nested classes, so it is not part of the public surface.
    /// </summary>
    internal static class AssetGraph
    {
        public const string Asset = "autodesk.aec.assetGraph:asset-1.0.0";
    }

    public static class Component
    {
        public const string AlternateIdentifiers = "autodesk.aec:component.alternateIdentifiers-1.0.0";
        /// <summary>
        /// Major version 2, like PropertyGroup, while AlternateIdentifiers is at 1.0.0. The version
        /// suffix is part of the id string, so changing it changes the type id that is written.
        /// </summary>
        public const string Geometry = "autodesk.aec:component.geometry-2.0.0";
        public const string PropertyGroup = "autodesk.aec:component.propertyGroup-2.0.0";

        public static class Representation
        {
            public const string Axis = "autodesk.aec:component.representation.axis-1.0.0";
            public const string Body = "autodesk.aec:component.representation.body-1.0.0";
        }
    }

    public static class Forma
    {
        public const string ScenarioModel = "autodesk.aec.forma:scenarioModel-2.0.0";
        public const string ScenarioModelInfo = "autodesk.aec.forma:scenarioModelInfo-1.0.0";
    }

    public static class Geometry
    {
        /// <summary>
        /// Piece limits its geometry to the BinaryData, Instance and Primitive ids from this group.
        /// </summary>
        public const string BinaryData = "autodesk.aec.geometry:binaryData-1.0.0";
        public const string Instance = "autodesk.aec.geometry:instance-1.0.0";
        public const string Piece = "autodesk.aec.geometry:piece-1.0.0";
        public const string Primitive = "autodesk.aec.geometry:primitive-1.0.0";
    }

    public static class Geospatial
    {
        /// <summary>
        /// Each Geolocation subclass passes one of the four ids that follow this one, and
        /// GeolocationInfoComponent accepts exactly those four.
        /// </summary>
        public const string Geolocation = "autodesk.aec.geospatial:geolocation-2.0.0";
        public const string BasicGeolocation = "autodesk.aec.geospatial:basicGeolocation-2.0.0";
        public const string AdvancedGeolocation = "autodesk.aec.geospatial:advancedGeolocation-2.0.0";
        public const string EngineeringGeolocation = "autodesk.aec.geospatial:engineeringGeolocation-2.0.0";
        public const string DerivedGeolocation = "autodesk.aec.geospatial:derivedGeolocation-2.0.0";

        public const string CoordinateOperation_3dLinearTransform = "autodesk.aec.geospatial:coordinateOperation_3dLinearTransform-1.0.0";
        public const string CoordinateReferenceSystem = "autodesk.aec.geospatial:coordinateReferenceSystem-1.0.0";
        public const string CrsEncodingSet = "autodesk.aec.geospatial:crsEncodingSet-1.0.0";

        /// <summary>
        /// Ids for the two geospatial enums and the geographic coordinate value.
        /// </summary>
        public const string CrsEncodingTypeEnum = "autodesk.aec.geospatial:crsEncodingTypeEnum-1.0.0";
        public const string GeographicCoordinate = "autodesk.aec.geospatial:geographicCoordinate-1.0.0";
        public const string ScaleEstimationMethodEnum = "autodesk.aec.geospatial:scaleEstimationMethodEnum-1.0.0";

        public static class Component
        {
            /// <summary>
            /// Component ids at major version 2, like the geolocation ids above.
            /// </summary>
            public const string GeolocationInfo = "autodesk.aec.geospatial:component.geolocationInfo-2.0.0";
            public const string ControlPoint = "autodesk.aec.geospatial:component.controlPoint-2.0.0";
        }
    }
}

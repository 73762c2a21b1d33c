/*
 * Constant strings: Revit type and member names for geometry serialization and blob access, and
 * statistic keys for body representation counts.
 */
namespace Autodesk.AECDM.RevitConversion.Constants
{
    /// <summary>
    /// These values must match the Revit API spelling exactly, since the compiler does not check
    /// the strings.
    /// </summary>
    internal static class Reflection
    {
        internal static class GeometrySerializationUtils
        {
            internal const string Name = "Autodesk.Revit.DB.GeometrySerializationUtils";
            internal const string Serialize = "SerializeGeometryAsBinaries";
        }
        internal static class BlobClass
        {
            internal const string Name = "Autodesk.Revit.DB.Blob";
            internal const string GetSize = "GetBinaryDataSize";
            internal const string GetData = "GetBinaryData";
            internal const string IdProperty = "Id";
        }
    }

    internal static class Statistic
    {
        private const string BodyRepresentation = "BodyRepresentation-";
        /// <summary>
        /// Each key joins the prefix with its own field name, so GeometryAssets becomes
        /// "BodyRepresentation-GeometryAssets".
        /// </summary>
        internal const string GeometryAssets = $"{BodyRepresentation}{nameof(GeometryAssets)}";
        internal const string GeometryInstances = $"{BodyRepresentation}{nameof(GeometryInstances)}";
        internal const string GeometryMeshes = $"{BodyRepresentation}{nameof(GeometryMeshes)}";
        internal const string GeometryPrimitives = $"{BodyRepresentation}{nameof(GeometryPrimitives)}";
        internal const string GeometrySolids = $"{BodyRepresentation}{nameof(GeometrySolids)}";
    }
}

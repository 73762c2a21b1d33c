/*
 * Type ids for data-level types: references, identifiers and binary formats. Reference is used by
 * the Reference class and by the body formats map, and Format.Base tags the format value that
 * BinaryData builds.
 */
namespace Autodesk.AECDM.DataTypes.Constants.TypeIds;
public static class Data
{
    public const string BinaryReference = "autodesk.data:reference.binary-1.0.0";
    public const string Identifier = "autodesk.data:identifier-1.0.0";

    public const string Reference = "autodesk.data:reference-2.0.0";

    public static class Format
    {
        public const string Base = "autodesk.data:format-1.0.0";
        public const string AutodeskBRep = "autodesk.data.format:autodeskBRep-1.0.0";
        public const string AutodeskMesh = "autodesk.data.format:autodeskMesh-1.0.0";
        public const string AutodeskChangeset = "autodesk.data.format:autodeskChangeset-1.0.0";
    }
}

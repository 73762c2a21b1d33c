/*
 * Maps a binary payload format to the versioned type id string of a GenericComplexSingle that has
 * no properties. The constructor calls ToTypeId before the base constructor runs, so an
 * unsupported format fails construction outright.
 */
using Autodesk.AECDM.DataTypes.Utility;
using System;

namespace Autodesk.AECDM.DataTypes.Data
{
    public sealed class BinaryFormat : GenericComplexSingle
    {
        public enum Format
        {
            Invalid,
            AutodeskBRep,
            AutodeskChangeset,
            AutodeskMesh,
            Primitive,
            /// <summary>
            /// Mesh, Solid and Parasolid share the underlying values of AutodeskMesh and
            /// AutodeskBRep, so they map to the same type ids.
            /// </summary>
            Mesh = AutodeskMesh,
            Solid = AutodeskBRep,
            Parasolid = AutodeskBRep,
        }

        public BinaryFormat(Format format) : base(ToTypeId(format)) { }

        public static string ToTypeId(Format format)
        {
            switch (format)
            {
                case Format.AutodeskBRep:
                    return "autodesk.data.format:autodeskBRep-1.0.0";

                case Format.AutodeskChangeset:
                    return "autodesk.data.format:autodeskChangeset-1.0.0";

                case Format.AutodeskMesh:
                    return "autodesk.data.format:autodeskMesh-1.0.0";

                case Format.Primitive:
                    return "autodesk.data.format:autodeskPrimitive-1.0.0";

                default:
                    throw new ArgumentException("Invalid format type", "format");
            }
        }
    }
}

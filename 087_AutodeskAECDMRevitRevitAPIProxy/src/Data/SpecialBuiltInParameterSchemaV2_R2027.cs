using System.Collections.Generic;

namespace Autodesk.AECDM.Revit.RevitAPIProxy.Data;

/// <summary>
/// Lookup from a special built-in parameter identifier to its versioned schema identifier, for
/// releases 2027 and 2028. The entries carried over from the earlier table keep their versions;
/// the type is static and has no methods, so the only way in is the Schemas field.
/// </summary>
internal static class SpecialBuiltInParameterSchemaV2_R2027
{
    public static readonly Dictionary<string, string> Schemas = new(SpecialBuiltInParameterSchemaV2_R2026AndBefore.Schemas);
}

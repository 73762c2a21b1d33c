/*
 * Converts Revit data type ids into the versioned type ids used for registration. Category ids
 * keep their text before the first '-' and take version 2.0.0; other ids take a fixed version from
 * a lookup table, or 3.0.0 if they are not listed.
 */
using System;
using System.Collections.Generic;

namespace Autodesk.AECDM.Revit.Utils;

internal static class TypeIdVersionManager
{
    const string CategoryTypeIdPrefix = "autodesk.revit.category";


    public static bool IsCategoryTypeId(string specId)
    {
        // Null or empty input counts as not a category id, so callers may pass either.
        return !string.IsNullOrEmpty(specId) && specId.StartsWith(CategoryTypeIdPrefix);
    }

    public static string? MakeForgeCategoryTypeId(string? specId)
    {
        if (string.IsNullOrEmpty(specId)) 
        { 
            return null;
        }
        if (!IsCategoryTypeId(specId))
        {
            return null;
        }

        // Example: "autodesk.revit.category.x-1.0.0" is cut at its first '-' and becomes
        // "autodesk.revit.category.x-2.0.0"; an id with no '-' gives null.
        var pos = specId.IndexOf("-");
        if(pos < 0)
        {
            return null;
        }
        return specId.Substring(0,pos) + "-2.0.0";
    }

    /// <summary>
    /// Keys are ids without a version; a match replaces the default 3.0.0 suffix with the exact id
    /// stored here.
    /// </summary>
    private static readonly Dictionary<string, string> SpecialV2SpecIdOverrideMap =
    new()
    {
        ["autodesk.spec.aec:length"] = "autodesk.spec.aec:length-3.0.1",
        ["autodesk.spec:spec.bool"] = "autodesk.spec:spec.bool-2.0.0",
        ["autodesk.spec.aec.electrical:apparentPowerDensity"] = "autodesk.spec.aec.electrical:apparentPowerDensity-2.0.0",
        ["autodesk.spec.aec.energy:heatTransferCoefficient"] = "autodesk.spec.aec.energy:heatTransferCoefficient-4.0.0",
        ["autodesk.revit.spec:familyType"] = "autodesk.revit.spec:familyType-4.0.0",
        ["autodesk.spec.aec.electrical:loadClassification"] = "autodesk.spec.aec.electrical:loadClassification-4.0.0",
        ["autodesk.spec.aec:fillPattern"] = "autodesk.spec.aec:fillPattern-4.0.0",
        ["autodesk.spec.aec:material"] = "autodesk.spec.aec:material-4.0.0",
        ["autodesk.spec.reference:image"] = "autodesk.spec.reference:image-4.0.0"
    };

    public static string? MakeV2CustomParameterTypeId(string? specId)
    {
        if (string.IsNullOrEmpty(specId))
        {
            return null;
        }
        if (IsCategoryTypeId(specId))
        {
            return null;
        }

        const string version = "-3.0.0";

        // remove version
        var pos = specId.IndexOf("-");
        if (pos < 0)
        {
            return null;
        }
        // Cutting at the first '-' means a '-' inside the name also ends the header. Example:
        // "autodesk.spec.aec:length-2.0.0" gives the header "autodesk.spec.aec:length", which is
        // in the table, so the result is "autodesk.spec.aec:length-3.0.1"; a header not in the
        // table gets "-3.0.0".
        var specIdHeader = specId.Substring(0, pos);
        if (SpecialV2SpecIdOverrideMap.ContainsKey(specIdHeader))
        {
            return SpecialV2SpecIdOverrideMap[specIdHeader];
        }

        return specIdHeader + version;
    }
}

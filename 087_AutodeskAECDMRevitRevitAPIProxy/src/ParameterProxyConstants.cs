/*
 * Declares two constant string prefixes, each ending in a dot, for user-defined parameter type
 * ids.
 */
namespace Autodesk.AECDM.Revit.RevitAPIProxy;

internal static class ParameterProxyConstants
{
    public const string UserDefinedLocalParamTypeIdPrefix = "revit.local.";
    public const string UserDefinedForgeParameterParamTypeIdPrefix = "parameters.";
}

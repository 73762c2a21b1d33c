/*
 * Parameter base id, used both as the alternate-identifiers map element type and as its AnyOf.
 */
namespace Autodesk.AECDM.DataTypes.Constants.TypeIds;
public static class Parameter
{
    public const string Base = "autodesk.parameter:parameter-3.0.0";
}

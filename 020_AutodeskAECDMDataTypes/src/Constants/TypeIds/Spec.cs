/*
 * Spec base type id and, nested under Data, the identifier spec id.
 */
namespace Autodesk.AECDM.DataTypes.Constants.TypeIds;
public static class Spec
{
    public const string Base = "autodesk.spec:spec-2.0.0";

    public static class Data
    {
        public const string Identifier = "autodesk.spec.data:identifier-1.0.0";
    }
}

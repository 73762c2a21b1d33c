/*
 * Type id nested under Revit.Parameter, for the element-id parameter.
 */
namespace Autodesk.AECDM.DataTypes.Constants.TypeIds;
public static class Revit
{
    public static class Parameter
    {
        public const string RevitElementId = "autodesk.revit.parameter:revitElementId-2.0.0";
    }
}

/*
 * What a pick targets; tag-by-example picking asks for LinkedElement.
 */
namespace Autodesk.Revit.UI.Selection
{
    public enum ObjectType
    {
        Nothing,
        Element,
        PointOnElement,
        Edge,
        Face,
        LinkedElement,
        Subelement,
    }
}

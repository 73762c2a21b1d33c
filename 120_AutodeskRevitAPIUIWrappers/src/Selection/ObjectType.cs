/*
 * Kinds of object a pick operation may target.
 */
namespace Autodesk.Revit.APIUI.Wrappers.Selection
{
    public enum ObjectType
    {
        Nothing,
        Element,
        PointOnElement,
        Edge,
        Face,
        LinkedElement,
        Subelement
    }
}

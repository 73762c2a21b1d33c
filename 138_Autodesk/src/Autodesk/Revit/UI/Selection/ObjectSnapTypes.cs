/*
 * Flag set of snap kinds; PickPoint passes None when snap settings are unused.
 */
namespace Autodesk.Revit.UI.Selection
{
    [System.Flags]
    public enum ObjectSnapTypes
    {
        None = 0,
    }
}

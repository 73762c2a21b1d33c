/*
 * Clears push pins from a UI document's views.
 */
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Issues.Management.IssueCreation;

public interface IPushPinViewClearer
{
    void ClearPushPins(IUIDocument uiDocument);
}

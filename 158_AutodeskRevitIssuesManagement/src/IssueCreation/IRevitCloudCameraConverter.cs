/*
 * Turns a 3D view into a cloud issue camera, optionally using a picked reference.
 */
using Autodesk.Revit.Issues.Management.Forge.Entities;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Issues.Management.IssueCreation;

public interface IRevitCloudCameraConverter
{
    AccIssuePushpinCamera GetViewAsCloudCamera(IUIDocument uiDocument, IView3D view, IPicked3DReference? pickedReference);
}

/*
 * A request that carries the settings used to launch a browser dialog.
 */
using Autodesk.Revit.Issues.Management.UI;

namespace Autodesk.Revit.Issues.Management.Eventing;

public interface ILaunchDialogRequest: IRequest
{
    IBrowserDialogSettings Settings { get; }
}

using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Issues.Management.Helpers;

public interface IViewHelpers
{
    /// <summary>
    /// Corners of a box of the given size from eye and target given as arrays.
    /// </summary>
    IXYZ[] CalculateCorners(IView view, double[] eye, double[] target, double boxSize);

    IXYZ[] CalculateCorners(IView view, IXYZ eye, IXYZ target, double boxSize);

    /// <summary>
    /// Null when no open view matches.
    /// </summary>
    IUIView? GetUiView(IView view, IUIDocument uiDocument);

    /// <summary>
    /// Sets the orientation of a view to specific eye, up and target.
    /// </summary>
    /// <returns>True when the view has been oriented.</returns>
    bool OrientateView(IView view, double[] eye, double[] up, double[] target);

    /// <summary>
    /// Returns true when the view has been oriented.
    /// </summary>
    bool OrientateView(IView view, IViewOrientation3D orientation);

    void RefreshViews(IUIDocument uiDocument);
    /// <summary>
    /// Arrays hold x, y and z in order.
    /// </summary>
    IViewOrientation3D ToViewOrientation3D(double[] eye, double[] up, double[] target);
    IViewOrientation3D ToViewOrientation3D(IXYZ eye, IXYZ up, IXYZ target);

    /// <summary>
    /// Given the tailored viewable name from the Autodesk Construction Cloud this
    /// method able to find the view that matches in the document. It uses the autodesk
    /// '[{guid@viewname}]{viewname}' convention and is looking for a match in Revit
    /// that does not have a guid in front.
    /// </summary>
    IView? FindViewInDocumentByName(IUIDocument uiDocument, string cloudViewableName);

    /// <summary>
    /// Null when no view has the given id.
    /// </summary>
    IView? FindViewInDocumentById(IUIDocument uiDocument, string viewableId);

    /// <summary>
    /// Strips the cloud prefix from a viewable name to get the view name.
    /// </summary>
    string GetRevitViewNameForCloudViewableName(string cloudViewableName);
}

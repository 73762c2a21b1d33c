namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.View3D" />
/// </summary>
public interface IView3D : IView
{
    /// <summary>
    ///     The 3D view's display style.
    /// </summary>
    DisplayStyle DisplayStyle { get; set; }

    /// <summary>
    ///     Indicates whether current view uses perspective projection or not.
    /// </summary>
    bool IsPerspective { get; }

    /// <summary>
    ///     Indicates whether the view is locked from modification.
    /// </summary>
    bool IsLocked { get; }

    /// <summary>
    ///     The view template id.
    /// </summary>
    IElementId ViewTemplateId { get; set; }

    /// <summary>
    ///     Tells whether it is possible to toggle between perspective and isometric projection mode.
    /// </summary>
    bool CanToggleBetweenPerspectiveAndIsometric();

    /// <summary>
    ///     Returns the orientation of current View3D.
    /// </summary>
    IViewOrientation3D GetOrientation();

    /// <summary>
    ///     Sets the orientation of current View3D.
    /// </summary>
    /// <param name="newViewOrientation3D">The new view orientation applied on the View3D.</param>
    void SetOrientation(IViewOrientation3D newViewOrientation3D);

    /// <summary>
    ///     Toggle to isometric projection mode.
    /// </summary>
    void ToggleToIsometric();

    /// <summary>
    ///     Toggle to perspective projection mode.
    /// </summary>
    void ToggleToPerspective();
}

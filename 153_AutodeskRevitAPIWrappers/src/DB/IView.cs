namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.View" />
/// </summary>
public interface IView : IElement
{
    /// <summary>
    ///     The current crop box for the view.
    /// </summary>
    IBoundingBoxXYZ CropBox { get; set; }

    /// <summary>
    ///     The origin of the view.
    /// </summary>
    IXYZ Origin { get; }

    /// <summary>
    ///     The 2D area on a sheet that a view occupies.
    /// </summary>
    IBoundingBoxUV Outline { get; }

    /// <summary>
    ///     The right direction of the view.
    /// </summary>
    IXYZ RightDirection { get; }

    /// <summary>
    ///     Specifies the scale for viewing through the ratio: 100:scale. For example, to set 1:50, set Scale to 50.
    /// </summary>
    int Scale { get; set; }

    /// <summary>
    ///     The up direction of the view.
    /// </summary>
    IXYZ UpDirection { get; }

    /// <summary>
    ///     The view direction of the view.
    /// </summary>
    IXYZ ViewDirection { get; }






    /// <summary>
    /// Checks whether this view has previously had a phase defined for it.
    /// </summary>
    /// <returns>True if the view has a phase parameter, false otherwise.</returns>
    bool HasParameterViewPhase();

    /// <summary>
    /// Retrieves the phase for the "Phase" parameter for this view.
    /// </summary>
    /// <returns>The element ID for the phase.</returns>
    IElementId GetParameterViewPhase();








    /// <summary>
    /// Sets the phase for the "Phase" parameter for this view.
    /// </summary>
    /// <param name="phaseId">The id of the active phase for this view.</param>
    void SetParameterViewPhase(IElementId phaseId);
}

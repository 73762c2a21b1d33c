namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="TemporaryGraphicsManager" />.
///     Instance of TemporaryGraphicsManager can be obtained from the Document.GetTemporaryGraphicsManager method.
/// </summary>
public interface ITemporaryGraphicsManager
{
    /// <summary>
    ///     Adds a display control to the document. The control will be duplicated in all instances of the document in Revit.
    /// </summary>
    /// <param name="data">The data of the control to be added. It stores the attributes of the control such as image path and position.</param>
    /// <param name="ownerViewId">The ID of the control's owner view, it will be visible only in this owner view.</param>
    /// <returns>
    ///     Index of the newly added control.
    /// </returns>
    /// <remarks>
    ///     Image path description can be provided as used to describe how the control's image will be located.
    ///     The path of the file can be defined in the following three ways:
    ///     1. Full physical path containing the file name. For example, "c:\\icons\\icon.png".
    ///     2. Relative path containing the file name. Revit will now check "[Revit install folder]\Program\bmp" folder first,
    ///     followed by the Revit session folder (which is specific for the user and can be found in a Journal file or the File>About dialog) and the session folder's parent.
    ///     This path must specify a direct file reference, substring matching is not supported. For example, "icon.png"
    ///     is valid, but "ico" is not.
    ///     3. A plugin can specify a registered Autodesk.Revit.UI.EmbeddedResourceDescriptor value for a resource contained
    ///     in the plugin assembly. For example, "$.icon.png".
    ///     Only one file name per control is supported.
    /// </remarks>
    int AddControl(IInCanvasControlData data, IElementId ownerViewId);

    /// <summary>
    ///     Removes a control from the document.
    /// </summary>
    void RemoveControl(int index);

    /// <summary>
    ///     Updates the attributes of an existing control.
    /// </summary>
    void UpdateControl(int index, IInCanvasControlData data);
}

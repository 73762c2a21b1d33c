/*
 * Forwards script requests to open the associated-models and view-settings dialogs to the injected
 * implementation, with no logic of its own.
 */
namespace Autodesk.Revit.Issues.Management.Browsing.WV2;

[ComVisible(true)]
[ClassInterface(ClassInterfaceType.AutoDual)]
public class ShowDialogsHostObject(IShowDialogHostObjectImpl impl) : IShowDialogsHostObject
{
    private readonly IShowDialogHostObjectImpl _impl = impl.IsNotNull();

    /// <inheritdoc />
    public void ShowAssociatedModels()
    {
        _impl.ShowAssociatedModels();
    }

    /// <inheritdoc />
    public void ShowViewSettings()
    {
        _impl.ShowViewSettings();
    }
}

/*
 * Exposes the view settings to script as a JSON string, plus a read-only custom view name, and
 * passes both through to the implementation.
 */
using Autodesk.Revit.Issues.Management.Extensions;
using Autodesk.Revit.Issues.Management.Persistence;
using Autodesk.Revit.Issues.Management.UI;

namespace Autodesk.Revit.Issues.Management.Browsing.WV2;

[ComVisible(true)]
[ClassInterface(ClassInterfaceType.AutoDual)]
public class ViewSettingsHostObject(
    IBrowserDialogLookup dialogLookup,
    IViewSettingsHostObjectImpl impl) :
    DialogHostObject(dialogLookup),
    IViewSettingsHostObject
{
    private readonly IViewSettingsHostObjectImpl _impl = impl.IsNotNull();

    public string ViewSettings
    {
        // Each read serializes the current settings again, so script always sees the
        // implementation's latest state.
        get { return _impl.ViewSettings.ToJson(); }
        set
        {
            // A null string, or JSON that parses to null, leaves the stored settings unchanged
            // instead of clearing them.
            if (value == null)
                return;
            var viewSettingsJson = value.ParseJson<ViewSettings>();
            if (viewSettingsJson == null)
                return;
            _impl.ViewSettings = viewSettingsJson;
        }
    }

    public string? IssuesCustomViewName => _impl.IssuesCustomViewName;
}

using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Eventing;
using Autodesk.Revit.Issues.Management.Extensions;
using Autodesk.Revit.Issues.Management.ModelProvision.DTO;
using Autodesk.Revit.Issues.Management.UI;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.Issues.Management.Browsing.WV2;

/// <summary>
/// Provides a .NET implementation for the associated models dialog.
/// </summary>
[ClassInterface(ClassInterfaceType.AutoDual)]
[ComVisible(true)]
public class AssociatedModelsHostObject : DialogHostObject, IAssociatedModelsHostObject
{
    #region State

    private readonly IAssociatedModelsHostObjectImpl _impl;
    private readonly IRequestCoordinator _requestCoordinator;

    #endregion

    #region Consruction

    /// <summary>
    /// Initializes a new instance of the <see cref="AssociatedModelsHostObject"/> class.
    /// </summary>
    /// <param name="dialogLookup">Used to resolve dialogs.</param>
    /// <param name="impl">Provides the common functionality for the this class.</param>
    /// <param name="requestCoordinator">Used to perform requests.</param>
    public AssociatedModelsHostObject(IBrowserDialogLookup dialogLookup, IAssociatedModelsHostObjectImpl impl, IRequestCoordinator requestCoordinator) : base(dialogLookup)
    {
        Check.IsNotNull(impl, nameof(impl));
        Check.IsNotNull(requestCoordinator, nameof(requestCoordinator));
        _impl = impl;
        _requestCoordinator = requestCoordinator;
    }
    #endregion

    #region IAssociatedModelsWebContract

    /// <inheritdoc/>
    public string GetFolderContents(string relativePath)
    {
        return _impl.GetFolderContents(relativePath).ToJson();
    }

    /// <inheritdoc/>
    public async Task OnOpen(object[] selectedItems)
    {
        bool refresh = false;
        if (selectedItems != null && selectedItems.Length > 0)
        {
            // Only string items that parse to a model DTO are kept; other values are dropped
            // silently, so the list passed on may be empty.
            var deserializedItems = selectedItems.Cast<object>().Where(x => x is string).Cast<string>().Select(x => x.ParseJson<AssociatedModelDto>()).Where(x => x != null).ToArray();
            await _impl.OnOpen(deserializedItems, default).ConfigureAwait(false);
            refresh = true;
        }

        // The dialog closes whether or not anything was selected, but it closes only after the
        // open call finishes.
        Close();

        // Issues are reloaded only when items were passed in, even if none of them parsed.
        if (refresh)
        {
            // Refresh issues for all panes.
            _requestCoordinator.Make(new Eventing.ReloadIssues.ReloadIssuesRequest());
        }
    }
    /// <inheritdoc/>
    public bool IsDesktopConnectorAvailable => _impl.IsDesktopConnectorAvailable;
    #endregion
}

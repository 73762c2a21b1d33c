/*
 * Builds the settings for the associated-models browser dialog: a fixed 1000 by 700 size, the URI
 * taken from the browser options, and four host objects stored under their HostObjectNames keys.
 * The constructor rejects any null dependency through Check.IsNotNull. Create packs the stored
 * objects into a new BrowserDialogSettings on every call, so each caller gets its own dictionary
 * while the host object instances are shared across calls.
 */
using System.Collections.Generic;
using System.Windows;
using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Browsing;
using Autodesk.Revit.Issues.Management.Browsing.WV2;

namespace Autodesk.Revit.Issues.Management.UI;

public class AssociatedModelsDialogSettingsFactory : IAssociatedModelsDialogSettingsFactory
{
    /// <summary>
    /// Window size later copied to the dialog's Width and Height by BrowserDialogFactory.
    /// </summary>
    private const int DialogWidth = 1000;
    private const int DialogHeight = 700;

    private readonly IAssociatedModelsWebBrowserOptions _browserOptions;
    private readonly IAssociatedModelsHostObject _associatedModelsHostObject;
    private readonly INewBrowserHostObject _newBrowserHostObject;
    private readonly IAuthorizationHostObject _authorizationHostObject;
    private readonly IActiveModelHostObject _activeModelHostObject;

    public AssociatedModelsDialogSettingsFactory(
        IAssociatedModelsWebBrowserOptions browserOptions, INewBrowserHostObject newBrowserHostObject,
        IActiveModelHostObject activeModelHostObject, IAuthorizationHostObject authorizationHostObject, IAssociatedModelsHostObject associatedModelsHostObject)
    {
        Check.IsNotNull(browserOptions, nameof(browserOptions));
        Check.IsNotNull(associatedModelsHostObject, nameof(associatedModelsHostObject));
        Check.IsNotNull(newBrowserHostObject, nameof(newBrowserHostObject));
        Check.IsNotNull(authorizationHostObject, nameof(authorizationHostObject));
        Check.IsNotNull(activeModelHostObject, nameof(activeModelHostObject));

        _browserOptions = browserOptions;
        _associatedModelsHostObject = associatedModelsHostObject;
        _newBrowserHostObject = newBrowserHostObject;
        _authorizationHostObject = authorizationHostObject;
        _activeModelHostObject = activeModelHostObject;
    }

    public IBrowserDialogSettings Create()
    {
        // BrowserDialogLookup keys the open dialog on the single value here that is a
        // DialogHostObject, and its Single call throws unless exactly one value is of that type.
        var hostObjects = new Dictionary<string, object>
        {
            [HostObjectNames.AssociatedModels] = _associatedModelsHostObject, [HostObjectNames.NewBrowser] = _newBrowserHostObject,
            [HostObjectNames.ActiveModel] = _activeModelHostObject, [HostObjectNames.Authorization] = _authorizationHostObject,
        };
        return new BrowserDialogSettings(hostObjects, new Size(DialogWidth, DialogHeight), _browserOptions.AssociatedModelsUri);
    }
}

/*
 * Builds the settings for the view-settings browser dialog. The constructor requires four non-null
 * dependencies. Each Create call pairs three host objects with their HostObjectNames keys and adds
 * a fixed 800 by 580 size and the view-settings URI from the browser options. A new dictionary and
 * settings object are built on every call, but they hold the same host-object instances each time.
 */
#nullable enable
using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Browsing;
using Autodesk.Revit.Issues.Management.Browsing.WV2;
using System.Collections.Generic;
using Vw = Autodesk.Revit.Issues.Management.Browsing;
namespace Autodesk.Revit.Issues.Management.UI
{
    public class ViewSettingsDialogSettingsFactory : IViewSettingsDialogSettingsFactory
    {
        private readonly IViewSettingsWebBrowserOptions _browserOptions;
        private readonly IViewSettingsHostObject _viewSettingsHostObject;
        private readonly IActiveModelHostObject _activeModelHostObject;
        private readonly IAuthorizationHostObject _authorizationHostObject;
        /// <summary>
        /// Public static fields, so the same size is shared by every instance. System.Windows.Size
        /// stores doubles, so the ints widen when passed to it.
        /// </summary>
        public static readonly int DialogWidth = 800;
        public static readonly int DialogHeight = 580;

        public ViewSettingsDialogSettingsFactory(
            IViewSettingsWebBrowserOptions browserOptions,
            IActiveModelHostObject activeModelHostObject,
            IAuthorizationHostObject authorizationHostObject,
            IViewSettingsHostObject viewSettingsHostObject)
        {
            Check.IsNotNull(browserOptions, nameof(browserOptions));
            Check.IsNotNull(viewSettingsHostObject, nameof(viewSettingsHostObject));
            Check.IsNotNull(activeModelHostObject, nameof(activeModelHostObject));
            Check.IsNotNull(authorizationHostObject, nameof(authorizationHostObject));

            _browserOptions = browserOptions;
            _viewSettingsHostObject = viewSettingsHostObject;
            _activeModelHostObject = activeModelHostObject;
            _authorizationHostObject = authorizationHostObject;
        }

        public IBrowserDialogSettings Create()
        {
            // The collection initializer calls Add, so two equal names would throw
            // ArgumentException. The browser options are not added as a host object.
            var additionalHostObjects = new Dictionary<string, object>
            {
                { Vw.HostObjectNames.ViewSettings, _viewSettingsHostObject },
                { Vw.HostObjectNames.ActiveModel, _activeModelHostObject },
                { Vw.HostObjectNames.Authorization, _authorizationHostObject }
            };

            // The URI is read from the options on each Create call and is not cached in the
            // constructor.
            return new BrowserDialogSettings(additionalHostObjects,
                new System.Windows.Size(
                    width: DialogWidth,
                    height: DialogHeight),
                _browserOptions.ViewSettingsUri);
        }
    }
}

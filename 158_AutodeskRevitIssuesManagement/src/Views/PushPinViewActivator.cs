/*
 * Picks and activates the Revit view for an issue push pin and, for 3D pins, aims the camera at
 * it. GetPushPinView chooses the view. It returns the custom issues view when settings force it
 * for 3D pins. Otherwise it tries a view matching the pin's viewable ID, then its view name, and
 * falls back to the custom view for 3D pins. ActivatePushPinView requests a switch to that view,
 * and a switch to the custom view raises an info notification with a help link.
 * OrientatePushPinView acts only when that view is already active, and it applies the camera
 * inside a transaction.
 */
using Autodesk.Extensions;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.APIUI.Wrappers;
using Autodesk.Revit.Issues.Management.Browsing;
using Autodesk.Revit.Issues.Management.Configuration;
using Autodesk.Revit.Issues.Management.Extensions;
using Autodesk.Revit.Issues.Management.Helpers;
using Autodesk.Revit.Issues.Management.Localization;
using Autodesk.Revit.Issues.Management.PushPins;
using Autodesk.Revit.API.Wrappers.Factories;

namespace Autodesk.Revit.Issues.Management.Views;

public class PushPinViewActivator : IPushPinViewActivator
{
    private readonly ICustomViewManager _customViewManager;
    private readonly IViewHelpers _viewHelpers;
    private readonly IApplicationState _applicationState;
    private readonly IIssuesHostObjectAccessor _notifyHostObjectAccessor;
    private readonly IHelpLinkProvider _helpLinkProvider;
    private readonly IAdapterFactory _adapterFactory;

    public PushPinViewActivator(
        ICustomViewManager customViewManager, IViewHelpers viewHelpers, IApplicationState applicationState,
        IIssuesHostObjectAccessor notifyHostObjectAccessor, IHelpLinkProvider helpLinkProvider, IAdapterFactory adapterFactory)
    {
        Check.IsNotNull(customViewManager, nameof(customViewManager));
        Check.IsNotNull(viewHelpers, nameof(viewHelpers));
        Check.IsNotNull(applicationState, nameof(applicationState));
        Check.IsNotNull(notifyHostObjectAccessor, nameof(notifyHostObjectAccessor));
        Check.IsNotNull(helpLinkProvider, nameof(helpLinkProvider));
        Check.IsNotNull(adapterFactory, nameof(adapterFactory));

        _customViewManager = customViewManager;
        _viewHelpers = viewHelpers;
        _applicationState = applicationState;
        _notifyHostObjectAccessor = notifyHostObjectAccessor;
        _helpLinkProvider = helpLinkProvider;
        _adapterFactory = adapterFactory;
    }

    public IView ActivatePushPinView(IPushPin pushPin, IUIDocument uiDocument)
    {
        Check.IsNotNull(pushPin, nameof(pushPin));
        Check.IsNotNull(uiDocument, nameof(uiDocument));

        var view = GetPushPinView(pushPin, uiDocument);

        if (view != null)
        {
            var viewChanged = ActivateView(view, uiDocument);
            // The notification needs all three: a view change was requested, the target is the
            // custom issues view, and a notifications host object is available. Returning to a
            // custom view that is already active stays silent.
            if (viewChanged && IsCustomView(view, uiDocument)
                            && _notifyHostObjectAccessor.TryGetNotifications(out var notifyHostObject))
            {
                var helpLink = _helpLinkProvider.GetHelpLink(Constants.CustomViewHID);
                notifyHostObject.RaiseNotification("info",
                    string.Format(System.Globalization.CultureInfo.CurrentCulture, AddinResources.CustomViewNotificationText, helpLink));
            }
        }

        // When no view matches, for example a 2D pin whose ID and name match nothing, the current
        // active view is returned unchanged.
        return view ?? uiDocument.ActiveView;
    }

    public void OrientatePushPinView(IPushPin pushPin, IUIDocument uiDocument)
    {
        Check.IsNotNull(pushPin, nameof(pushPin));
        Check.IsNotNull(uiDocument, nameof(uiDocument));
        Check.IsNotNull(uiDocument.Document, nameof(uiDocument.Document));

        var view = GetPushPinView(pushPin, uiDocument);

        // Orientation is skipped unless the pin's view is already active. A view that has only
        // been requested through ActivatePushPinView is therefore not oriented until it becomes
        // the active view.
        if (view == null || view.UniqueId != uiDocument.ActiveView?.UniqueId)
        {
            return;
        }

        // Only full push pins carry eye, up, target and box size, and both the pin and the view
        // must be 3D.
        if (pushPin is IFullPushPin fullPushPin && pushPin.Is3D && view.Is3D())
        {
            // The view change is made inside this transaction. The using statement disposes it
            // afterwards, including when SetOrientation throws before Commit.
            using var transaction = _adapterFactory.CreateTransaction(uiDocument.Document);
            transaction.Start("Revit Issues Select Push Pin Transaction");
            SetOrientation(fullPushPin, view, uiDocument);
            transaction.Commit();
        }
    }

    private IView GetPushPinView(IPushPin pushPin, IUIDocument uiDocument)
    {
        // With this setting on, 3D pins skip the ID and name lookups entirely.
        if (_applicationState.ViewSettings.AlwaysUseIssuesAddinView && pushPin.Is3D)
        {
            return _customViewManager.GetOrCreateCustomIssuesView(uiDocument.Document);
        }

        // The name is tried only when no view matches the ID.
        var viewResult = _viewHelpers.FindViewInDocumentById(uiDocument, pushPin.ViewableId)
               ?? _viewHelpers.FindViewInDocumentByName(uiDocument, pushPin.ViewName);

        if (viewResult == null && pushPin.Is3D)
        {
            // A 2D pin with no match falls through and returns null.
            viewResult = _customViewManager.GetOrCreateCustomIssuesView(uiDocument.Document);
        }

        return viewResult;
    }

    private static bool ActivateView(IView view, IUIDocument uiDocument)
    {
        Check.IsNotNull(view, nameof(view));
        Check.IsNotNull(uiDocument, nameof(uiDocument));

        var activeView = uiDocument.ActiveView;

        // A null active view never matches, so a change is requested. A match returns false, so no
        // change is requested and no notification follows.
        if (activeView?.UniqueId == view.UniqueId)
        {
            return false;
        }

        uiDocument.RequestViewChange(view);
        return true;
    }

    private bool IsCustomView(IView view, IUIDocument uiDocument)
    {
        // Matched by name alone, so any view carrying the custom view's name counts as custom.
        return view.Name == _customViewManager.GetCustomIssuesViewName(uiDocument.Document);
    }

    private void SetOrientation(IFullPushPin pushPin, IView view, IUIDocument uiDocument)
    {
        var orientationApplied = _viewHelpers.OrientateView(view, pushPin.Eye, pushPin.Up, pushPin.Target);
        // When orientation is not applied, the zoom below is skipped as well.
        if (!orientationApplied)
        {
            return;
        }

        // A missing box size is passed as 0 to the corner calculation.
        var boxSize = pushPin.BoxSize ?? 0;
        var corners = _viewHelpers.CalculateCorners(view, pushPin.Eye, pushPin.Target, boxSize);

        var uiView = _viewHelpers.GetUiView(view, uiDocument);
        // The zoom is skipped when no UI view is found for the view; the first two computed
        // corners bound the rectangle it zooms to.
        uiView?.ZoomAndCenterRectangle(corners[0], corners[1]);
    }
}

/*
 * Turns the pushpins visible in a view into points to draw, choosing a strategy by view kind. 3D
 * views use the stored location of full pushpins directly, and sheets go to the 2D calculator's
 * sheet path. Other 2D views use accurate viewable transforms for the current model version when
 * the cache has them and fall back to the outline-based approximation otherwise. The selected
 * pushpin ID is carried into the resulting snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Extensions;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.Factories;
using Autodesk.Revit.Issues.Management.Caching;
using static Autodesk.Revit.Issues.Management.Extensions.ViewExtensions;
using Autodesk.Revit.Issues.Management.ModelProvision;

namespace Autodesk.Revit.Issues.Management.PushPins;

public class VisibleToDrawablePushPinConverter : IVisibleToDrawablePushPinConverter
{
    private readonly IPushPinToDrawOnView2DCalculator _pushPinToDrawOnView2DCalculator;
    private readonly ITwoDimensionalViewableTransformsCache _twoDimensionalViewableTransformsCache;
    private readonly IApplicationState _applicationState;
    private readonly IAdapterFactory _adapterFactory;

    public VisibleToDrawablePushPinConverter(
        IPushPinToDrawOnView2DCalculator pushPinToDrawOnView2DCalculator,
        ITwoDimensionalViewableTransformsCache twoDimensionalViewableTransformsCache,
        IApplicationState applicationState,
        IAdapterFactory adapterFactory)
    {
        Check.IsNotNull(pushPinToDrawOnView2DCalculator,"pushPinToDrawOnView2DCalculator");
        Check.IsNotNull(twoDimensionalViewableTransformsCache,"twoDimensionalViewableTransformsCache");
        Check.IsNotNull(applicationState,"applicationState");
        Check.IsNotNull(adapterFactory,"adapterFactory");
        _pushPinToDrawOnView2DCalculator = pushPinToDrawOnView2DCalculator;
        _twoDimensionalViewableTransformsCache = twoDimensionalViewableTransformsCache;
        _applicationState = applicationState;
        _adapterFactory = adapterFactory;
    }

    public DrawablePushPinsSnapshot Convert(IView view, VisiblePushPinsSnapshot visiblePushPinsSnapshot)
    {
        Check.IsNotNull(view,"view");
        Check.IsNotNull(visiblePushPinsSnapshot,"visiblePushPinsSnapshot");
        if (!visiblePushPinsSnapshot.VisiblePushPins.Any())
        {
            // With nothing visible, the selection is dropped and Guid.Empty is reported.
            return new DrawablePushPinsSnapshot(new List<IPushPinToDrawOnView>(), Guid.Empty);
        }

        var visiblePushPins = visiblePushPinsSnapshot.VisiblePushPins.ToList();
        IList<IPushPinToDrawOnView> drawableVisiblePushPins;
        if (view.Is3D())
        {
            // Only full pushpins carry a 3D location, so partial pins are left out on 3D views.
            drawableVisiblePushPins = CreateDrawablePushPinsOn3DView(visiblePushPins.OfType<IFullPushPin>());
        }
        else if (view is IViewSheet viewSheet)
        {
            drawableVisiblePushPins = _pushPinToDrawOnView2DCalculator.CalculateAccurateRevitPushPinsOnDrawingSheet(viewSheet, visiblePushPins);
        }
        else
        {
            drawableVisiblePushPins = Convert2DPlanViewPushPins(view, visiblePushPins);
        }

        return new DrawablePushPinsSnapshot(drawableVisiblePushPins, visiblePushPinsSnapshot.SelectedVisiblePushPinId);
    }

    private IList<IPushPinToDrawOnView> Convert2DPlanViewPushPins(IView view, IList<IPushPin> pushPins)
    {
        IssuesContext? context = _applicationState.CurrentIssuesContext;

        // Without a ready issues context there is no model version to look transforms up for, so
        // nothing is drawn; the approximation is not used in this case.
        if (context == null || !context.IsReady)
        {
            return new List<IPushPinToDrawOnView>();
        }

        // GetDocsData throws if the model's project ID or version ID does not parse.
        var docsData = context.Model.GetDocsData();
        // The view's UniqueId serves as the viewable ID for the transform cache.
        var viewId = view.UniqueId;
        // The lookup blocks the calling thread until it completes. The helper awaits with
        // ConfigureAwait(false), so its continuation does not need the caller's synchronization
        // context to finish.
        var twoDimensionalViewableTransforms = FetchTwoDimensionalViewableTransformsAsync(docsData.ProjectId, docsData.VersionId, viewId, CancellationToken.None).GetAwaiter().GetResult();
        if (twoDimensionalViewableTransforms != null)
        {
            return _pushPinToDrawOnView2DCalculator.CalculateAccurateRevitPushPinsOn2DView(view, twoDimensionalViewableTransforms, pushPins);
        }

        // A null result from the cache selects the outline-based placement.
        return _pushPinToDrawOnView2DCalculator.CalculateApproximateRevitPushPinsOn2DView(view, pushPins);
    }

    private async Task<Forge.Entities.TwoDimensionalViewableTransforms?> FetchTwoDimensionalViewableTransformsAsync(Guid projectId, string versionUrn, string viewableId, CancellationToken cancellationToken)
    {
        var twoDimensionalViewableTransforms = await _twoDimensionalViewableTransformsCache.GetTwoDimensionalViewableTransforms(projectId, versionUrn, viewableId, cancellationToken).ConfigureAwait(continueOnCapturedContext: false);
        return twoDimensionalViewableTransforms;
    }

    private List<IPushPinToDrawOnView> CreateDrawablePushPinsOn3DView(IEnumerable<IFullPushPin> threeDPins)
    {
        // Each pin's Location must hold at least three coordinates, read as X, Y and Z.
        return threeDPins.Select(p => new PushPinToDrawOnView(p, _adapterFactory.CreateXYZ(p.Location[0], p.Location[1], p.Location[2]), true)).ToList<IPushPinToDrawOnView>();
    }
}

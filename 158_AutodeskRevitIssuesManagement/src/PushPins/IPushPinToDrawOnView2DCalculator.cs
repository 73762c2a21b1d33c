using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.Issues.Management.Forge.Entities;

namespace Autodesk.Revit.Issues.Management.PushPins;

/// <summary>
/// Contains methods for calculating where drawable push pin positions will be, for a 2D view or drawing view.
/// </summary>
public interface IPushPinToDrawOnView2DCalculator
{
    /// <summary>
    /// Calculates where (accurately) the push pins will be drawn on a 2D view, given what push pins are currently visible.
    /// The logic needed to do this requires us to use "ViewableTransforms", which are a web thing only - they don't exist natively in the API.
    /// Should only be used with non-sheet views
    /// </summary>
    /// <param name="view">The view to get push pins from.</param>
    /// <param name="viewTransforms">Viewport and perspective transformation matrices for transforming positions defined in the root workspace coordinates into 2d positions on the MVF, drawing view.</param>
    /// <param name="pushPinsOnView">The push pins being considered for drawing on this view.</param>
    IList<IPushPinToDrawOnView> CalculateAccurateRevitPushPinsOn2DView(IView view, TwoDimensionalViewableTransforms viewTransforms, IList<IPushPin> pushPinsOnView);

    /// <summary>
    /// Calculates where (accurately) the generated push pins will be drawn on a drawing sheet, given what push pins are currently visible.
    /// </summary>
    /// <param name="view">The view to get push pins from.</param>
    /// <param name="pushPinsOnView">The push pins being considered for drawing on this view.</param>
    IList<IPushPinToDrawOnView> CalculateAccurateRevitPushPinsOnDrawingSheet(IViewSheet view, IList<IPushPin> pushPinsOnView);

    /// <summary>
    /// Calculates where (approximately) the push pins will be drawn on a 2D view or sheet, given what push pins are currently visible.
    /// These calculations are all very rough and approximate/unofficial, as there's no native API support for drawing push pins to 2D and sheet views.
    /// The only way to accurately draw push pins over 2D and sheet views is to use something based on WebLmv and the undocumented, private "2D viewable transforms" matrices, which are a web thing.
    /// </summary>
    /// <param name="view">The view to get push pins from.</param>
    /// <param name="pushPinsOnView">The push pins being considered for drawing on this view.</param>
    IList<IPushPinToDrawOnView> CalculateApproximateRevitPushPinsOn2DView(IView view, IList<IPushPin> pushPinsOnView);
}

/*
 * Places issue pushpins on 2D Revit views by turning each pin's cached position into a model-space
 * point. Every path asks the position provider for the pin's cached position, skips pins without
 * one, and reads elements 4 and 5 of its placement transform as X and Y. The accurate 2D path
 * hands these to the viewable-transform calculator. The sheet and approximate paths share
 * CalculatePushPinsUsingViewOutline, which maps X and Y into the view outline's UV range, scales
 * by the view scale and lays the result along the view's basis vectors from its origin.
 */
using System;
using System.Collections.Generic;
using Autodesk.Extensions;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.API.Wrappers.Factories;
using Autodesk.Revit.Issues.Management.Extensions;
using Autodesk.Revit.Issues.Management.Forge;
using Autodesk.Revit.Issues.Management.Forge.Entities;

namespace Autodesk.Revit.Issues.Management.PushPins;

public class PushPinToDrawOnView2DCalculator : IPushPinToDrawOnView2DCalculator
{
    private readonly IPushPin2DAccPositionProvider _pushPin2DAccPositionProvider;
    private readonly ITwoDimensionalViewablePushPinCalculator _twoDimensionalViewablePushPinCalculatorProxy;
    private readonly IXYZFactory _xyzFactory;
    /// <summary>
    /// Divides the outline height in the portrait branch of CalculateUv2DViewPosition.
    /// </summary>
    private const double AnsiAPageRatio = 1.2941176470588236;

    public PushPinToDrawOnView2DCalculator(
        IPushPin2DAccPositionProvider pushPin2DAccPositionProvider,
        ITwoDimensionalViewablePushPinCalculator twoDimensionalViewablePushPinCalculatorProxy,
        IXYZFactory xyzFactory)
    {
        Check.IsNotNull(pushPin2DAccPositionProvider,"pushPin2DAccPositionProvider");
        Check.IsNotNull(twoDimensionalViewablePushPinCalculatorProxy,"twoDimensionalViewablePushPinCalculatorProxy");
        Check.IsNotNull(xyzFactory,"xyzFactory");
        _pushPin2DAccPositionProvider = pushPin2DAccPositionProvider;
        _twoDimensionalViewablePushPinCalculatorProxy = twoDimensionalViewablePushPinCalculatorProxy;
        _xyzFactory = xyzFactory;
    }

    public IList<IPushPinToDrawOnView> CalculateAccurateRevitPushPinsOn2DView(
        IView view,
        TwoDimensionalViewableTransforms viewTransforms,
        IList<IPushPin> pushPinsOnView)
    {
        Check.IsNotNull(view, "view");
        Check.IsNotNull(viewTransforms, "viewTransforms");
        Check.IsNotNull(pushPinsOnView, "pushPinsOnView");
        var pushPinsToDraw = new List<IPushPinToDrawOnView>();

        foreach (IPushPin pushPin in pushPinsOnView)
        {
            if (!_pushPin2DAccPositionProvider.TryGetCachedPosition(pushPin.Guid, out var pos))
            {
                continue;
            }

            var transform = pos.PlacementTransform;
            var tX = transform[4];
            var tY = transform[5];
            // The calculator's result is indexed 0 to 2 and read as the X, Y and Z of the point to
            // draw, so it must hold at least three values.
            var calculatedPushPinCoordinates = _twoDimensionalViewablePushPinCalculatorProxy.CalculateRevitPushPinCoordinate(viewTransforms, new[] { tX, tY });
            IXYZ pushPinCoordinate = _xyzFactory.Create(calculatedPushPinCoordinates[0], calculatedPushPinCoordinates[1], calculatedPushPinCoordinates[2]);

            // Pins on this path are flagged true, as on sheets; the approximate path flags false.
            pushPinsToDraw.Add(new PushPinToDrawOnView(pushPin, pushPinCoordinate, true));
        }

        return pushPinsToDraw;
    }

    public IList<IPushPinToDrawOnView> CalculateAccurateRevitPushPinsOnDrawingSheet(
        IViewSheet view,
        IList<IPushPin> pushPinsOnView)
    {
        return CalculatePushPinsUsingViewOutline(view, pushPinsOnView, true);
    }

    public IList<IPushPinToDrawOnView> CalculateApproximateRevitPushPinsOn2DView(IView view, IList<IPushPin> pushPinsOnView)
    {
        return CalculatePushPinsUsingViewOutline(view, pushPinsOnView, false);
    }

    public List<IPushPinToDrawOnView> CalculatePushPinsUsingViewOutline(
        IView view,
        IList<IPushPin> pushPinsOnView,
        bool isDrawingSheet)
    {
        Check.IsNotNull(view, "view");
        Check.IsNotNull(pushPinsOnView, "pushPinsOnView");

        // A 3D view has no outline mapping here, so it is rejected with ArgumentException.
        if (view.Is3D())
        {
            throw new ArgumentException("View must be 2D", nameof(view));
        }

        // The view's own bounding box supplies the transform whose BasisX and BasisY carry the U
        // and V offsets below.
        var viewBoundingBox = view.get_BoundingBox(view);
        var viewTransform = viewBoundingBox.Transform;
        var viewOutline = view.Outline;
        var viewOutlineMinU = viewOutline.Min.U;
        var viewOutlineMaxU = viewOutline.Max.U;
        var viewOutlineMinV = viewOutline.Min.V;
        var viewOutlineMaxV = viewOutline.Max.V;

        var pushPinToDrawOnViews = new List<IPushPinToDrawOnView>();
        foreach (IPushPin pushPin in pushPinsOnView)
        {
            if (!_pushPin2DAccPositionProvider.TryGetCachedPosition(pushPin.Guid, out var pos))
            {
                continue;
            }

            var transform = pos.PlacementTransform;
            var tX = transform[4];
            var tY = transform[5];

            var uvVPosition = !isDrawingSheet
                ? CalculateUv2DViewPosition(
                    viewOutlineMinU,
                    viewOutlineMaxU,
                    viewOutlineMinV,
                    viewOutlineMaxV,
                    tX,
                    tY)
                : CalculateUvSheetPosition(
                    viewOutlineMinU,
                    viewOutlineMaxU,
                    viewOutlineMaxV,
                    tX,
                    tY);

            var u = uvVPosition.ValueUV;
            var v = uvVPosition.ValueUV2;
            // UV offsets are multiplied by the view scale before being laid out from the view
            // origin. At scale 100, an offset of 0.5 becomes 50 along the basis vector.
            var uAdjusted = u * view.Scale;
            var vAdjusted = v * view.Scale;
            IXYZ pushPinCoordinate = view.Origin.Add(viewTransform.BasisX.Multiply(uAdjusted).Add(viewTransform.BasisY.Multiply(vAdjusted)));

            pushPinToDrawOnViews.Add(new PushPinToDrawOnView(pushPin, pushPinCoordinate, isDrawingSheet));
        }

        return pushPinToDrawOnViews;
    }

    public (double ValueUV, double ValueUV2) CalculateUv2DViewPosition(
        double viewOutlineMinU,
        double viewOutlineMaxU,
        double viewOutlineMinV,
        double viewOutlineMaxV,
        double pinUnitValueX,
        double pinUnitValueY)
    {
        var width = viewOutlineMaxU - viewOutlineMinU;
        var height = viewOutlineMaxV - viewOutlineMinV;
        var midU = 0.5 * (viewOutlineMinU + viewOutlineMaxU);
        var midV = 0.5 * (viewOutlineMinV + viewOutlineMaxV);

        double uPositionOut, vPositionOut;
        var delta = 0.5;

        // Landscape outlines normalize by width; portrait outlines divide height by AnsiAPageRatio
        // and use different reference points. Example: for U -1..1 and V -0.5..0.5 (width 2,
        // height 1), a pin at X 0.75 with Y equal to lowPointV gives U 0.5 and V 0.
        if (width >= height)
        {
            var normalizationFactor = width / 1.0;

            var lowPointV = 0.38636363636363635;

            uPositionOut = midU + (pinUnitValueX - delta) * normalizationFactor;
            // V is subtracted, so a larger pin Y gives a smaller V. A pin whose Y equals the
            // reference point lands on the outline's vertical midpoint.
            vPositionOut = midV - (pinUnitValueY - lowPointV) * normalizationFactor;
        }
        else
        {
            var normalizationFactor = height / AnsiAPageRatio;

            var lowPointU = 0.5;
            var lowPointV = 0.6470588235294118;

            uPositionOut = midU + (pinUnitValueX - lowPointU) * normalizationFactor;
            vPositionOut = midV - (pinUnitValueY - lowPointV) * normalizationFactor;
        }

        return (uPositionOut, vPositionOut);
    }

    public (double ValueUV, double ValueUV2) CalculateUvSheetPosition(
        double viewOutlineMinU,
        double viewOutlineMaxU,
        double viewOutlineMaxV,
        double pinUnitValueX,
        double pinUnitValueY)
    {
        var width = viewOutlineMaxU - viewOutlineMinU;
        // Both axes are scaled by width alone. U is measured from the outline's left edge and V
        // downward from its top edge. For U 0..2, max V 1.5 and a pin at (0.25, 0.5): width 2, U
        // 0.5, V 0.5.
        var normalizationFactor = width / 1.0;
        var uPositionOut = viewOutlineMinU + pinUnitValueX * normalizationFactor;
        var vPositionOut = viewOutlineMaxV - pinUnitValueY * normalizationFactor;

        return (uPositionOut, vPositionOut);
    }
}

/*
 * Wraps a Revit duct as a sizable element. TryCreate builds one only when the duct's type resolves
 * to an MEPCurveType whose shape maps to a round, rectangular or oval profile read from the duct's
 * size parameters. The constructor subscribes to the duct settings view and copies air density and
 * viscosity, both at construction and on every later settings change. RefreshFrom reloads
 * roughness, profile, flow and the list of preferred sizes. ApplyProfile writes a chosen profile
 * back to the duct's diameter or width and height parameters, and Dispose unsubscribes before
 * disposing the settings view.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.Addin.MEPSizingCalculator.Models;
using Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ElementViews;
using Autodesk.Revit.Addin.MEPSizingCalculator.Utils;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ISizableElement;

/// <summary>
///     Load a <see cref="SizableElement{Duct}"/> from a given
///     <see cref="Revit.DB.Mechanical.Duct" />
/// </summary>
internal sealed class DesignDuctElement : SizableElement<Duct>
{
    /// <summary>
    /// Supplies air density and dynamic viscosity; this element owns it and disposes it in Dispose.
    /// </summary>
    private readonly DuctSettingsView _ductSettings;

    public override bool IsPipe => false;

    private DesignDuctElement(RevitDocumentContext context, string stableRef, Profile profile) :
        base(context, stableRef, profile)
    {
        _ductSettings = new DuctSettingsView(context);
        // Subscribing keeps Density and Viscosity current after later settings changes; the
        // explicit copy below is still needed because subscribing does not fire for the current
        // values.
        _ductSettings.PropertyChanged += OnDuctSettingsChanged;
        CopyDuctSettings();
        Refresh();
    }

    /// <summary>
    /// Returns null instead of throwing when the type is not an MEPCurveType or the shape is not
    /// round, rectangular or oval, so callers can simply skip such ducts.
    /// </summary>
    public static DesignDuctElement? TryCreate(
        RevitDocumentContext context,
        Duct duct,
        string stableRef)
    {
        // Create the element only if the shape is valid
        if (context.Document.GetElement(duct.GetTypeId()) is not MEPCurveType mct ||
            MapShape(mct.Shape, duct) is not { } shape) {
            return null;
        }

        return new DesignDuctElement(context, stableRef, shape);
    }

    protected override void RefreshFrom(Duct duct)
    {
        // A type that cannot be resolved leaves Roughness and Profile at their previous values and
        // only posts a debug warning.
        if (Context.Document.GetElement(duct.GetTypeId()) is MEPCurveType mct) {
            Roughness = mct.Roughness;

            if (MapShape(mct.Shape, duct) is { } newProfile) {
                Profile = newProfile;
            }
            else {
                Application.PostInHouseDbgWarn("missing shape", "Jordan Pike", "2026-06-16");
            }
        }
        else {
            Application.PostInHouseDbgWarn("missing MEPCurveType", "Jordan Pike", "2026-06-16");
        }

        Flow = Params.TryRead(duct, BuiltInParameter.RBS_SYSTEM_FLOW_PARAM);

        // Keeps only catalogue sizes whose runtime type equals the current profile's type, so a
        // rectangular duct gets only RectangularProfile entries; each size is paired with an empty
        // warning list.
        PreferredSizes = SizingCalculatorWrapper.GetDesignDuctSizes(Context.Document)
                                                .Where(p => p.GetType() == Profile.GetType())
                                                .Select(p => (p, new List<Warning>()))
                                                .ToList();
    }

    /// <summary>
    /// Any property change re-copies both values; the property name in e is not inspected.
    /// </summary>
    private void OnDuctSettingsChanged(object? sender, PropertyChangedEventArgs e)
    {
        CopyDuctSettings();
    }

    private void CopyDuctSettings()
    {
        Density = _ductSettings.AirDensity;
        Viscosity = _ductSettings.AirDynamicViscosity;
    }

    public override void Dispose()
    {
        // Unsubscribing before disposal leaves the settings view with no reference back to this
        // element.
        _ductSettings.PropertyChanged -= OnDuctSettingsChanged;
        _ductSettings.Dispose();
        base.Dispose();
    }

    /// <summary>
    /// Round shapes take the duct's diameter; rectangular and oval take its width and height. Any
    /// other shape posts a debug warning and yields null, which makes TryCreate reject the duct.
    /// </summary>
    private static Profile? MapShape(ConnectorProfileType cpt, Duct duct)
    {
        return cpt switch {
            ConnectorProfileType.Round =>
                new CircularProfile(Params.Require(duct, BuiltInParameter.RBS_CURVE_DIAMETER_PARAM)),
            ConnectorProfileType.Rectangular =>
                new RectangularProfile(Params.Require(duct, BuiltInParameter.RBS_CURVE_WIDTH_PARAM),
                                       Params.Require(duct, BuiltInParameter.RBS_CURVE_HEIGHT_PARAM)),
            ConnectorProfileType.Oval =>
                new OvalProfile(Params.Require(duct, BuiltInParameter.RBS_CURVE_WIDTH_PARAM),
                                Params.Require(duct, BuiltInParameter.RBS_CURVE_HEIGHT_PARAM)),
            _ => DbgWarn.AndReturn<Profile?>(null,
                                             $"Unexpected ConnectorProfileType: {cpt}",
                                             "Team Orion",
                                             "2026-04-07")
        };
    }

    public override void ApplyProfile(Document doc, Profile newProfile)
    {
        // The element is looked up again by StableRef; if it no longer resolves to a Duct, nothing
        // is written.
        if (ResolveElement() is not Duct duct) {
            Application.PostInHouseDbgWarn($"Element '{StableRef}' is not a Duct", "Team Orion", "2026-04-07");
            return;
        }

        // The null-conditional calls skip a parameter the duct does not have, and the result of
        // Set is not checked.
        switch (newProfile) {
            case CircularProfile cp:
                duct.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM)?.Set(cp.Diameter);
                break;
            case OvalProfile op:
                duct.get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM)?.Set(op.Width);
                duct.get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM)?.Set(op.Height);
                break;
            case RectangularProfile rp:
                duct.get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM)?.Set(rp.Width);
                duct.get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM)?.Set(rp.Height);
                break;
            default:
                DbgWarn.AndReturn<Profile?>(null, $"Unexpected ConnectorProfileType: {newProfile}", "Team Orion", "2026-04-07");
                break;
        }
    }
}

/*
 * Wraps an elbow fitting from either the duct or the pipe fitting category as a sizable element.
 * TryCreate accepts a FamilyInstance only when it is in one of those categories, its family
 * part-type parameter reads 5, and every connector reports the same size; that size becomes the
 * starting profile. The isPipe flag picks the fluid source: a piping system view found through the
 * elbow's system-type parameter, or the duct settings view. A PropertyChanged event from either
 * source re-copies density and viscosity. RefreshFrom takes flow and roughness from the first pipe
 * or duct attached to any connector. ApplyProfile writes sizes through named family parameters and
 * falls back to setting connector dimensions directly.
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
using Autodesk.Revit.DB.Plumbing;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ISizableElement;

/// <summary>
///     Load a duct or pipe <see cref="SizableElement{Element}"/> from a
///     <see cref="FamilyInstance"/> that is an elbow
/// </summary>
internal sealed class DesignElbowElement : SizableElement<Element>
{
    /// <summary>
    /// An element must belong to one of these categories before the more costly elbow and profile
    /// checks run.
    /// </summary>
    private static readonly HashSet<BuiltInCategory> FittingCategories =
    [
        BuiltInCategory.OST_DuctFitting,
        BuiltInCategory.OST_PipeFitting
    ];

    /// <summary>
    /// Exactly one of these two views is non-null, chosen by isPipe in the constructor;
    /// CopyFluidProps and Dispose both depend on that.
    /// </summary>
    private readonly PipingSystemView? _system;
    private readonly DuctSettingsView? _ductSettings;

    public override bool IsPipe { get; }

    private DesignElbowElement(
        RevitDocumentContext context,
        string stableRef,
        bool isPipe,
        Profile profile) :
        base(context, stableRef, profile)
    {
        IsPipe = isPipe;
        if (isPipe) {
            // ResolveSystem is passed as a callback so the view can find the piping system type
            // from the elbow as it currently is in the document.
            _system = new PipingSystemView(context, ResolveSystem);
            _system.PropertyChanged += OnFluidChanged;
        }
        else {
            _ductSettings = new DuctSettingsView(context);
            _ductSettings.PropertyChanged += OnFluidChanged;
        }

        // Subscribing does not fire for current values, so density and viscosity are copied once
        // here.
        CopyFluidProps();
        Refresh();
    }

    public static DesignElbowElement? TryCreate(RevitDocumentContext context,
                                                FamilyInstance fi,
                                                string stableRef)
    {
        if (!IsDuctOrPipeFitting(fi)) {
            return null;
        }

        if (!IsElbow(context.Document, fi)) {
            return null;
        }

        // Null when any connector is not round, rectangular or oval, or when the sizes differ; a
        // reducing elbow with ends of diameter 100 and 80 is rejected.
        if (TryReadUniformProfile(fi) is not { } shape) {
            return null;
        }

        // The category is already limited to duct or pipe fittings, so false here means a duct
        // fitting.
        bool isPipe = IsPipeFitting(fi);
        return new DesignElbowElement(context, stableRef, isPipe, shape);
    }

    protected override void RefreshFrom(Element element)
    {
        if (element is not FamilyInstance fi) {
            Application.PostInHouseDbgWarn($"Element '{StableRef}' is not a fitting", "Team Orion", "2026-06-17");
            ClearConnectedCurveSizingState();
            return;
        }

        // If the connectors no longer agree on one size, the previous Profile is kept.
        if (TryReadUniformProfile(fi) is { } newProfile) {
            Profile = newProfile;
        }

        // A fitting has no flow or roughness of its own, so both come from an attached curve; only
        // the first MEPCurve found is consulted.
        var curve = FirstConnectedCurve(fi);
        if (curve is null) {
            // No connected pipe/duct: leave element unsized
            ClearConnectedCurveSizingState();
        }
        else if (IsPipe) {
            // Pipe
            if (curve is Pipe pipeCurve) {
                Flow = Params.TryRead(pipeCurve, BuiltInParameter.RBS_PIPE_FLOW_PARAM);
                Roughness = pipeCurve.PipeSegment.Roughness;
            }
            else {
                Application.PostInHouseDbgWarn($"Pipe elbow '{StableRef}' is connected to a non-pipe element", "Team Orion", "2026-06-22");
                ClearConnectedCurveSizingState();
            }
        }
        else {
            // Duct
            if (curve is Duct ductCurve) {
                Flow = Params.TryRead(ductCurve, BuiltInParameter.RBS_SYSTEM_FLOW_PARAM);
                if (Context.Document.GetElement(ductCurve.GetTypeId()) is MEPCurveType mt) {
                    Roughness = mt.Roughness;
                }
                else {
                    // A duct type that cannot be resolved clears roughness instead of keeping the
                    // old value.
                    Roughness = null;
                }

            }
            else {
                Application.PostInHouseDbgWarn($"Duct elbow '{StableRef}' is connected to a non-duct element", "Team Orion", "2026-06-22");
                ClearConnectedCurveSizingState();
            }
        }

        // Density and viscosity are copied on every refresh, so they follow the current source
        // even when no change event fired.
        CopyFluidProps();
        // Elbows get an empty list of preferred sizes, whereas ducts get catalogue sizes.
        PreferredSizes = [];
    }

    /// <summary>
    /// Returns null when the elbow no longer resolves, has no system-type parameter, or the id does
    /// not point at a PipingSystemType.
    /// </summary>
    private PipingSystemType? ResolveSystem(Document doc)
    {
        var elbow = ResolveElement();
        if (elbow is null) {
            return null;
        }

        if (elbow.get_Parameter(BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM)?.AsElementId() is { } systemTypeId) {
            return doc.GetElement(systemTypeId) as PipingSystemType;
        }

        return null;
    }

    private void OnFluidChanged(object? sender, PropertyChangedEventArgs e)
    {
        CopyFluidProps();
    }

    private void CopyFluidProps()
    {
        if (_system is not null) {
            Density = _system.Density;
            Viscosity = _system.Viscosity;
        }
        else if (_ductSettings is not null) {
            Density = _ductSettings.AirDensity;
            Viscosity = _ductSettings.AirDynamicViscosity;
        }
    }

    public override void Dispose()
    {
        if (_system is not null) {
            _system.PropertyChanged -= OnFluidChanged;
            _system.Dispose();
        }

        if (_ductSettings is not null) {
            _ductSettings.PropertyChanged -= OnFluidChanged;
            _ductSettings.Dispose();
        }

        base.Dispose();
    }

    public override void ApplyProfile(Document doc,
                                      Profile newProfile)
    {
        if (ResolveElement() is not FamilyInstance fitting) {
            Application.PostInHouseDbgWarn($"Element '{StableRef}' is not a fitting", "Team Orion", "2026-06-17");
            return;
        }

        // Pipe elbows accept only circular profiles. Duct elbows pass any profile through, and
        // ApplyElbowSize warns when the profile type is unknown.
        if (IsPipe && newProfile is not CircularProfile) {
            Application.PostInHouseDbgWarn($"Pipe elbow '{StableRef}' does not support profile {newProfile}", "Team Orion", "2026-06-17");
            return;
        }

        ApplyElbowSize(fitting, newProfile, doc);
    }

    private static bool IsElbow(Document doc, FamilyInstance fi)
    {
        var instanceType = doc.GetElement(fi.GetTypeId()) as FamilySymbol;
        if (instanceType is null) {
            return false;
        }

        var instanceFamily = instanceType.Family;
        // The family's part-type parameter must be present and read as the integer 5. An instance
        // whose type is not a FamilySymbol, or whose family lacks the parameter, is not treated as
        // an elbow.
        var type = instanceFamily?.get_Parameter(BuiltInParameter.FAMILY_CONTENT_PART_TYPE);
        return type is not null && type.AsInteger() == 5;
    }

    private static bool IsDuctOrPipeFitting(FamilyInstance fi)
    {
        // A null Category counts as not a fitting.
        return fi.Category is { } cat && FittingCategories.Contains(cat.BuiltInCategory);
    }

    private static bool IsPipeFitting(FamilyInstance fi)
    {
        return fi.Category is { } cat && cat.BuiltInCategory == BuiltInCategory.OST_PipeFitting;
    }

    private static Profile? TryReadUniformProfile(FamilyInstance fi)
    {
        var connectors = fi.MEPModel?.ConnectorManager?.Connectors;
        if (connectors is null) {
            return null;
        }

        // The first connector's profile is the reference, and each later connector must match it
        // by SameSize.
        Profile? sProfile = null;
        foreach (Connector c in connectors) {
            var p = ProfileFromConnector(c);
            if (p is null) {
                // A single connector with an unrecognized shape rejects the whole fitting.
                return null;
            }

            if (sProfile is null) {
                sProfile = p;
            }
            else if (!sProfile.SameSize(p)) {
                return null;
            }
        }

        // Also null when the connector set is empty, since no profile was ever seen.
        return sProfile;
    }

    private static MEPCurve? FirstConnectedCurve(FamilyInstance fi)
    {
        var connectors = fi.MEPModel?.ConnectorManager?.Connectors;
        if (connectors is null) {
            return null;
        }

        foreach (Connector c in connectors) {
            // AllRefs lists the connectors joined to this one, and their Owner is the attached
            // element. Only MEPCurve owners such as pipes or ducts count, so neighbouring fittings
            // are passed over.
            foreach (Connector refc in c.AllRefs) {
                if (refc.Owner is MEPCurve curve) {
                    return curve;
                }
            }
        }

        return null;
    }

    private static void ApplyElbowSize(FamilyInstance elbow,
                                       Profile target,
                                       Document doc)
    {
        // The connectors are materialized once so the emptiness check and the loops below work on
        // the same set.
        var connectors = EnumerateConnectors(elbow).ToArray();
        if (connectors.Length == 0) {
            Application.PostInHouseDbgWarn($"elbow {elbow.Id.Value} has no connectors", "Team Orion", "2026-06-17");
            return;
        }

        switch (target) {
            case CircularProfile cp:
                // Pipe elbows convert inner diameter to a nominal radius through the pipe size
                // table. Duct elbows simply halve the diameter, so 0.5 gives 0.25.
                double nominalRadius = elbow.Category?.BuiltInCategory == BuiltInCategory.OST_PipeFitting
                    ? PipeInnerDiameterToNominalRadius(elbow, doc, cp.Diameter)
                    : cp.Diameter / 2;
                // Connector radii are written only when the "Nominal Radius" parameter is missing,
                // read-only, or Set returns false.
                if (!TrySetParam(elbow, "Nominal Radius", nominalRadius)) {
                    foreach (var c in connectors) {
                        c.Radius = nominalRadius;
                    }
                }

                break;
            case RectangularProfile rp:
                // Width and height are tried independently. Connectors then receive only the
                // dimension whose parameter could not be set; for example, width goes through the
                // parameter while height is written to each connector.
                bool paramWidth = TrySetParam(elbow, "Duct Width", rp.Width);
                bool paramHeight = TrySetParam(elbow, "Duct Height", rp.Height);

                if (paramWidth && paramHeight) {
                    break;
                }

                foreach (var c in connectors) {
                    if (!paramWidth) {
                        c.Width = rp.Width;
                    }

                    if (!paramHeight) {
                        c.Height = rp.Height;
                    }
                }

                break;
            case OvalProfile op:
                // Oval profiles use the same parameter-first, connector-fallback rule as
                // rectangular ones.
                bool paramWidth2 = TrySetParam(elbow, "Duct Width", op.Width);
                bool paramHeight2 = TrySetParam(elbow, "Duct Height", op.Height);

                if (paramWidth2 && paramHeight2) {
                    break;
                }

                foreach (var c in connectors) {
                    if (!paramWidth2) {
                        c.Width = op.Width;
                    }

                    if (!paramHeight2) {
                        c.Height = op.Height;
                    }
                }

                break;
            default:
                Application.PostInHouseDbgWarn("Unexpected profile for elbow apply", "Team Orion", "2026-06-17");
                break;
        }
    }

    private static double PipeInnerDiameterToNominalRadius(FamilyInstance elbow,
                                                           Document doc,
                                                           double innerDiameter)
    {
        // Denormalize: Revit pipe fitting nominal radius = nominal DN / 2
        double nominalDiameter = innerDiameter;
        // The inner diameter is kept as the nominal diameter unless a connected pipe's size table
        // holds a row whose inner diameter matches within tolerance. With a row of inner 0.30 and
        // nominal 0.33, an input of 0.30 returns 0.165.
        var curve = FirstConnectedCurve(elbow);
        if (curve is Pipe p) {
            var sizes = SizingCalculatorWrapper.GetDesignPipeSizes(doc, p);
            var match = sizes.Find(s => Utils.Tolerance.WithinTolerence(s.InnerDiameter.Diameter,
                                                                        innerDiameter));

            if (match is not null) {
                nominalDiameter = match.NominalDiameter.Diameter;
            }
        }
        else if (curve is not null) {
            // No connected pipe available for lookup, fall back to inner diameter
            Application.PostInHouseDbgWarn(
                $"Pipe elbow {elbow.Id.Value} has no connected pipe for inner-to-nominal diameter mapping",
                "Team Orion",
                "2026-06-22");
        }

        return nominalDiameter / 2.0;
    }

    private static IEnumerable<Connector> EnumerateConnectors(FamilyInstance fi)
    {
        var connectors = fi.MEPModel?.ConnectorManager?.Connectors;
        // Returns an empty sequence when the instance has no MEP model or no connector manager.
        return connectors is null ? [] : connectors.Cast<Connector>();
    }

    private static Profile? ProfileFromConnector(Connector conn)
    {
        return conn.Shape switch {
            ConnectorProfileType.Round => new CircularProfile(conn.Radius * 2),
            ConnectorProfileType.Rectangular => new RectangularProfile(conn.Width, conn.Height),
            ConnectorProfileType.Oval => new OvalProfile(conn.Width, conn.Height),
            _ => null
        };
    }

    private static bool TrySetParam(FamilyInstance fi,
                                    string name,
                                    double value)
    {
        // The parameter is looked up by its name. A missing or read-only parameter returns false
        // instead of throwing, so callers can fall back to writing connectors. The result of Set
        // is returned as well.
        var param = fi.LookupParameter(name);
        if (param is null || param.IsReadOnly) {
            return false;
        }

        return param.Set(value);
    }
}

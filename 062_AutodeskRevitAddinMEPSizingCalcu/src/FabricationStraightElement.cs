/*
 * Wraps a straight Revit fabrication part so that it can be inspected and resized like a design
 * pipe or duct. TryCreate accepts only straights whose connectors all share one profile shape. The
 * constructor then runs RefreshFrom, which reads roughness, flow, the current shape, the allowed
 * sizes and the preferred sizes. ApplyProfile resolves the part again from its stable reference.
 * It writes the new size either by picking a matching product-list entry or by setting each
 * modifiable dimension.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Fabrication;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.Addin.MEPSizingCalculator.Models;
using Autodesk.Revit.Addin.MEPSizingCalculator.Utils;
using FabBuiltInParam = Autodesk.Revit.DB.BuiltInParameter;
using static Autodesk.Revit.ApplicationServices.Application;
using static Autodesk.Revit.DB.BuiltInParameter;
using static Autodesk.Revit.DB.ConnectorProfileType;
using static Autodesk.Revit.Addin.MEPSizingCalculator.Models.SizeConstraint;

namespace Autodesk.Revit.Addin.MEPSizingCalculator;

/// <summary>
/// A sizable view over a straight <see cref="FabricationPart"/>.
/// </summary>
internal sealed class FabricationStraightElement : SizableElement<FabricationPart>
{
    /// <summary>
    /// Raw built-in parameter ids, one roughness id and one flow id per domain; RefreshFrom picks
    /// the pipe pair or the duct pair by IsPipe.
    /// </summary>
    private const FabBuiltInParam PipeRoughnessParam = (FabBuiltInParam)(-1140204);
    private const FabBuiltInParam DuctRoughnessParam = (FabBuiltInParam)(-1114114);
    private const FabBuiltInParam PipeFlowParam      = (FabBuiltInParam)(-1140213);
    private const FabBuiltInParam DuctFlowParam      = (FabBuiltInParam)(-1013405);

    /// <summary>
    /// Fixed at construction from the first connector's domain and never re-read on refresh.
    /// </summary>
    public override bool IsPipe { get; }

    private FabricationStraightElement(
        RevitDocumentContext  context,
        string                stableRef,
        bool                  isPipe,
        Profile               profile)
        : base(context, stableRef, profile)
    {
        // Must be assigned before Refresh, because RefreshFrom uses IsPipe to choose which
        // roughness and flow parameters to read.
        IsPipe = isPipe;

        // Populate every view-level property (Shape, Flow, SizeConstraint, PreferredSizes)
        // from the element on construction. Subsequent Revit events route through
        // OnDocumentChanged.
        Refresh();
    }

    /// <summary>
    /// Factory. Returns <c>null</c> for fabrication parts we cannot size —
    /// joints, fittings, annotations, accessories, or parts whose straight
    /// connectors have mixed profile types.
    /// </summary>
    public static FabricationStraightElement? TryCreate(
        RevitDocumentContext context,
        FabricationPart      fab,
        string               stableRef)
    {
        if (!fab.IsAStraight()) return null;

        var baselineProfile = GetUniformConnectorProfile(fab);
        // A part with no connectors, or with connectors of different shapes, gets null and is not
        // wrapped.
        if (baselineProfile is null) return null;

        bool isPipe = IsPipingDomain(fab);

        return new FabricationStraightElement(context, stableRef, isPipe, baselineProfile);
    }

    protected override void RefreshFrom(FabricationPart fab)
    {
        // Roughness/Flow IDs differ between ducting and piping.
        Roughness = Params.TryRead(fab, IsPipe ? PipeRoughnessParam
                                               : DuctRoughnessParam);
        Flow = Params.TryRead(fab, IsPipe ? PipeFlowParam
                                          : DuctFlowParam);

        // Shape is updated only while the connectors still agree on one shape; otherwise the
        // previous Shape is kept.
        if (GetUniformConnectorProfile(fab) is { } u)
            Shape = u;

        // Shape is set first and PossibleSizes before PreferredSizes, because BuildPreferred takes
        // both the constraint and the current shape.
        SizeConstraint sizeConstraint = GetPossibleSizes(fab);
        PossibleSizes = sizeConstraint;

        PreferredSizes = BuildPreferred(Context, sizeConstraint, Shape, IsPipe);
    }

    /// <summary>
    /// Only the first connector's domain is checked; a part without a connector manager or
    /// connectors compares null to piping and counts as a duct.
    /// </summary>
    private static bool IsPipingDomain(FabricationPart fab)
        => fab.ConnectorManager?.Connectors?.Cast<Connector>().FirstOrDefault()?.Domain == Domain.DomainPiping;

    /// <summary>
    /// Returns a <see cref="Profile"/> describing the fabrication part's
    /// connector profile, or <c>null</c> if the part has no connectors or
    /// its connectors have mixed profile types.
    /// </summary>
    private static Profile? GetUniformConnectorProfile(FabricationPart fab)
    {
        var connectors = fab.ConnectorManager?.Connectors?.Cast<Connector>().ToList();
        if (connectors is not { Count: > 0 }) return null;

        var first = connectors[0];
        if (!connectors.All(c => c.Shape == first.Shape))
            return null; // mixed profiles — out of scope 

        // Round connectors give a radius, so it is doubled: radius 0.25 gives
        // CircularProfile(0.5). Any other shape posts a warning and yields null.
        return first.Shape switch
        {
            Round        => new CircularProfile(first.Radius * 2),
            Rectangular  => new RectangularProfile(first.Width, first.Height),
            Oval         => new OvalProfile(first.Width, first.Height),
            _            => DbgWarn.AndReturn<Profile?>(null, $"Unexpected connector shape: {first.Shape}", "Sizing Group", "2026-04-07")
        };
    }

    private static SizeConstraint GetPossibleSizes(FabricationPart fab)
    {
        if (!fab.IsProductList())
            return new All();

        // Each catalog entry becomes a profile; entries of an unknown profile type map to null and
        // are dropped here.
        var profiles = fab.GetProductListSizes()
                          .Select(SizeMapToProfile)
                          .Where(p => p is not null)
                          .Cast<Profile>()
                          .ToList();

        if (profiles.Count == 0)
            PostInHouseDbgWarn($"Product list for {fab.Id.Value} yielded no readable profiles", "Sizing Group", "2026-04-07");

        // Even an empty set is returned as Restricted, so a product-list part whose entries were
        // all unreadable allows no sizes. Duplicates collapse under Profile's own equality.
        return new Restricted(profiles.ToHashSet());
    }

    /// <summary>
    /// With an unrestricted constraint, pipes get every design pipe size. Duct sizes are filtered
    /// to the class of the current shape, so a round duct gets only circular sizes. A restricted
    /// constraint returns its catalog profiles.
    /// </summary>
    private static List<Profile> BuildPreferred(
        RevitDocumentContext context,
        SizeConstraint       constraint,
        Profile              currentShape,
        bool                 isPipe)
        => constraint switch
        {
            All               => isPipe ? SizingCalculatorWrapper.GetDesignPipeSizes(context.Document)
                                        : SizingCalculatorWrapper.GetDesignDuctSizes(context.Document)
                                          .Where(p => p.GetType() == currentShape.GetType())
                                          .ToList(),
            Restricted r      => r.Profiles.ToList(),
            _                 => throw new InvalidOperationException($"Unexpected SizeConstraint variant: {constraint}")
        };

    private static Profile? SizeMapToProfile(FabricationPartSizeMap map) => map.ProfileType switch
    {
        Round       => new CircularProfile(map.WidthDiameter),
        Rectangular => new RectangularProfile(map.WidthDiameter, map.Depth),
        Oval        => new OvalProfile(map.WidthDiameter, map.Depth),
        _           => DbgWarn.AndReturn<Profile?>(null, $"Unexpected ProfileType={map.ProfileType} SizeString={map.SizeString} Width={map.WidthDiameter:F6} Depth={map.Depth:F6}", "Sizing Group", "2026-04-16")
    };

    public override void ApplyProfile(Document doc, Profile newProfile)
    {
        // The element is looked up again by its stable reference, so a deleted part lands in the
        // warning branch and nothing is changed.
        var fab = ResolveElement();
        if (fab is null)
        {
            PostInHouseDbgWarn($"Element '{StableRef}' is not a FabricationPart", "Sizing Group", "2026-04-07");
            return;
        }

        // Uses the same product-list test as GetPossibleSizes, so a product-list part is resized
        // only to an entry of its catalog.
        if (fab.IsProductList())
            ApplyViaProductList(fab, newProfile);
        else
            ApplyViaDimensions(fab, newProfile);
    }

    private static void ApplyViaProductList(FabricationPart fab, Profile target)
    {
        // Takes the first catalog entry that matches within 1e-6; with no match, a warning is
        // posted and the part is left unchanged.
        var map = fab.GetProductListSizes().FirstOrDefault(map => SizeMapMatchesProfile(map, target));
        if (map is null)
        {
            PostInHouseDbgWarn($"No matching product entry for {target.Width:F6}x{target.Height:F6} in part {fab.Id.Value}", "Sizing Group", "2026-04-07");
            return;
        }
        // The size is applied by writing the matched entry's SizeString into this parameter rather
        // than by setting dimensions.
        var CURRENT_SIZE = fab.get_Parameter((BuiltInParameter) (-1140943L));
        CURRENT_SIZE.Set(map.SizeString);
    }

    /// <summary>
    /// Round entries match on diameter only, and only a CircularProfile target. Other entries
    /// compare width to Width and depth to Height. A width of 0.5 matches 0.5000005 but not
    /// 0.500002.
    /// </summary>
    private static bool SizeMapMatchesProfile(FabricationPartSizeMap map, Profile profile) => map.ProfileType switch
    {
        Round => profile is CircularProfile && System.Math.Abs(map.WidthDiameter - profile.Width) < 1e-6,
        _     => System.Math.Abs(map.WidthDiameter - profile.Width)  < 1e-6
              && System.Math.Abs(map.Depth         - profile.Height) < 1e-6

    };

    private static void ApplyViaDimensions(FabricationPart fab, Profile target)
    {
        var dims = fab.GetDimensionDefinitions();
        foreach (var dim in dims)
        {
            // Locked dimensions get a warning and are skipped; the remaining dimensions are still
            // set.
            if (!dim.IsModifiable)
            {
                PostInHouseDbgWarn("not modifiable", "Sizing Group", "2026-04-07");
                continue;
            }

            // A circular target sets only Diameter, while other targets set Width and Depth. Any
            // other dimension type, or one not fitting the target's kind, is left as it is.
            switch (dim.Type)
            {
                case FabricationDimensionType.Diameter
                    when target is CircularProfile c:
                    fab.SetDimensionValue(dim, c.Diameter);
                    break;

                case FabricationDimensionType.Width
                    when target is not CircularProfile:
                    fab.SetDimensionValue(dim, target.Width);
                    break;

                case FabricationDimensionType.Depth
                    when target is not CircularProfile:
                    fab.SetDimensionValue(dim, target.Height);
                    break;
            }
        }
    }
}

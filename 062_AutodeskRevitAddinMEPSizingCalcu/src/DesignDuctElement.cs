using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.Addin.MEPSizingCalculator.Utils;
using System.Linq;

namespace Autodesk.Revit.Addin.MEPSizingCalculator;

/// <summary>A Revit <see cref="Duct"/> whose shape, flow and size can be read/written.</summary>
internal sealed class DesignDuctElement : SizableElement<Duct>
{
    public override bool IsPipe => false;

    private DesignDuctElement(RevitDocumentContext context, string stableRef, Profile profile)
        : base(context, stableRef, profile) => Refresh();

    public static DesignDuctElement? TryCreate(RevitDocumentContext context, Duct duct, string stableRef)
    {
        // Without a curve type the shape cannot be mapped, so no element is built.
        if (context.Document.GetElement(duct.GetTypeId()) is not MEPCurveType mct) return null;
        var profile = MapShape(mct.Shape, duct);
        // An unmapped shape yields null so callers skip ducts that cannot be modelled.
        return profile is null ? null : new(context, stableRef, profile);
    }

    protected override void RefreshFrom(Duct duct)
    {
        if (Context.Document.GetElement(duct.GetTypeId()) is MEPCurveType mct)
        {
            Roughness = mct.Roughness;
            // Update Shape from the type when it can be mapped.
            var mapped = MapShape(mct.Shape, duct);
            // When the type's shape cannot be mapped, the previous Shape is kept instead of being
            // cleared.
            if (mapped != null)
                Shape = mapped;
        }
        // Flow may be null when the parameter cannot be read.
        Flow = Params.TryRead(duct, BuiltInParameter.RBS_AIRFLOW_PARAM);

        // Filter design sizes by the profile type (Circular, Rectangular, or Oval)
        // to avoid showing nonsensical combinations (e.g. circular duct in rectangular size list)
        PreferredSizes = SizingCalculatorWrapper.GetDesignDuctSizes(Context.Document)
            .Where(p => p.GetType() == Shape.GetType())
            .ToList();
    }

    private static Profile? MapShape(ConnectorProfileType cpt, Duct duct) => cpt switch
    {
        ConnectorProfileType.Round       => new CircularProfile(Params.Require(duct, BuiltInParameter.RBS_CURVE_DIAMETER_PARAM)),
        ConnectorProfileType.Rectangular => new RectangularProfile(Params.Require(duct, BuiltInParameter.RBS_CURVE_WIDTH_PARAM), Params.Require(duct, BuiltInParameter.RBS_CURVE_HEIGHT_PARAM)),
        ConnectorProfileType.Oval        => new OvalProfile(Params.Require(duct, BuiltInParameter.RBS_CURVE_WIDTH_PARAM), Params.Require(duct, BuiltInParameter.RBS_CURVE_HEIGHT_PARAM)),
        // Outside the three values we can model. DbgWarn.AndReturn emits a warning to
        // the Revit debug log and returns null so we leave Shape alone rather than
        // commit to a (possibly wrong) Profile type.
        _ => DbgWarn.AndReturn<Profile?>(null, $"Unexpected ConnectorProfileType: {cpt}", "Sizing Crew", "2026-04-07"),
    };

    public override void ApplyProfile(Document doc, Profile newProfile)
    {
        var duct = ResolveElement();
        if (duct is null)
        {
            Application.PostInHouseDbgWarn($"Element '{StableRef}' is not a Duct", "Sizing Crew", "2026-04-07");
            return;
        }

        // Round ducts take only a diameter, while rectangular and oval ducts take width and
        // height.
        if (newProfile is CircularProfile c)
        {
            // A missing parameter is skipped silently through the null-conditional.
            duct.get_Parameter(BuiltInParameter.RBS_CURVE_DIAMETER_PARAM)?.Set(c.Diameter);
        }
        else
        {
            duct.get_Parameter(BuiltInParameter.RBS_CURVE_WIDTH_PARAM)?.Set(newProfile.Width);
            duct.get_Parameter(BuiltInParameter.RBS_CURVE_HEIGHT_PARAM)?.Set(newProfile.Height);
        }
    }
}

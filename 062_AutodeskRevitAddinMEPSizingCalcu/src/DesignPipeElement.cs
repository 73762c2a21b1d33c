/*
 * Wraps a Revit pipe as a sizable element with a circular profile. TryCreate needs a readable
 * diameter, RefreshFrom reloads roughness, diameter, flow and the document's design pipe sizes,
 * and ApplyProfile writes a chosen diameter back.
 */
using Autodesk.Revit.Addin.MEPSizingCalculator.Utils;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;

namespace Autodesk.Revit.Addin.MEPSizingCalculator;

/// <summary>A Revit <see cref="Pipe"/> whose diameter and flow can be read/written.</summary>
internal sealed class DesignPipeElement : SizableElement<Pipe>
{
    public override bool IsPipe => true;

    private DesignPipeElement(RevitDocumentContext context, string stableRef, Profile initialShape)
        : base(context, stableRef, initialShape) => Refresh();

    public static DesignPipeElement? TryCreate(RevitDocumentContext context, Pipe pipe, string stableRef)
    {
        // Without a readable diameter no initial circular shape can be built, so no element is
        // created.
        if (Params.TryRead(pipe, BuiltInParameter.RBS_PIPE_DIAMETER_PARAM) is not { } d) return null;
        return new(context, stableRef, new CircularProfile(d));
    }

    protected override void RefreshFrom(Pipe pipe)
    {
        // Roughness becomes null when the pipe's type is missing or is not an MEPCurveType.
        Roughness = (Context.Document.GetElement(pipe.GetTypeId()) as MEPCurveType)?.Roughness;
        Shape = new CircularProfile(Params.Require(pipe, BuiltInParameter.RBS_PIPE_DIAMETER_PARAM));
        Flow = Params.TryRead(pipe, BuiltInParameter.RBS_PIPE_FLOW_PARAM);
        PreferredSizes = SizingCalculatorWrapper.GetDesignPipeSizes(Context.Document);
    }

    public override void ApplyProfile(Document doc, Profile newProfile)
    {
        var pipe = ResolveElement();
        if (pipe is null)
        {
            Application.PostInHouseDbgWarn($"Element '{StableRef}' is not a Pipe", "Sizing Crew", "2026-04-07");
            return;
        }

        // Only circular profiles are written; any other profile leaves the pipe unchanged.
        if (newProfile is CircularProfile cap)
            pipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM)?.Set(cap.Diameter);
    }
}

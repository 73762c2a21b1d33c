/*
 * Wraps a Revit pipe as a sizable element. Its inner diameter is the sizing profile, and density
 * and viscosity are mirrored from the pipe's piping system type. On refresh it reads roughness,
 * diameter and flow, then loads the pipe's design sizes. Those sizes are grouped by inner diameter
 * into the preferred and possible sizes, and each group is mapped to a nominal diameter. When a
 * profile is applied, a matching inner diameter is written back as its nominal diameter. The
 * constructor wires the system view before the first fluid copy and refresh, and Dispose undoes
 * that wiring.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ElementViews;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.Addin.MEPSizingCalculator.Models;
using Autodesk.Revit.Addin.MEPSizingCalculator.Extensions;
using static Autodesk.Revit.Addin.MEPSizingCalculator.Models.SizeConstraint;
using Autodesk.Revit.Addin.MEPSizingCalculator.Utils;
using Autodesk.Revit.Addin.MEPSizingCalculator.Properties;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ISizableElement
{
    internal sealed class DesignPipeElement : SizableElement<Pipe>
    {
        /// <summary>
        /// Source of density and viscosity; it looks up the system type through ResolveSystem each
        /// time it needs it.
        /// </summary>
        private readonly PipingSystemView _system;
        public override bool IsPipe => true;
        /// <summary>
        /// Design sizes from the last refresh; ApplyProfile searches them to turn an inner diameter
        /// into a nominal one, and they are emptied when the pipe has no segment.
        /// </summary>
        private List<SizingCalculatorWrapper.DesignPipeSize> specialSizes = new();

        private DesignPipeElement(RevitDocumentContext context, string stableRef, Profile initialProfile)
            : base(context, stableRef, initialProfile)
        {
            _system = new PipingSystemView(context, ResolveSystem);
            // Subscribing before the first copy means later system changes keep Density and
            // Viscosity current after the initial values are taken.
            _system.PropertyChanged += OnSystemChanged;
            CopyFluidProps();
            Refresh();
        }

        public static DesignPipeElement? TryCreate(RevitDocumentContext context, Pipe pipe, string stableRef)
        {
            // Without a readable inner diameter there is no starting profile, so the caller gets
            // null and no element.
            if (Params.TryRead(pipe, BuiltInParameter.RBS_PIPE_INNER_DIAM_PARAM) is not double dia)
            {
                Application.PostInHouseDbgWarn("missing pipe param", "Jane Doe", "2026-06-16");
                return null;
            }

            return new DesignPipeElement(context, stableRef, new CircularProfile(dia));
        }

        protected override void RefreshFrom(Pipe pipe)
        {
            // With no segment the cached design sizes and curve sizing state are cleared, and
            // possible sizes are limited to the preferred sizes already held, which this branch
            // leaves unchanged.
            if (pipe.PipeSegment is not { } segment)
            {
                Application.PostInHouseDbgWarn($"Pipe '{StableRef}' has no pipe segment", "Sizing Group", "2026-07-30");
                specialSizes = new();
                ClearConnectedCurveSizingState();
                PossibleSizes = new Restricted(PreferredSizes);
                return;
            }
            Roughness = segment.Roughness;
            Profile = new CircularProfile(Params.Require(pipe, BuiltInParameter.RBS_PIPE_INNER_DIAM_PARAM));
            Flow = Params.TryRead(pipe, BuiltInParameter.RBS_PIPE_FLOW_PARAM);
            specialSizes = SizingCalculatorWrapper.GetDesignPipeSizes(Context.Document, pipe);

            ElementId currentSegmentId = segment.Id;

            // Sizes sharing an inner diameter collapse into one group, so two design sizes with
            // the same inner diameter on different segments yield a single preferred size.
            List<IGrouping<Profile, SizingCalculatorWrapper.DesignPipeSize>> grouped = specialSizes.GroupBy(s => (Profile)s.InnerDiameter).ToList();

            PreferredSizes = grouped.Select(g =>
            {
                Profile diameter = g.Key;
                // A size is flagged with a material mismatch warning when any entry in its group
                // belongs to a segment other than the pipe's current one.
                List<Warning> warnings = g.Any(s => s.SegmentId != currentSegmentId)
                        ? [new Warning(Resource.Warning_SizeMaterialMismatch)]
                        : [];

                return (diameter, warnings);
            })
            .ToList();

            // Only the first entry's nominal diameter is kept per group; keys stay unique because
            // they are the group keys.
            NominalSizes = grouped.ToDictionary(g => g.Key, g => (Profile)g.First().NominalDiameter);
            // Restricting to the preferred sizes means only diameters from the design size list
            // can be offered.
            PossibleSizes = new Restricted(PreferredSizes);
        }

        private PipingSystemType? ResolveSystem(Document doc)
        {
            if (ResolveElement() is not { } pipe)
            {
                return null;
            }    
            // The system type is read through the piping system type parameter id; if it is absent
            // or does not resolve to a piping system type, null is returned.
            if (pipe.get_Parameter(BuiltInParameter.RBS_PIPING_SYSTEM_TYPE_PARAM)?.AsElementId() is { } id)
            {
                return doc.GetElement(id) as PipingSystemType;
            }
            return null;
        }

        private void OnSystemChanged(object? sender, PropertyChangedEventArgs e)
        {
            CopyFluidProps();
        }

        private void CopyFluidProps()
        {
            Density = _system.Density;
            Viscosity = _system.Viscosity;
        }

        public override void Dispose()
        {
            // Unsubscribing before disposing the view stops late change events from reaching this
            // element.
            _system.PropertyChanged -= OnSystemChanged;
            _system.Dispose();
            base.Dispose();
        }

        public override void ApplyProfile(Document doc, Profile newProfile)
        {
            if (ResolveElement() is not { } pipe)
            {
                Application.PostInHouseDbgWarn($"Element '{StableRef}' is not a Pipe", "Sizing Group", "2026-04-07");
                return;
            }
            if (newProfile is not CircularProfile circular)
            {
                Application.PostInHouseDbgWarn("Unexpected Pipe Profile", "Jane Doe", "2026-06-16");
                return; // should never happen
            }
            if (pipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM) is not { } param)
            {
                Application.PostInHouseDbgWarn("missing pipe param", "Jane Doe", "2026-06-16");
                return;
            }

            double diamToSet = circular.Diameter;

            // Sizing works on inner diameters while the diameter parameter is set to the nominal
            // value; for example, a chosen inner diameter that matches a design size within
            // tolerance is written as that size's nominal diameter, and a value with no match is
            // written unchanged.
            SizingCalculatorWrapper.DesignPipeSize? matchDPS = specialSizes.Find(s => s.InnerDiameter.Diameter.WithinTolerence(diamToSet));            
            if (matchDPS is not null)
            {
                diamToSet = matchDPS.NominalDiameter.Diameter;
            }

            pipe.get_Parameter(BuiltInParameter.RBS_PIPE_DIAMETER_PARAM)
                ?.Set(diamToSet);
        }
    }
}

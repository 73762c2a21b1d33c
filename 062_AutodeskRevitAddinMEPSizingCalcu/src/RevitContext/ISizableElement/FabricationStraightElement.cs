/*
 * Wraps a straight fabrication part, pipe or duct, as a sizable element that tracks its size data
 * and can resize it. It listens to two document views. A fabrication-configuration change triggers
 * a full Refresh, while a service-fluid change only copies density and viscosity. RefreshFrom
 * reads flow and roughness from the pipe or duct parameters, updates the profile, then derives the
 * possible sizes and, from them, the preferred list. ApplyProfile writes a chosen size back
 * through the product list when the part has one, otherwise through its dimensions.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.Addin.MEPSizingCalculator.Models;
using Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ElementViews;
using Autodesk.Revit.Addin.MEPSizingCalculator.Utils;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ISizableElement
{
    /// <summary>
    /// Fabrication straight — pipe or duct. Subscribes to the fabrication config and
    /// per-element fluid views for property change notifications.
    /// </summary>
    internal sealed class FabricationStraightElement : SizableElement<FabricationPart>
    {
        private readonly FabricationConfigurationView _fabConfig;
        private readonly FabricationServiceFluidView _serviceFluid;

        public override bool IsPipe { get; }

        private FabricationStraightElement(RevitDocumentContext context, string stableRef, bool isPipe, Profile profile)
            : base(context, stableRef, profile)
        {
            IsPipe = isPipe;
            _fabConfig = new FabricationConfigurationView(context);
            // The configuration view already ran its first Refresh inside its own constructor,
            // before this handler is attached, so only later configuration changes re-run this
            // element's Refresh.
            _fabConfig.PropertyChanged += OnFabConfigChanged;
            _serviceFluid = new FabricationServiceFluidView(context, stableRef);
            _serviceFluid.PropertyChanged += OnFluidChanged;
            // Both views must exist before Refresh runs, because RefreshFrom ends in
            // CopyFluidProps, which reads _serviceFluid.
            CopyFluidProps();
            Refresh();
        }

        private void OnFabConfigChanged(object? sender, PropertyChangedEventArgs e) => Refresh();

        public override void Dispose()
        {
            // Handlers are detached before the views are disposed, so no late notification reaches
            // this element.
            _fabConfig.PropertyChanged -= OnFabConfigChanged;
            _fabConfig.Dispose();
            _serviceFluid.PropertyChanged -= OnFluidChanged;
            _serviceFluid.Dispose();
            base.Dispose();
        }

        public static FabricationStraightElement? TryCreate(RevitDocumentContext context, FabricationPart fab, string stableRef)
        {
            // Returns null for parts that are not straights and for parts whose connectors don't
            // yield one shared profile; the caller treats null as unsupported.
            if (!fab.IsAStraight())
            {
                return null;
            }

            Profile? profile = FabricationPartSizing.GetUniformConnectorProfile(fab);
            if (profile is null)
            {
                return null;
            }

            bool isPipe = FabricationPartSizing.IsPipingDomain(fab);
            return new FabricationStraightElement(context, stableRef, isPipe, profile);
        }

        protected override void RefreshFrom(FabricationPart fab)
        {
            // IsPipe is fixed at creation and picks the pipe or duct built-in parameter for each
            // read.
            Roughness = Params.TryRead(fab, IsPipe ? BuiltInParameter.RBS_PIPE_ROUGHNESS_PARAM : BuiltInParameter.RBS_DUCT_ROUGHNESS);
            Flow = Params.TryRead(fab, IsPipe ? BuiltInParameter.RBS_PIPE_FLOW_PARAM : BuiltInParameter.RBS_DUCT_FLOW_PARAM);

            // Refresh our profile from the part in case the dims changed underneath us.
            if (FabricationPartSizing.GetUniformConnectorProfile(fab) is { } newProfile)
            {
                Profile = newProfile;
            }

            // The constraint is computed after the profile update and before the preferred list,
            // because BuildPreferred takes both the constraint and the current profile.
            var constraint = GetPossibleSizes(fab);
            PossibleSizes = constraint;
            PreferredSizes = BuildPreferred(Context, constraint, Profile, IsPipe);
            // Fluid properties are copied on every refresh as well as on each fluid-view change.
            CopyFluidProps();
        }

        private void OnFluidChanged(object? sender, PropertyChangedEventArgs e) => CopyFluidProps();

        private void CopyFluidProps()
        {
            Density = _serviceFluid.Density;
            Viscosity = _serviceFluid.Viscosity;
        }

        /// <summary>
        /// Product-list parts are limited to their list entries, while any other part accepts every
        /// size, expressed as SizeConstraint.All.
        /// </summary>
        private static SizeConstraint GetPossibleSizes(FabricationPart fab) =>
            fab.IsProductList()
                ? FabricationPartSizing.GetProductListPossibleSizes(fab)
                : new SizeConstraint.All();

        /// <summary>
        /// With no restriction, preferred sizes come from the document's design sizes, each with an
        /// empty warning list. Duct sizes are kept only when their concrete Profile type equals the
        /// current profile's, while pipe sizes are taken unfiltered. A Restricted constraint is
        /// copied as is, with its own warnings.
        /// </summary>
        private static List<(Profile profile, List<Warning> warnings)> BuildPreferred(
            RevitDocumentContext context,
            SizeConstraint constraint,
            Profile currentProfile,
            bool isPipe) =>
            constraint switch
            {
                SizeConstraint.All =>
                    (isPipe
                        ? SizingCalculatorWrapper.GetDesignPipeSizes(context.Document)
                        : SizingCalculatorWrapper.GetDesignDuctSizes(context.Document)
                            .Where(p => p.GetType() == currentProfile.GetType()).ToList())
                        .Select(p => (p, new List<Warning>()))
                        .ToList(),
                SizeConstraint.Restricted r => r.Sizes.ToList(),
                _ => throw new InvalidOperationException($"Unexpected SizeConstraint variant: {constraint}")
            };

        public override void ApplyProfile(Document doc, Profile newProfile)
        {
            // The part is resolved again from its stable reference, so a deleted or retyped
            // element gives null and the call only posts a debug warning.
            FabricationPart? fab = ResolveElement();
            if (fab is null)
            {
                Application.PostInHouseDbgWarn($"Element '{StableRef}' is not a FabricationPart", "Sizing Owners", "2026-04-07");
                return;
            }

            // Follows the same product-list test as GetPossibleSizes, so a size is applied the
            // same way its choices were offered.
            if (fab.IsProductList())
            {
                FabricationPartSizing.ApplyViaProductList(fab, newProfile);
            }
            else
            {
                FabricationPartSizing.ApplyViaDimensions(fab, newProfile);
            }
        }
    }
}

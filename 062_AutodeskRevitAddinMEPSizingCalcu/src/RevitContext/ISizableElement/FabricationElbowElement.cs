/*
 * Wraps a fabrication elbow, meaning a two-connector fitting that is not a straight, tap or
 * hanger, as a sizable element for either pipe or duct work. Whether it counts as pipe is fixed at
 * creation from the part's domain, and that choice selects which roughness and flow parameters are
 * read. Roughness and flow come from the connected straight, and density and viscosity come from
 * the service fluid view. A change in the fabrication configuration triggers a full refresh. Sizes
 * are applied through the product list when the part has one, otherwise through its dimensions.
 */
using System.ComponentModel;
using Autodesk.Revit.Addin.MEPSizingCalculator.Models;
using static Autodesk.Revit.Addin.MEPSizingCalculator.Models.SizeConstraint;
using Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ElementViews;
using Autodesk.Revit.Addin.MEPSizingCalculator.Utils;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ISizableElement
{
    internal sealed class FabricationElbowElement : SizableElement<FabricationPart>
    {
        /// <summary>
        /// Set once in the constructor; chooses between the pipe and duct built-in parameters in
        /// RefreshFrom.
        /// </summary>
        public override bool IsPipe { get; }

        private readonly FabricationConfigurationView _fabConfig;
        private readonly FabricationServiceFluidView _serviceFluid;

        private FabricationElbowElement(RevitDocumentContext context, string stableRef, bool isPipe, Profile profile) 
            : base(context, stableRef, profile)
        {
            IsPipe = isPipe;
            _fabConfig = new FabricationConfigurationView(context);
            _fabConfig.PropertyChanged += OnFabConfigChanged;
            _serviceFluid = new FabricationServiceFluidView(context, stableRef);
            // Both views are subscribed before the first fluid copy and refresh, so any change
            // after construction reaches this element.
            _serviceFluid.PropertyChanged += OnFluidChanged;
            CopyFluidProps();
            Refresh();
        }

        private void OnFabConfigChanged(object? sender, PropertyChangedEventArgs e)
        {
            // When the fabrication configuration changes
            //    the part can change too
            //    so we'll refresh
            Refresh();
        }

        public override void Dispose()
        {
            _fabConfig.PropertyChanged -= OnFabConfigChanged;
            _fabConfig.Dispose();
            _serviceFluid.PropertyChanged -= OnFluidChanged;
            _serviceFluid.Dispose();
            base.Dispose();
        }

        public static FabricationElbowElement? TryCreate(RevitDocumentContext context, FabricationPart fab, string stableRef)
        {
            // Returns null for parts that fail the elbow test or whose profile cannot be read, so
            // no element is built.
            if (!IsFabricationElbow(fab)) return null;
            if (FabricationPartSizing.GetFabricationProfile(fab) is not { } profile) return null;
            return new FabricationElbowElement(context, stableRef, FabricationPartSizing.IsPipingDomain(fab), profile);
        }

        protected override void RefreshFrom(FabricationPart fab)
        {
            // When the profile cannot be read, the previous profile is kept rather than cleared.
            if (FabricationPartSizing.GetFabricationProfile(fab) is { } freshProfile) Profile = freshProfile;

            // Roughness and flow are taken from the adjoining straight; with no straight
            // connected, the curve-derived sizing state is cleared instead.
            if (FabricationPartSizing.ConnectedStraight(fab) is { } straight)
            {
                Roughness = Params.TryRead(straight, IsPipe
                    ? BuiltInParameter.RBS_CURVE_PIPE_SYSTEM_ROUGHNESS
                    : BuiltInParameter.RBS_CURVE_DUCT_SYSTEM_ROUGHNESS);
                Flow = Params.TryRead(straight, IsPipe
                    ? BuiltInParameter.RBS_PIPE_FLOW_PARAM : BuiltInParameter.RBS_DUCT_FLOW_PARAM);
            }
            else
            {
                ClearConnectedCurveSizingState();
            }

            // Product-list parts can only take their listed sizes; other parts accept any size.
            PossibleSizes = fab.IsProductList() ? FabricationPartSizing.GetProductListPossibleSizes(fab) : new All();

            // No preferred sizes are offered for fabrication elbows.
            PreferredSizes = [];
            // Fluid properties are recopied on every refresh, including refreshes caused by a
            // configuration change.
            CopyFluidProps();
        }

        private void OnFluidChanged(object? sender, PropertyChangedEventArgs e)
        {
            CopyFluidProps();
        }

        private void CopyFluidProps()
        {
            Density = _serviceFluid.Density;
            Viscosity = _serviceFluid.Viscosity;
        }

        public override void ApplyProfile(Document doc, Profile newProfile)
        {
            if (ResolveElement() is not { } fab)
            {
                Application.PostInHouseDbgWarn($"Element '{StableRef}' is not a FabricationPart", "Sizing Group", "2026-04-07");
                return;
            }

            // This is the same product-list test RefreshFrom uses, so sizes are written the same
            // way their possible sizes were offered.
            if (fab.IsProductList())
            {
                FabricationPartSizing.ApplyViaProductList(fab, newProfile);
            }
            else
            {
                FabricationPartSizing.ApplyViaDimensions(fab, newProfile);
            }
        }

        // An "elbow" for our purposes is any non-straight, non-tap, non-hanger fitting
        // with exactly two connectors. Tees/junctions have three+ connectors so are
        // correctly excluded by the two-connector check.
        private static bool IsFabricationElbow(FabricationPart fab)
        {
            if (fab.IsAStraight() || fab.IsATap() || fab.IsAHanger()) return false;
            // A missing connector manager or connector set makes the part a non-elbow.
            var conSet = fab.ConnectorManager?.Connectors;
            return conSet != null && conSet.Size == 2;
        }
    }
}

using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ElementViews
{
    /// <summary>
    /// Document-scoped view of <see cref="FabricationConfiguration"/>. The native element has
    /// no value properties, so the only signal we expose is a monotonic <see cref="Revision"/>
    /// counter that increments each time the element changes. Subscribers who react to that
    /// counter (e.g. FabricationStraightElement rebuilding its preferred-sizes list) use it for
    /// invalidation.
    /// </summary>
    public sealed class FabricationConfigurationView : RevitElementView<FabricationConfiguration>
    {
        private int _revision;

        public FabricationConfigurationView(RevitDocumentContext context)
            : base(context, doc => FabricationConfiguration.GetFabricationConfiguration(doc))
        {
            // The constructor's own Refresh moves Revision from 0 to 1, so a subscriber attached
            // afterwards never sees 0.
            Refresh();
        }

        /// <summary>Monotonic counter, starts at 0. Each Refresh bumps this by one.</summary>
        public int Revision { get => _revision; private set => SetProperty(ref _revision, value); }

        protected override void RefreshFrom(FabricationConfiguration element)
        {
            // Any refresh counts as a change, even if nothing visible changed, so subscribers
            // always get a notification.
            Revision = _revision + 1;
        }
    }
}

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Mechanical;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ElementViews
{
    /// <summary>
    /// Document-scoped view of <see cref="DuctSettings"/> (air density / dynamic viscosity).
    /// One subscription per document instead of one per duct element.
    /// </summary>
    public sealed class DuctSettingsView : RevitElementView<DuctSettings>
    {
        private double? _airDensity;
        private double? _airDynamicViscosity;

        public DuctSettingsView(RevitDocumentContext context)
            : base(context, doc => DuctSettings.GetDuctSettings(doc))
        {
            // Values are filled at construction, so they are available before the first settings
            // change.
            Refresh();
        }

        public double? AirDensity { get => _airDensity; private set => SetProperty(ref _airDensity, value); }
        public double? AirDynamicViscosity { get => _airDynamicViscosity; private set => SetProperty(ref _airDynamicViscosity, value); }

        /// <summary>
        /// Both values are copied on every refresh; SetProperty raises a notification only for the
        /// one that changed.
        /// </summary>
        protected override void RefreshFrom(DuctSettings element)
        {
            AirDensity = element.AirDensity;
            AirDynamicViscosity = element.AirDynamicViscosity;
        }
    }
}

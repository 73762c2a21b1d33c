using Autodesk.Revit.Addin.MEPSizingCalculator.Models;
using Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext;
using Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ElementViews;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels.SizingPanels
{
   /// <summary>
   /// Duct version of the active panel. Its density and viscosity can be overridden from the bound
   /// duct settings.
   /// </summary>
   public sealed class DuctSizingPanel : ActiveSizingPanel
   {
      /// <summary>
      /// Kept as fields so CopyDuctSettings can call Update on the same objects that Density and
      /// Viscosity wrap.
      /// </summary>
      readonly OverridableBoundValue _density;
      readonly OverridableBoundValue _viscosity;
      DuctSettingsView? _ductSettingsView;

      public override WithUnit<OverridableValue<double, AggregatedValue>> Flow { get; } =
         new(new(new(1e-9), 1), SpecTypeId.AirFlow);
      public override WithUnit<OverridableValue<double, AggregatedValue>> Roughness { get; } =
         new(new(new(1e-9), 0.0003), SpecTypeId.HvacRoughness);
      public override WithUnit<IOverridableValue<double>> Density { get; }
      public override WithUnit<IOverridableValue<double>> Viscosity { get; }
      public override SizeFilter Filter { get; } = new(SpecTypeId.HvacFriction, SpecTypeId.HvacVelocity, SpecTypeId.DuctSize);

      /// <summary>
      /// These rows are hidden, so density and viscosity change only through the duct settings.
      /// </summary>
      public override bool ShowDensityViscosityRows => false;
      /// <summary>
      /// Any profile type other than circular, oval or rectangular falls back to the rectangular
      /// subtitle and logs a debug warning.
      /// </summary>
      public override string Subtitle =>
         ShapeMode == typeof(CircularProfile) ? Properties.Resource.DuctType_Round :
         ShapeMode == typeof(OvalProfile)     ? Properties.Resource.DuctType_Oval  :
         ShapeMode == typeof(RectangularProfile) ? Properties.Resource.DuctType_Rectangular :
         Utils.DbgWarn.AndReturn(Properties.Resource.DuctType_Rectangular, "unexpected profile");

      public DuctSizingPanel()
      {
         // Starting values stay in effect until BindDuctSettings copies values from a settings
         // view.
         _density = new(1.2);
         Density = new(_density, SpecTypeId.HvacDensity);
         _viscosity = new(1.81e-5);
         Viscosity = new(_viscosity, SpecTypeId.HvacViscosity);
         // Called only after Density and Viscosity are assigned.
         Init();
      }

      public void BindDuctSettings(DuctSettingsView view)
      {
         // Removing the old handler first ensures a replaced view no longer pushes its values into
         // this panel.
         if (_ductSettingsView is not null)
            _ductSettingsView.PropertyChanged -= OnDuctSettingsChanged;
         _ductSettingsView = view;
         _ductSettingsView.PropertyChanged += OnDuctSettingsChanged;
         // Copies at once, so the panel reflects the new view before any change event fires.
         CopyDuctSettings();
      }

      /// <summary>
      /// Any property change on the view copies both values again, whichever property changed.
      /// </summary>
      void OnDuctSettingsChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e) => CopyDuctSettings();

      void CopyDuctSettings()
      {
         _density.Update(_ductSettingsView?.AirDensity);
         _viscosity.Update(_ductSettingsView?.AirDynamicViscosity);
      }
   }
}

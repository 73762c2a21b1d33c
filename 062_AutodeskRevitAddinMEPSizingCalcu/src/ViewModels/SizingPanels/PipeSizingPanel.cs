/*
 * Sets up a pipe sizing panel in which flow, roughness, density and viscosity each pair an
 * overridable value with a Revit spec type for units. Density and viscosity are also held in
 * private fields. This lets their aggregated underlying values be refreshed from the applicable
 * selection, both on a full push and when an element reports that one of those properties changed.
 */
using Autodesk.Revit.Addin.MEPSizingCalculator.Models;
using Autodesk.Revit.Addin.MEPSizingCalculator.Properties;
using Autodesk.Revit.DB;
using System.Linq;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.ViewModels.SizingPanels;

public sealed class PipeSizingPanel: ActiveSizingPanel
{
    /// <summary>
    /// Typed concretely so UnderridingValueCarrier stays reachable here, while the public Density
    /// property exposes only IOverridableValue&lt;double&gt;.
    /// </summary>
    private readonly OverridableValue<double, AggregatedValue> _density;
    private readonly OverridableValue<double, AggregatedValue> _viscosity;

    public override WithUnit<OverridableValue<double, AggregatedValue>> Flow { get; }
    public override WithUnit<OverridableValue<double, AggregatedValue>> Roughness { get; }
    public override WithUnit<IOverridableValue<double>> Density { get; }
    public override WithUnit<IOverridableValue<double>> Viscosity { get; }
    public override SizeFilter Filter { get; }
    public override string Subtitle => Resource.Label_Pipe;
    public override bool ShowNominalSizeColumn => true;

    public PipeSizingPanel()
    {
        Flow = new WithUnit<OverridableValue<double, AggregatedValue>>(
            new OverridableValue<double, AggregatedValue>(new AggregatedValue(1e-09), 0.2942888893457383),
            SpecTypeId.Flow);

        Roughness = new WithUnit<OverridableValue<double, AggregatedValue>>(
            new OverridableValue<double, AggregatedValue>(new AggregatedValue(1e-09), 0.00016404199475065617),
            SpecTypeId.PipingRoughness);

        _density = new OverridableValue<double, AggregatedValue>(new AggregatedValue(1e-09), 1000d);
        Density = new WithUnit<IOverridableValue<double>>(_density, SpecTypeId.PipingDensity);

        _viscosity = new OverridableValue<double, AggregatedValue>(new AggregatedValue(1e-09), 304.9524);
        Viscosity = new WithUnit<IOverridableValue<double>>(_viscosity, SpecTypeId.PipingViscosity);

        Filter = new SizeFilter(SpecTypeId.PipingFriction, SpecTypeId.PipingVelocity, SpecTypeId.PipeSize);

        // Called last, once all overridden properties and both fields are assigned.
        Init();
    }

    protected override void PushAggregations()
    {
        // The base aggregations run first; then density and viscosity are rebuilt as fresh lists
        // from AppliableSelection.
        base.PushAggregations();
        _density.UnderridingValueCarrier.Update(AppliableSelection.Select(e => e.Density).ToList());
        _viscosity.UnderridingValueCarrier.Update(AppliableSelection.Select(e => e.Viscosity).ToList());
    }

    protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // The base class handles every other property. Only a Density or Viscosity change triggers
        // a refresh here, and only of that one aggregation; other names leave the switch with no
        // extra work.
        base.OnElementPropertyChanged(sender, e);

        switch (e.PropertyName)
        {
            case nameof(Density):
                _density.UnderridingValueCarrier.Update(AppliableSelection.Select(el => el.Density).ToList());
                return;
            case nameof(Viscosity):
                _viscosity.UnderridingValueCarrier.Update(AppliableSelection.Select(el => el.Viscosity).ToList());
                return;
        }

    }
}

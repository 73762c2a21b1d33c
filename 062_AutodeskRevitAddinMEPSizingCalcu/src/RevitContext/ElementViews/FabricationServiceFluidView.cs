/*
 * Shows the density and viscosity of the fluid assigned, through the fabrication service settings,
 * to one fabrication part found by a stable reference string. Refresh resolves the part and reads
 * values from it, or from its connected straight when the part gives none. It assigns them through
 * SetProperty, so change notifications fire only for values that differ. OnDocumentChanged
 * refreshes when a modified id is the part, its connected straight, the service settings element
 * or either part's fluid type, or when the part no longer resolves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Plumbing;
using ApplicationServices = Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ElementViews
{
  /// <summary>
  /// Observable view showing fluid density and viscosity for a fabrication part
  /// based on its fabrication service fluid type.
  ///
  /// Fluid type is resolved per-part from the fabrication service settings of
  /// piping parts; the temperature entry nearest the service fluid temperature
  /// is chosen for its density/viscosity. When the part itself yields no values,
  /// its connected straight is used instead.
  /// Watches the fabrication part, its connected straight, the service settings
  /// and the fluid type definitions.
  /// </summary>
  public sealed class FabricationServiceFluidView : RevitElementView
  {
    /// <summary>
    /// Stable representation of the part's reference; the part is resolved again from it on each
    /// refresh and each change check rather than held.
    /// </summary>
    private readonly string _stableRef;

    private double? _density;
    private double? _viscosity;

    public double? Density { get => _density; private set => SetProperty(ref _density, value); }
    public double? Viscosity { get => _viscosity; private set => SetProperty(ref _viscosity, value); }

    public FabricationServiceFluidView(RevitDocumentContext context, string stableRef)
        : base(context)
    {
      _stableRef = stableRef;
      // Fills the properties at construction so they hold values before any document change
      // arrives.
      Refresh();
    }

    internal override void OnDocumentChanged(ICollection<ElementId> modifiedIds)
    {
      if (ShouldRefresh(Context.Document, _stableRef, modifiedIds))
        Refresh();
    }

    private void Refresh()
    {
      // Locals start null, so an unresolved part or any failed lookup clears both properties.
      double? density = null;
      double? viscosity = null;

      FabricationPart fab = ResolvePart(Context.Document, _stableRef);
      if (fab is not null)
      {
        ServiceFluidProperties props = TryResolveServiceFluidProperties(Context.Document, fab);
        density = props.Density;
        viscosity = props.Viscosity;
      }

      // Assigning through the setters raises PropertyChanged only for a value that differs from
      // the stored one.
      Density = density;
      Viscosity = viscosity;
    }

    private static bool ShouldRefresh(
        Document doc,
        string stableRef,
        ICollection<ElementId> modifiedIds)
    {
      FabricationPart element = ResolvePart(doc, stableRef);
      // A part that no longer resolves forces a refresh, which clears both values to null.
      if (element is null) return true;

      FabricationPart connectedStraight = ISizableElement.FabricationPartSizing.ConnectedStraight(element);

      foreach (ElementId id in modifiedIds)
      {
        if (id == element.Id) return true;

        if (connectedStraight is not null && id == connectedStraight.Id)
          return true;

        FabricationServiceSettings settings = FabricationServiceSettings.GetFabricationServiceSettings(doc);
        if (settings is not null && id == settings.Id)
          return true;

        ElementId fluidTypeId = TryGetFluidTypeId(doc, element);
        if (fluidTypeId is not null && id == fluidTypeId)
          return true;

        if (connectedStraight is not null)
        {
          fluidTypeId = TryGetFluidTypeId(doc, connectedStraight);
          if (fluidTypeId is not null && id == fluidTypeId)
            return true;
        }
      }

      return false;
    }

    /// <summary>
    /// Runs the same checks as TryResolveServiceFluidPropertiesFromPart up to the fluid type id and
    /// returns null at the first failure, so the watched fluid types match those whose values are
    /// shown.
    /// </summary>
    private static ElementId TryGetFluidTypeId(Document doc, FabricationPart fab)
    {
      if (!ISizableElement.FabricationPartSizing.IsPipingDomain(fab)) return null;

      FabricationConfiguration config = FabricationConfiguration.GetFabricationConfiguration(doc);
      FabricationServiceSettings settings = FabricationServiceSettings.GetFabricationServiceSettings(doc);
      if (config is null || !config.HasValidConfiguration() || settings is null)
        return null;

      FabricationService service = config.GetService(fab.ServiceId);
      if (service is null || !settings.HasValidFluidSetting(service))
        return null;

      ElementId fluidTypeId = settings.GetFluidType(service);
      return fluidTypeId == ElementId.InvalidElementId ? null : fluidTypeId;
    }

    /// <summary>
    /// Yields null when the referenced element is not a FabricationPart.
    /// </summary>
    private static FabricationPart ResolvePart(Document doc, string stableRef)
        => doc.GetElement(Reference.ParseFromStableRepresentation(doc, stableRef))
           as FabricationPart;

    /// <summary>
    /// Result pair; the per-part resolver yields either both values from one temperature entry or
    /// both null.
    /// </summary>
    private readonly record struct ServiceFluidProperties(double? Density, double? Viscosity);

    private static ServiceFluidProperties TryResolveServiceFluidProperties(
        Document doc,
        FabricationPart fab)
    {
      ServiceFluidProperties main = TryResolveServiceFluidPropertiesFromPart(doc, fab);
      // When the part itself yields a density and viscosity, its values win; otherwise the
      // connected straight's result is returned as is, even if it is also empty.
      if (main.Density.HasValue && main.Viscosity.HasValue) return main;

      FabricationPart connectedStraight = ISizableElement.FabricationPartSizing.ConnectedStraight(fab);
      if (connectedStraight is not null)
        return TryResolveServiceFluidPropertiesFromPart(doc, connectedStraight);

      return main;
    }

    private static ServiceFluidProperties TryResolveServiceFluidPropertiesFromPart(
        Document doc,
        FabricationPart fab)
    {
      if (!ISizableElement.FabricationPartSizing.IsPipingDomain(fab))
        return new ServiceFluidProperties(null, null);

      FabricationConfiguration config = FabricationConfiguration.GetFabricationConfiguration(doc);
      FabricationServiceSettings settings = FabricationServiceSettings.GetFabricationServiceSettings(doc);
      if (config is null || !config.HasValidConfiguration() || settings is null)
        return new ServiceFluidProperties(null, null);

      FabricationService service = config.GetService(fab.ServiceId);
      if (service is null || !settings.HasValidFluidSetting(service))
        return new ServiceFluidProperties(null, null);

      ElementId fluidTypeId = settings.GetFluidType(service);
      if (fluidTypeId == ElementId.InvalidElementId)
        return new ServiceFluidProperties(null, null);

      // The id may point to a deleted element or to one that is not a FluidType, so the cast
      // result is checked.
      FluidType fluidType = doc.GetElement(fluidTypeId) as FluidType;
      if (fluidType is null)
      {
        // A fluid type id that no longer maps to a FluidType is reported and treated as having no
        // values.
        ApplicationServices.Application.PostInHouseDbgWarn(
            $"Fluid type {fluidTypeId.Value} missing for fabrication part {fab.Id.Value}",
            "Jane Doe", "2026-06-25");
        return new ServiceFluidProperties(null, null);
      }

      // The service's fluid temperature; the table entry is picked by its distance from this
      // value.
      double temperature = settings.GetFluidTemperature(service);
      List<FluidTemperature> temperatures = fluidType.OfType<FluidTemperature>().ToList();
      if (temperatures.Count == 0)
      {
        ApplicationServices.Application.PostInHouseDbgWarn(
            $"Fluid type '{fluidType.Name}' has no temperature entries for fabrication part {fab.Id.Value}",
            "Jane Doe", "2026-06-25");
        return new ServiceFluidProperties(null, null);
      }

      // Picks the closest entry: with entries at 280, 300 and 320 and a service temperature of
      // 305, the distances are 25, 5 and 15, so 300 wins. On a tie, OrderBy keeps enumeration
      // order, so the earlier entry wins.
      FluidTemperature nearestTemp = temperatures
          .OrderBy(ft => Math.Abs(ft.Temperature - temperature))
          .First();

      return new ServiceFluidProperties(nearestTemp.Density, nearestTemp.Viscosity);
    }
  }
}

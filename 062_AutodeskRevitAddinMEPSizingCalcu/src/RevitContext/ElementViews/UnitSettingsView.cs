using System;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.RevitContext.ElementViews
{
  /// <summary>
  /// Observable wrapper around the active Revit <see cref="Units"/> for the
  /// associated <see cref="RevitDocumentContext"/>. Fires <see cref="PropertyChanged"/>
  /// for <see cref="Units"/> when the document's units element changes,
  /// causing bound consumers to re-convert any displayed or stored values.
  /// </summary>
  public sealed class UnitSettingsView : IElementView, INotifyPropertyChanged, IDisposable
  {
    private readonly RevitDocumentContext _ctx;
    private Units _units;

    public Units Units => _units;

    public UnitSettingsView(RevitDocumentContext ctx)
    {
      _ctx = ctx;
      // Snapshot of the units, replaced only by RefreshUnits.
      _units = ctx.Document.GetUnits();
      ctx.Register(this);
    }

    void IElementView.OnDocumentChanged(ICollection<ElementId> modifiedIds)
    {
      // The units element id is looked up on each change rather than cached.
      ElementId unitsId = _ctx.Document.GetUnitsElementId();
      if (!modifiedIds.Contains(unitsId)) return;
      RefreshUnits();
    }

    /// <summary>
    /// Always raises PropertyChanged, even when the units are unchanged. This lets consumers force
    /// a re-conversion.
    /// </summary>
    public void RefreshUnits()
    {
      _units = _ctx.Document.GetUnits();
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Units)));
    }

    public string GetLabel(ForgeTypeId specTypeId)
    {
      FormatOptions formatOptions = _units.GetFormatOptions(specTypeId);
      ForgeTypeId symbolId = formatOptions.GetSymbolTypeId();
      // Symbol-less formats have an empty symbol id. In that case the unit's own label is used
      // instead.
      return symbolId.Empty()
          ? LabelUtils.GetLabelForUnit(formatOptions.GetUnitTypeId())
          : LabelUtils.GetLabelForSymbol(symbolId);
    }

    public event PropertyChangedEventHandler PropertyChanged;

    public void Dispose() => _ctx.Unregister(this);
  }
}

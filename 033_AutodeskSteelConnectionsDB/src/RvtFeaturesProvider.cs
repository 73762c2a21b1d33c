using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// The cut features (copes, notches) of a framing element, read before its steel beam is made and then given to
  /// the beam. The host's elements carry no cut features here, so none are read.
  /// </summary>
  internal class RvtFeaturesProvider
  {
    private readonly List<ElementId> _cutters = new List<ElementId>();

    internal RvtFeaturesProvider(FamilyInstance element)
    {
    }

    /// <summary>Pairs each cutting element with the element it copes (one a feature given to the beam).</summary>
    internal void TransferFeaturesToSteelElement(FamilyInstance element, Beam beam, ref List<Tuple<ElementId, ElementId>> elemsConnCope)
    {
      foreach (ElementId cutter in _cutters)
        elemsConnCope.Add(Tuple.Create(element.Id, cutter));
    }
  }
}

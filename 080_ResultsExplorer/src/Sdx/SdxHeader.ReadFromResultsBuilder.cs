/*
 * Builds the in-memory header of an Sdx result set from a Revit ResultsBuilder package.
 * Measurements that have results are split by result type and name into node, bar and surface
 * groups, and those groups feed the load-case, element, result, unit and tree sections in that
 * order. Most helper calls are guarded so they run only when their group is non-empty. Two
 * overloads check whether a local package or a remote descriptor carries theoretical
 * reinforcement.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;

namespace ResultsExplorer.Sdx
{
  public partial class SdxHeader : SdxMultiFormatItem
  {
    /// <summary>
    /// Reads a package into this header, assigning new collections to Node, LoadCase, Element,
    /// Result and Measure, so content from an earlier read is not added to.
    /// </summary>
    public void ReadResultsBuilder(ResultsPackage package, Document revitDoc)
    {
      this.Node = new Dictionary<long, SortedList<long, SdxNode>>();
      this.LoadCase = new SdxList<SdxLoadCase>(this, "s_case");
      this.LoadCase.ListChanged += new Action(this.LoadCase_ListChanged);
      // Real load cases are read only when at least one measurement with results is load-case
      // dependent; otherwise a single placeholder case with id -1, an empty name and IsNotEmpty
      // false is added, so LoadCase still holds one entry.
      if (package.Measurements.Where<MeasurementDescription>(m => m.HasResults && m.DependencyType == MeasurementDependencyType.LoadCaseDependent).ToList<MeasurementDescription>().Count > 0)
      {
        this.SetHeaderLoadCases(package.LoadCaseIds, revitDoc);
      }
      else
      {
        SdxLoadCase emptyLoadCase = SdxLoadCase.Create(this);
        emptyLoadCase.Id = new ElementId(-1L);
        emptyLoadCase.IsEnvelope = false;
        emptyLoadCase.IsNotEmpty = false;
        emptyLoadCase.Name = "";
        this.LoadCase.Add(emptyLoadCase);
      }
      // The dictionary key member is named through an expression on IdRevit rather than a literal
      // string, so the key stays tied to that property.
      this.Element = new SdxDictionary<long, SdxModelItem>(this, "s_elem", SdxItem.GetMemberInfo<SdxModelItem, long>(p => p.IdRevit).Name);
      // Global bar and surface measurements count as node results too, so a package whose only
      // measurement is a BarGlobal BarNodeForceX sets hasNodeResults true and hasBarResults false,
      // and is handled entirely in the node branches below.
      bool hasNodeResults = package.Measurements.Where<MeasurementDescription>(m => m.HasResults && (m.ResultType == MeasurementResultType.NodeGlobal || m.ResultType == MeasurementResultType.BarGlobal || m.ResultType == MeasurementResultType.SurfaceGlobal)).ToList<MeasurementDescription>().Count > 0;
      // Bar results are any BarLocal measurement plus the one BarGlobal measurement named
      // BarDisplacement; the surface test below works the same way, adding SurfaceReinforcement
      // and the SurfaceGlobal SurfaceDsplXYZ.
      bool hasBarResults = package.Measurements.Where<MeasurementDescription>(m => m.HasResults && (m.ResultType == MeasurementResultType.BarLocal || m.ResultType == MeasurementResultType.BarGlobal && m.Name == LinearResultType.BarDisplacement.ToString())).ToList<MeasurementDescription>().Count > 0;
      bool hasSurfaceResults = package.Measurements.Where<MeasurementDescription>(m => m.HasResults && (m.ResultType == MeasurementResultType.SurfaceLocal || m.ResultType == MeasurementResultType.SurfaceReinforcement || m.ResultType == MeasurementResultType.SurfaceGlobal && m.Name == SurfaceResultType.SurfaceDsplXYZ.ToString())).ToList<MeasurementDescription>().Count > 0;
      // The enum name arrays separate known measurements from arbitrary ones by comparing
      // measurement names.
      string[] arrayResBar = Enum.GetNames(typeof (LinearResultType));
      string[] arrayResSurf = Enum.GetNames(typeof (SurfaceResultType));
      // Only these four NodeGlobal names are treated as node reactions; any other NodeGlobal name
      // goes to otherNodeResults.
      string[] arrayResNode = new string[4]
      {
        "Force",
        "Moment",
        "Displacement",
        "Rotation"
      };
      string[] arrayResBarNode = new string[6]
      {
        LinearResultType.BarNodeMomentX.ToString(),
        LinearResultType.BarNodeMomentY.ToString(),
        LinearResultType.BarNodeMomentZ.ToString(),
        LinearResultType.BarNodeForceX.ToString(),
        LinearResultType.BarNodeForceY.ToString(),
        LinearResultType.BarNodeForceZ.ToString()
      };
      string[] arrayResSurfNode = new string[6]
      {
        SurfaceResultType.NodeMomentX.ToString(),
        SurfaceResultType.NodeMomentY.ToString(),
        SurfaceResultType.NodeMomentZ.ToString(),
        SurfaceResultType.NodeForceX.ToString(),
        SurfaceResultType.NodeForceY.ToString(),
        SurfaceResultType.NodeForceZ.ToString()
      };
      List<MeasurementDescription> nodeReactions = package.Measurements.Where<MeasurementDescription>(m => m.HasResults && m.ResultType == MeasurementResultType.NodeGlobal && ((IEnumerable<string>) arrayResNode).Contains<string>(m.Name)).ToList<MeasurementDescription>();
      List<MeasurementDescription> barNodeReactions = package.Measurements.Where<MeasurementDescription>(m => m.HasResults && m.ResultType == MeasurementResultType.BarGlobal && ((IEnumerable<string>) arrayResBarNode).Contains<string>(m.Name)).ToList<MeasurementDescription>();
      List<MeasurementDescription> surfaceNodeReactions = package.Measurements.Where<MeasurementDescription>(m => m.HasResults && m.ResultType == MeasurementResultType.SurfaceGlobal && ((IEnumerable<string>) arrayResSurfNode).Contains<string>(m.Name)).ToList<MeasurementDescription>();
      // Unlike barElements, barResults also requires the name to be a LinearResultType name, so a
      // BarLocal measurement named outside the enum is in barElements and otherBarResults but not
      // in barResults.
      List<MeasurementDescription> barResults = package.Measurements.Where<MeasurementDescription>(m => m.HasResults && (m.ResultType == MeasurementResultType.BarLocal || m.ResultType == MeasurementResultType.BarGlobal && m.Name == LinearResultType.BarDisplacement.ToString()) && ((IEnumerable<string>) arrayResBar).Contains<string>(m.Name)).ToList<MeasurementDescription>();
      List<MeasurementDescription> surfaceResults = package.Measurements.Where<MeasurementDescription>(m => m.HasResults && (m.ResultType == MeasurementResultType.SurfaceLocal || m.ResultType == MeasurementResultType.SurfaceReinforcement || m.ResultType == MeasurementResultType.SurfaceGlobal && m.Name == SurfaceResultType.SurfaceDsplXYZ.ToString()) && ((IEnumerable<string>) arrayResSurf).Contains<string>(m.Name)).ToList<MeasurementDescription>();
      // The arbitrary lists draw only on NodeGlobal, BarLocal and SurfaceLocal, so an unknown name
      // of another result type lands in none of them.
      List<MeasurementDescription> otherNodeResults = package.Measurements.Where<MeasurementDescription>(m => m.HasResults && m.ResultType == MeasurementResultType.NodeGlobal && !((IEnumerable<string>) arrayResNode).Contains<string>(m.Name)).ToList<MeasurementDescription>();
      List<MeasurementDescription> otherBarResults = package.Measurements.Where<MeasurementDescription>(m => m.HasResults && m.ResultType == MeasurementResultType.BarLocal && !((IEnumerable<string>) arrayResBar).Contains<string>(m.Name)).ToList<MeasurementDescription>();
      List<MeasurementDescription> otherSurfaceResults = package.Measurements.Where<MeasurementDescription>(m => m.HasResults && m.ResultType == MeasurementResultType.SurfaceLocal && !((IEnumerable<string>) arrayResSurf).Contains<string>(m.Name)).ToList<MeasurementDescription>();
      List<MeasurementDescription> barElements = package.Measurements.Where<MeasurementDescription>(m => m.HasResults && (m.ResultType == MeasurementResultType.BarLocal || m.ResultType == MeasurementResultType.BarGlobal && m.Name == LinearResultType.BarDisplacement.ToString())).ToList<MeasurementDescription>();
      List<MeasurementDescription> surfaceElements = package.Measurements.Where<MeasurementDescription>(m => m.HasResults && (m.ResultType == MeasurementResultType.SurfaceLocal || m.ResultType == MeasurementResultType.SurfaceReinforcement || m.ResultType == MeasurementResultType.SurfaceGlobal && m.Name == SurfaceResultType.SurfaceDsplXYZ.ToString())).ToList<MeasurementDescription>();
      List<MeasurementDescription> allResults = package.Measurements.Where<MeasurementDescription>(m => m.HasResults).ToList<MeasurementDescription>();
      // These name lists are passed to GetTree together with the tree groups at the end.
      List<string> otherNodeNames = new List<string>();
      foreach (MeasurementDescription measurement in otherNodeResults)
        otherNodeNames.Add(measurement.Name);
      List<string> otherBarNames = new List<string>();
      foreach (MeasurementDescription measurement in otherBarResults)
        otherBarNames.Add(measurement.Name);
      List<string> otherSurfaceNames = new List<string>();
      foreach (MeasurementDescription measurement in otherSurfaceResults)
        otherSurfaceNames.Add(measurement.Name);
      // Elements are registered before any result description is added to Result below.
      if (hasNodeResults)
      {
        if (nodeReactions.Count > 0)
          this.SetHeaderElementsReactions(false, package.ElementIds, revitDoc, nodeReactions);
        if (barNodeReactions.Count > 0)
          this.SetHeaderElementsReactionsBars(package.ElementIds, revitDoc, barNodeReactions);
        if (surfaceNodeReactions.Count > 0)
          this.SetHeaderElementsReactionsSurfaces(package.ResultsPackageType, package.ElementIds, revitDoc, surfaceNodeReactions);
        // Arbitrary node results use the same element routine and flag as the four standard node
        // reactions.
        if (otherNodeResults.Count > 0)
          this.SetHeaderElementsReactions(false, package.ElementIds, revitDoc, otherNodeResults);
      }
      if (hasBarResults && barElements.Count > 0)
        this.SetHeaderElementsBars(package.ElementIds, revitDoc, barElements);
      if (hasSurfaceResults && surfaceElements.Count > 0)
        this.SetHeaderElementsSurfaces(package.ElementIds, revitDoc, surfaceElements);
      // Result is keyed by IdPhysical and filled in the same node, bar and surface order used for
      // elements.
      this.Result = new SdxDictionary<int, SdxResultInfo>(this, "s_res", SdxItem.GetMemberInfo<SdxResultInfo, int>(p => p.IdPhysical).Name);
      if (hasNodeResults)
      {
        if (nodeReactions.Count > 0)
          this.SetHeaderResultsForNode(nodeReactions, package);
        if (barNodeReactions.Count > 0)
          this.SetHeaderResults(barNodeReactions, package);
        if (surfaceNodeReactions.Count > 0)
          this.SetHeaderResults(surfaceNodeReactions, package);
        if (otherNodeResults.Count > 0)
          this.SetHeaderResultsOtherNode(otherNodeResults, package);
      }
      // Standard bar results go through the shared SetHeaderResults, while names outside the enum
      // take the dedicated arbitrary-bar routine.
      if (hasBarResults)
      {
        if (barResults.Count > 0)
          this.SetHeaderResults(barResults, package);
        if (otherBarResults.Count > 0)
          this.SetHeaderResultsOtherBar(otherBarResults, package);
      }
      if (hasSurfaceResults)
      {
        if (surfaceResults.Count > 0)
          this.SetHeaderResults(surfaceResults, package);
        if (otherSurfaceResults.Count > 0)
          this.SetHeaderResultsOtherSurface(otherSurfaceResults, package);
      }
      // Deformation results are added once if any X, Y or Z displacement component exists for bars
      // or surfaces, even when only one of the two element kinds has it.
      if (hasBarResults && barResults.Exists(m => m.Name == LinearResultType.BarDisplacementX.ToString() || m.Name == LinearResultType.BarDisplacementY.ToString() || m.Name == LinearResultType.BarDisplacementZ.ToString()) || hasSurfaceResults && surfaceResults.Exists(m => m.Name == SurfaceResultType.DisplacementX.ToString() || m.Name == SurfaceResultType.DisplacementY.ToString() || m.Name == SurfaceResultType.DisplacementZ.ToString()))
        this.SetHeaderResultsForDeformations(package);
      // The parameterless SetHeaderMeasures call always runs; unit entries for arbitrary results
      // are added after it, one call per non-empty group with its result type.
      this.Measure = new SdxDictionary<int, SdxMeasureUnits>(this, "s_unit", SdxItem.GetMemberInfo<SdxMeasureUnits, int>(p => p.Measure).Name);
      this.SetHeaderMeasures();
      if (otherNodeResults.Count > 0)
        this.SetHeaderMeasures(revitDoc, otherNodeResults, MeasurementResultType.NodeGlobal);
      if (otherBarResults.Count > 0)
        this.SetHeaderMeasures(revitDoc, otherBarResults, MeasurementResultType.BarLocal);
      if (otherSurfaceResults.Count > 0)
        this.SetHeaderMeasures(revitDoc, otherSurfaceResults, MeasurementResultType.SurfaceLocal);
      // Tree groups accumulate across calls: package-type groups first, then arbitrary-result
      // groups, and GetTree turns the whole list into the tree.
      List<KeyValuePair<SdxData.EGroup, List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>>> treeGroups = new List<KeyValuePair<SdxData.EGroup, List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>>>();
      // Package types not named in this switch add no type-specific groups, leaving only the
      // arbitrary-result groups.
      switch (package.ResultsPackageType)
      {
        case ResultsPackageTypes.StaticAnalysis:
          this.GetTreeForStaticAnalysis(treeGroups, package.Measurements);
          break;
        case ResultsPackageTypes.Reinforcement:
        // Both reinforcement package types build their tree from the filtered bar and surface
        // result lists rather than from all measurements.
        case ResultsPackageTypes.ReinforcementFromStructuralCalculations:
          this.GetTreeForReinforcement(barResults, surfaceResults, treeGroups);
          break;
        case ResultsPackageTypes.LtdaAnalysis:
          this.GetTreeForLTDAnalysis(treeGroups, package.Measurements);
          break;
      }
      this.GetTreeForArbitraryResults(otherNodeResults, otherBarResults, otherSurfaceResults, treeGroups);
      this.Tree = this.GetTree(otherNodeNames, otherBarNames, otherSurfaceNames, this, treeGroups);
    }

    /// <summary>
    /// Returns true for a Reinforcement package, or for any package with a measurement that has
    /// results and uses the ReinforcementArea unit; a null package gives false. A
    /// ReinforcementFromStructuralCalculations package is true only through the unit check.
    /// </summary>
    public bool IsTheoreticalReinfPack(ResultsPackage package)
    {
      if (package != null)
      {
        if (package.ResultsPackageType == ResultsPackageTypes.Reinforcement)
          return true;
        // Measurements without results are skipped, so an unfilled reinforcement-area measurement
        // does not make the package count.
        foreach (MeasurementDescription measurementDescription in package.Measurements.Where<MeasurementDescription>(m => m.HasResults).ToArray<MeasurementDescription>())
        {
          if (measurementDescription.UnitType == SpecTypeId.ReinforcementArea)
            return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Applies the same two tests as the local overload to a remote descriptor, reading its
    /// ResultsPackageTypes and Measurements; null gives false.
    /// </summary>
    public bool IsTheoreticalReinfPack(ResultsPackageDescriptor packageRemote)
    {
      if (packageRemote != null)
      {
        if (packageRemote.ResultsPackageTypes == ResultsPackageTypes.Reinforcement)
          return true;
        foreach (MeasurementDescription measurementDescription in packageRemote.Measurements.Where<MeasurementDescription>(m => m.HasResults).ToArray<MeasurementDescription>())
        {
          if (measurementDescription.UnitType == SpecTypeId.ReinforcementArea)
            return true;
        }
      }
      return false;
    }
  }
}

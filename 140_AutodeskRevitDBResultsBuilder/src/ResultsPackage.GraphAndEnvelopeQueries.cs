using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.ResultsBuilder;

namespace Autodesk.Revit.DB.ResultsBuilder
{
  public partial class ResultsPackage
  {
    /// <summary>
    /// Flattens load cases and combinations into a map from a simple load id to the lowest and
    /// highest factor it gets. Envelope combinations are expanded into their components with the
    /// component factor; plain combinations and load cases map to themselves with factor 1. A case
    /// met twice keeps the widest range, e.g. factors 1.35 and 0.9 for the same case give min 0.9,
    /// max 1.35.
    /// </summary>
    internal void DecompositeListOfLoadCasesForEnvelopes(ICollection<ElementId> loadCases, out Dictionary<ElementId, EnvelopeCoefficients> components)
    {
      // This lookup map starts empty and nothing in this method fills it, so the component name
      // lookup below depends entirely on what FindCaseByName does with it.
      Dictionary<string, ElementId> loadCases_ = new Dictionary<string, ElementId>();

      components = new Dictionary<ElementId, EnvelopeCoefficients>();
      foreach (ElementId element in loadCases)
      {
        // Null ids are skipped silently; ids whose element is neither a LoadCombination nor a
        // LoadCase add nothing.
        if (element != null)
        {
          Element element_ = resultsAccess.doc.GetElement(element);
          if (element_ is LoadCombination)
          {
            LoadCombination combination = (element_ as LoadCombination);
            if (combination.Type == LoadCombinationType.Envelope)
            {
              double factor;
              IList<LoadComponent> combinations = (combination).GetComponents();
              int componentsSize = combinations.Count;
              for (int j = 0; j < componentsSize; j++)
              {
                factor = combinations[j].Factor;
                // Components are resolved by element name rather than by id, so two cases sharing
                // a name resolve to the same entry.
                String name = combination.Document.GetElement(combinations[j].LoadCaseOrCombinationId).Name;
                ElementId loadCase = FindCaseByName(name, loadCases_);
                // A component whose name does not resolve is dropped, so its results never enter
                // the envelope.
                if (loadCase != null && loadCase != ElementId.InvalidElementId)
                {
                  if (components.ContainsKey(loadCase))
                  {
                    // EnvelopeCoefficients is a struct, so the copy must be written back into the
                    // dictionary or the widened bounds are lost.
                    EnvelopeCoefficients bounds = components[loadCase];
                    if (bounds.min > factor)
                      bounds.min = factor;
                    if (bounds.max < factor)
                      bounds.max = factor;
                    components[loadCase] = bounds;
                  }
                  else
                    components.Add(loadCase, new EnvelopeCoefficients(factor, factor));
                }
              }
            }
            else if (combination.Type == LoadCombinationType.Combination)
            {
              // A non-envelope combination keeps its own id with factor 1, because its results are
              // stored under that id as a single case.
              if (components.ContainsKey(element))
              {
                EnvelopeCoefficients bounds = components[element];
                if (bounds.min > 1)
                  bounds.min = 1;
                if (bounds.max < 1)
                  bounds.max = 1;
                components[element] = bounds;
              }
              else
                components.Add(element, new EnvelopeCoefficients(1, 1));
            }
          }
          else if (element_ is LoadCase)
          {
            // A plain load case enters the envelope unscaled, with factor 1 for both bounds.
            if (components.ContainsKey(element))
            {
              EnvelopeCoefficients bounds = components[element];
              if (bounds.min > 1)
                bounds.min = 1;
              if (bounds.max < 1)
                bounds.max = 1;
              components[element] = bounds;
            }
            else
              components.Add(element, new EnvelopeCoefficients(1, 1));
          }
        }
      }
    }

    /// <summary>
    /// Gets line graphs envelopes for results within given list of elements (bars)
    /// and list of load cases / load cases combinations.
    /// </summary>
    /// <param name="elementIds">List of element IDs for which result will retrieved.</param>
    /// <param name="loadCases">List of load cases / combinations for which results will be retrieved.</param>
    /// <param name="resultsTypes">List of results types which will retrieved.</param>
    public IList<LineGraphEnvelope> GetLineGraphsEnvelopes(ICollection<ElementId> elementIds,
        ICollection<ElementId> loadCases, ICollection<LinearResultType> resultsTypes)
    {
      // Result types with no bar measurement are dropped here, so an empty list reaches the
      // name-based overload when none match.
      List<string> results = new List<string>(resultsTypes.Count);
      foreach (LinearResultType linResType in resultsTypes) {
        int resultIndex = FindMeasurementIndex(linResType.ToString(), MeasurementResultType.Bar);
        if (resultIndex != -1)
          results.Add(measurements[resultIndex].Name);
      }
      return GetLineGraphsEnvelopes(elementIds, loadCases, results, new LineGraphParameters());
    }

    /// <summary>
    /// Gets line graphs envelopes for results within given list of elements (bars)
    /// and list of load cases / load cases combinations.
    /// </summary>
    /// <param name="elementIds">List of element IDs for which result will retrieved.</param>
    /// <param name="loadCases">List of load cases / combinations for which results will be retrieved.</param>
    /// <param name="resultsNames">List of results names which will retrieved.</param>
    public IList<LineGraphEnvelope> GetLineGraphsEnvelopes(ICollection<ElementId> elementIds,
        ICollection<ElementId> loadCases, ICollection<string> resultsNames, LineGraphParameters lineGraphMode)
    {
      Dictionary<ElementId, EnvelopeCoefficients> components;
      DecompositeListOfLoadCasesForEnvelopes(loadCases, out components);

      // One envelope per element; every load component and every result name for that element are
      // merged into the same envelope.
      Dictionary<ElementId, LineGraphEnvelope> envelopes = new Dictionary<ElementId, LineGraphEnvelope>();

      IList<LineGraph> graphs = GetLineGraphs(elementIds, components.Keys, resultsNames, lineGraphMode);
      foreach (LineGraph graph in graphs) {
        // Every graph's LoadId comes from components.Keys passed to GetLineGraphs, so the indexer
        // assumes the provider returns no load id outside that set; an unknown id would throw
        // KeyNotFoundException.
        var componentData = components[graph.LoadId];
        if (!envelopes.ContainsKey(graph.ElementId)) {
          // A new envelope for given graph should to be created storing f1(x) * q.min.
          LineGraph graphEnvelope = graph.Multiply(componentData.min, graph.LoadId);
          envelopes.Add(graph.ElementId, new LineGraphEnvelope(graphEnvelope));

          // If q.min is different from q.max a second component should to be added to the envelope containing information about f1(x) * q.max.
          if (componentData.max != componentData.min) {
            LineGraph graphEnvelope2 = graph.Multiply(componentData.max, graph.LoadId);
            envelopes[graph.ElementId].AddComponent(graphEnvelope2.Points);
          }
        } else {
          // Envelope for given graph already exists. A new component should to be added containing newest information about f1(x) * q.min.
          LineGraph graphEnvelope = graph.Multiply(componentData.min, graph.LoadId);
          envelopes[graph.ElementId].AddComponent(graphEnvelope.Points);

          // If q.min is different from q.max a second information should to be added about graph f1(x) * q.max.
          if (componentData.max != componentData.min) {
            LineGraph graphEnvelope2 = graph.Multiply(componentData.max, graph.LoadId);
            envelopes[graph.ElementId].AddComponent(graphEnvelope2.Points);
          }
        }
      }
      return envelopes.Values.ToList();
    }

    /// <summary>
    /// Runs a provider query between a QueryBegins and a QueryEnds event. QueryEnds is raised even
    /// when the action throws, and the exception is rethrown only after that event so listeners
    /// always see a matching pair.
    /// </summary>
    void QueryAction(Action action)
    {
      Exception exception = null;
      // Restores the last good snapshot before the query, so a query that leaves the storage unset
      // can be detected below.
      if (resultsTreeStorageBase != null)
      {
        resultsTreeStorage = resultsTreeStorageBase;
      }
      int state = (int)ResultsProviderEventType.QueryBegins;
      int controlType = (int)ControlType.Sync;
      List<IResultsProvider> packages1 = new List<IResultsProvider>();
      packages1.Add(ProviderDescriptor.Provider);
      ResultsProvidersEventsManager.RaiseResultsProviderEvent(
              new ResultsProviderEventArgs((ResultsProviderEventType)state,
                  (ControlType)controlType, packages1));
      try
      {
        action.Invoke();
      }
      catch (Exception e)
      {
        exception = e;
      }
      state = (int)ResultsProviderEventType.QueryEnds;
      List<IResultsProvider> packages2 = new List<IResultsProvider>();
      packages2.Add(ProviderDescriptor.Provider);
      ResultsProvidersEventsManager.RaiseResultsProviderEvent(
              new ResultsProviderEventArgs((ResultsProviderEventType)state,
                  (ControlType)controlType, packages2));
      // Rethrowing the captured object with throw exception resets its stack trace to this line.
      if (exception != null)
        throw exception;

      // A provided package whose storage is still null after the query means the provider did not
      // answer, which is reported as a provider fault rather than returning empty results.
      if (resultsTreeStorage == null && this.state == State.Provided)
        throw new ResultsProviderException(providerDescriptor.Provider,
            "The results package wasn't correctly finished. Query action was failed." + "\n" +
            "\"" + providerDescriptor.Provider.Name + "\"" + " didn't respond correctly.");

      // Keeps a copy of the new results as the snapshot restored at the start of the next query.
      resultsTreeStorageBase = CloneResults(resultsTreeStorage);

      // Units are recalculated after every query because the freshly provided results may add
      // measurements.
      this.CalculateResultsUnits();
    }

    /// <summary>
    /// Returns true when a provider query is needed, that is when any requested element, load case
    /// or known result is missing from the local results tree. Result names that match no
    /// measurement are ignored and never force a query.
    /// </summary>
    bool CanQuery(ICollection<ElementId> elementIds, ICollection<ElementId> loadCases, ICollection<string> resultsNames)
    {
      // Queryable results package must to be provided before returning results.
      if (resultsTreeStorage == null && this.state == State.Provided)
        return true;

      // Returns true on the first gap found, so a single missing combination triggers one query
      // for the full request.
      foreach (ElementId elementId in elementIds ?? elements)
      {
        if (!resultsTreeStorage.ContainsKey(elementId.Value))
          return true; // Can't get result for element who results aren't well queried.
        foreach (ElementId loadId in loadCases)
        {
          if (!resultsTreeStorage[elementId.Value].ContainsKey(loadId.Value))
            return true; // Can't get results for loadId who results aren't well queried.
          foreach (string resultName in resultsNames)
          {
            int index = FindMeasurementIndex(resultName);
            if (index > -1)
            {
              if (!measurements[index].HasResults)
                return true; // Result didn't queried for given element and load case.
              if (!resultsTreeStorage[elementId.Value][loadId.Value].data.ContainsKey(index))
                return true; // Result didn't queried for given element and load case.
            }
          }
        }
      }
      return false;
    }

    /// <summary>
    /// Provides line graphs for results from given list of elements (bars) and given load cases / load cases combinations.
    /// </summary>
    /// <param name="elementIds">List of element IDs for which results will be retrieved.</param>
    /// <param name="loadCases">List of load cases / load cases combinations for which results will be retrieved.</param>
    /// <param name="resultsNames">List of result indices which will be retrieved.</param>
    public IList<LineGraph> GetLineGraphs(ICollection<ElementId> elementIds,
        ICollection<ElementId> loadCases, ICollection<string> resultsNames, LineGraphParameters lineGraphMode)
    {
      List<LinearResultType> resultsTypes = new List<LinearResultType>();
      List<int> resultsIndices = new List<int>(resultsNames.Count);
      foreach (string resultName in resultsNames) {
        int resultIndex = FindMeasurementIndex(resultName, MeasurementResultType.Bar);
        if (resultIndex != -1) {
          resultsIndices.Add(resultIndex);
          LinearResultType resultType;
          // Only measurement names that parse as LinearResultType are passed to the provider,
          // while every matched index is still used for reading results.
          if (Enum.TryParse<LinearResultType>(measurements[resultIndex].Name, out resultType))
            resultsTypes.Add(resultType);
        }
      }

      if (this.state == State.Provided &&
          this.ProviderDescriptor.Type == ResultsPackageProviderType.Queryable
          && CanQuery(elementIds, loadCases, resultsNames))
      {
        // The provider is asked only for simple cases because combinations are built locally from
        // their components.
        QueryAction(() => { ProviderDescriptor.Provider.Query(this,
            elementIds, ToSimpleCases(loadCases), resultsTypes, this.resultsAccess.Document, ControlType.Sync); });
      }
      // Results are read from local storage whether or not a query ran, so a failed lookup yields
      // fewer graphs rather than an error.
      return GetLineGraphs(elementIds, loadCases, resultsIndices, lineGraphMode);
    }

    /// <summary>
    /// Gets line graphs for results from given list of elements (bars) and given load cases / load cases combinations.
    /// </summary>
    /// <param name="elementIds">List of element IDs for which results will be retrieved.</param>
    /// <param name="loadCases">List of load cases / combinations to which results will be retrieved.</param>
    /// <param name="resultsTypes">List of results types which will retrieved.</param>
    public IList<LineGraph> GetLineGraphs(ICollection<ElementId> elementIds,
        ICollection<ElementId> loadCases, ICollection<LinearResultType> resultsTypes, LineGraphParameters lineGraphMode) {
      if (this.state == State.Provided &&
          this.ProviderDescriptor.Type == ResultsPackageProviderType.Queryable)
      {
        if (CanQuery(elementIds, loadCases,
            new List<string>(resultsTypes.Select(r => r.ToString()))))
        {
          QueryAction(() => { ProviderDescriptor.Provider.Query(this,
              elementIds, ToSimpleCases(loadCases), resultsTypes, resultsAccess.Document, ControlType.Sync); });
        }
      }
      List<int> resultsIndices = new List<int>(resultsTypes.Count);
      foreach (LinearResultType linResType in resultsTypes) {
        int resultIndex = FindMeasurementIndex(linResType.ToString(), MeasurementResultType.Bar);
        if (resultIndex != -1)
          resultsIndices.Add(resultIndex);
      }
      return GetLineGraphs(elementIds, loadCases, resultsIndices, lineGraphMode);
    }

    /// <summary>
    /// Provides surface graphs for results from given list of elements (surfaces) and given load cases / load cases combinations.
    /// </summary>
    /// <param name="elementIds">List of element IDs for which results will be retrieved.</param>
    /// <param name="loadIds">List of load cases / load cases combinations for which results will be retrieved.</param>
    /// <param name="resultsNames">List of result indices which will be retrieved.</param>
    public IList<SurfaceGraph> GetSurfaceGraphs(ICollection<ElementId> elementIds,
        ICollection<ElementId> loadIds, ICollection<string> resultsNames, SurfaceGraphParameters surfaceGraphMode)
    {
      List<int> resultsIndices = new List<int>(resultsNames.Count);
      foreach (string resultName in resultsNames) {
        int resultIndex = FindMeasurementIndex(resultName, MeasurementResultType.Surface);
        if (resultIndex != -1)
          resultsIndices.Add(resultIndex);
      }
      return GetSurfaceGraphs(elementIds, loadIds, resultsIndices, surfaceGraphMode);
    }

    /// <summary>
    /// Gets extremes of surface graphs (SurfaceResultType) and surface node results (SurfaceVectorResultant) for every component of the envelope.
    /// </summary>
    /// <param name="loadCases">List of load cases / combinations for which results will be retrieved.</param>
    /// <param name="resultsTypes_">List of results types to be retrieved.</param>
    /// <param name="min">Minimal value from every component of the result.</param>
    /// <param name="max">Maximal value from every components of the result.</param>
    public bool GetSurfaceGraphsExtremes(
        ICollection<ElementId> loadCases, ICollection<SurfaceResultType> resultsTypes_, out double min, out double max)
    {
      // Requested types are split by measurement kind: surface graphs go to the graph envelope and
      // vector surface types to the node envelope. Types with no measurement are dropped.
      List<SurfaceResultType> resultsTypes = new List<SurfaceResultType>();
      List<SurfaceResultType> resultsNodeTypes = new List<SurfaceResultType>();
      foreach (SurfaceResultType resultType_ in resultsTypes_) {
        int index = FindMeasurementIndex(resultType_.ToString());
        if (index >= 0 && index < measurements.Count) {
          if (measurements[index].ResultType == MeasurementResultType.Surface) {
            resultsTypes.Add(resultType_);
          } else if (measurements[index].ResultType == MeasurementResultType.VectorSurface) {
            resultsNodeTypes.Add(resultType_);
          }
        }
      }

      // Both extremes start at 0 and are replaced by the first graph, so with no results the
      // method returns false and reports 0 for both.
      min = 0;
      max = 0;
      bool result = false;
      var surfaces = GetSurfaceGraphsEnvelopes(
          this.elements, loadCases, resultsTypes);
      int size = surfaces.Count;
      if (size > 0) {
        // Max and Min on an empty Values list throw InvalidOperationException, so each envelope is
        // expected to carry at least one value.
        max = surfaces[0].MaxValues.Max();
        min = surfaces[0].MinValues.Min();
        for (int i = 1; i < size; i++) {
          max = Math.Max(max, surfaces[i].MaxValues.Max());
          min = Math.Min(min, surfaces[i].MinValues.Min());
        }
        result = true;
      }

      var nodeResults = GetSurfaceNodeResultsEnvelope(this.elements, loadCases, resultsNodeTypes);
      size = nodeResults.Count;
      if (size > 0) {
        // Node extremes are merged with the graph extremes. When no graph was found the first node
        // result sets the start values, e.g. node values 3..5 alone give min 3, max 5.
        max = result ? Math.Max(max, nodeResults[0].MaxValue) : nodeResults[0].MaxValue;
        min = result ? Math.Min(min, nodeResults[0].MinValue) : nodeResults[0].MinValue;
        result = true;
        for (int i = 1; i < size; i++) {
          max = Math.Max(max, nodeResults[i].MaxValue);
          min = Math.Min(min, nodeResults[i].MinValue);
        }
      }

      return result;
    }

    /// <summary>
    /// Gets envelope for surface node results within given list of elements (surfaces) and list of load cases / load cases combinations.
    /// </summary>
    /// <param name="elements">List of element IDs for which result will retrieved.</param>
    /// <param name="loadCases">List of load cases / load cases combinations for which results will be retrieved.</param>
    /// <param name="resultsMapTypes">List of results types which will retrieved.</param>
    public IList<SurfaceNodeResultEnvelope> GetSurfaceNodeResultsEnvelope(ICollection<ElementId> elements,
                                            ICollection<ElementId> loadCases,
        ICollection<SurfaceResultType> resultsMapTypes)
    {
      Dictionary<ElementId, EnvelopeCoefficients> components;
      DecompositeListOfLoadCasesForEnvelopes(loadCases, out components);

      // Envelopes are keyed by element and then by node position, so results at the same
      // coordinates within one element merge into one envelope.
      Dictionary<ElementId, Dictionary<XYZ, SurfaceNodeResultEnvelope>> nodesEnvelope
          = new Dictionary<ElementId, Dictionary<XYZ, SurfaceNodeResultEnvelope>>();

      IList<SurfaceNodeResult> graphs = GetSurfaceNodeResults(elements, components.Keys, resultsMapTypes);
      foreach (SurfaceNodeResult graph in graphs) {
        var componentData = components[graph.LoadId];
        if (!nodesEnvelope.ContainsKey(graph.ElementId)) {
          double graphValue = graph.Value * componentData.min;
          nodesEnvelope.Add(graph.ElementId, new Dictionary<XYZ, SurfaceNodeResultEnvelope>());
          SurfaceNodeResultEnvelope graphEnvelopeComponent = new SurfaceNodeResultEnvelope(
                  graph.ElementId, graph.LoadId, graph.X, graph.Y, graph.Z, graphValue, graphValue, graph.ResultType);

          if (componentData.max != componentData.min) {
            double graphValue_ = graph.Value * componentData.max;
            graphEnvelopeComponent.AddComponenet(graphValue_);
          }
          // The first node of a new element is created with the min product already stored as both
          // bounds.
          nodesEnvelope[graph.ElementId].Add(new XYZ(graph.X, graph.Y, graph.Z), graphEnvelopeComponent);
        } else {
          double graphValue = graph.Value * componentData.min;
          XYZ nodeKey = new XYZ(graph.X, graph.Y, graph.Z);
          SurfaceNodeResultEnvelope envelope;
          bool isContained = nodesEnvelope[graph.ElementId].ContainsKey(nodeKey);
          if (isContained) {
            envelope = nodesEnvelope[graph.ElementId][nodeKey];
          } else {
            // A node not yet seen in an existing element starts with the min product as both
            // bounds.
            envelope = new SurfaceNodeResultEnvelope(
                    graph.ElementId, graph.LoadId, graph.X, graph.Y, graph.Z,
                    graphValue, graphValue, graph.ResultType);
          }
          // The min product is added again even for a new node; adding a value equal to the
          // current bounds leaves the envelope range unchanged.
          envelope.AddComponenet(graphValue);
          if (componentData.max != componentData.min) {
            double graphValue_ = graph.Value * componentData.max;
            envelope.AddComponenet(graphValue_);
          }
          if (!isContained) {
            nodesEnvelope[graph.ElementId].Add(nodeKey, envelope);
          }

        }
      }

      // Output order follows dictionary enumeration order and is not sorted by element or node.
      List<SurfaceNodeResultEnvelope> outputResults = new List<SurfaceNodeResultEnvelope>();
      foreach (var item in nodesEnvelope.Values) {
        outputResults.AddRange(item.Values);
      }

      return outputResults;
    }

    public IList<SurfaceGraphEnvelope> GetSurfaceGraphsEnvelopes(ICollection<ElementId> elementIds,
        ICollection<ElementId> loadIds, ICollection<string> resultsNames, SurfaceGraphParameters surfaceGraphMode) {
      Dictionary<ElementId, EnvelopeCoefficients> components;
      DecompositeListOfLoadCasesForEnvelopes(loadIds, out components);

      Dictionary<ElementId, SurfaceGraphEnvelope> envelopes = new Dictionary<ElementId, SurfaceGraphEnvelope>();

      IList<SurfaceGraph> graphs = GetSurfaceGraphs(elementIds, components.Keys, resultsNames, surfaceGraphMode);
      foreach (SurfaceGraph graph in graphs) {
        // As for line graphs, a LoadId outside components.Keys would throw here.
        var componentData = components[graph.LoadId];
        if (!envelopes.ContainsKey(graph.ElementId)) {
          // A new envelope for given graph should to be created storing f1(x) * q.min.
          SurfaceGraph graphEnvelope = graph.Multiply(componentData.min, graph.LoadId);
          envelopes.Add(graph.ElementId, new SurfaceGraphEnvelope(graphEnvelope));

          // If q.min is different from q.max a second component should to be added to the envelope containing information about f1(x) * q.max.
          if (componentData.max != componentData.min) {
            SurfaceGraph graphEnvelope2 = graph.Multiply(componentData.max, graph.LoadId);
            envelopes[graph.ElementId].AddComponent(graphEnvelope2.Values);
          }
        } else {
          // Envelope for given graph already exists. A new component should to be added containing newest information about f1(x) * q.min.
          SurfaceGraph graphEnvelope = graph.Multiply(componentData.min, graph.LoadId);
          envelopes[graph.ElementId].AddComponent(graphEnvelope.Values);

          // If q.min is different from q.max a second information should to be added about graph f1(x) * q.max.
          if (componentData.max != componentData.min) {
            SurfaceGraph graphEnvelope2 = graph.Multiply(componentData.max, graph.LoadId);
            envelopes[graph.ElementId].AddComponent(graphEnvelope2.Values);
          }
        }
      }
      return envelopes.Values.ToList();
    }

    /// <summary>
    /// Gets envelopes for surface graphs within given list of elements (surfaces) and list of load cases / load cases combinations.
    /// </summary>
    /// <param name="elementIds">List of element IDs for which result will retrieved.</param>
    /// <param name="loadIds">List of load cases / load cases combinations for which results will be retrieved.</param>
    /// <param name="resultsTypes">List of results types which will retrieved.</param>
    public IList<SurfaceGraphEnvelope> GetSurfaceGraphsEnvelopes(ICollection<ElementId> elementIds,
        ICollection<ElementId> loadIds, ICollection<SurfaceResultType> resultsTypes)
    {
      List<string> results = new List<string>(resultsTypes.Count);
      foreach (SurfaceResultType surfResType in resultsTypes) {
        int resultIndex = FindMeasurementIndex(surfResType.ToString(), MeasurementResultType.Surface);
        if (resultIndex != -1)
          results.Add(measurements[resultIndex].Name);
      }
      return GetSurfaceGraphsEnvelopes(elementIds, loadIds, results, new SurfaceGraphParameters());
    }

    /// <summary>
    /// Gets surface graphs (for every component of the envelope) within given list of elements (surfaces)
    /// and list of load cases / load cases combinations.
    /// </summary>
    /// <param name="elementIds">List of element IDs for which result will retrieved.</param>
    /// <param name="loadIds">List of load cases / load cases combinations for which results will be retrieved.</param>
    /// <param name="resultsTypes">List of results types which will retrieved.</param>
    public IList<SurfaceGraph> GetSurfaceGraphs(ICollection<ElementId> elementIds,
        ICollection<ElementId> loadIds, ICollection<SurfaceResultType> resultsTypes)
    {
      // This overload always reads with default surface graph parameters.
      if (this.state == State.Provided &&
          ProviderDescriptor.Type == ResultsPackageProviderType.Queryable)
      {
        if (CanQuery(elementIds, loadIds,
            new List<string>(resultsTypes.Select(r => r.ToString()))))
        {
          QueryAction(() => {
            ProviderDescriptor.Provider.Query(this, elementIds,
                ToSimpleCases(loadIds), resultsTypes, resultsAccess.Document, ControlType.Sync);
          });
        }
      }

      List<int> resultsIndices = new List<int>(resultsTypes.Count);
      foreach (SurfaceResultType resultType in resultsTypes) {
        int resultIndex = FindMeasurementIndex(resultType.ToString(), MeasurementResultType.Surface);
        if (resultIndex != -1)
          resultsIndices.Add(resultIndex);
      }
      return GetSurfaceGraphs(elementIds, loadIds, resultsIndices, new SurfaceGraphParameters());
    }

    public IList<SurfaceGraph> GetSurfaceGraphs(ICollection<ElementId> elementIds,
        ICollection<ElementId> loadIds, ICollection<SurfaceResultType> resultsTypes, SurfaceGraphParameters surfaceGraphMode) {
      if (this.state == State.Provided &&
        ProviderDescriptor.Type == ResultsPackageProviderType.Queryable)
      {
        if (CanQuery(elementIds, loadIds,
            new List<string>(resultsTypes.Select(r => r.ToString()))))
        {
          QueryAction(() => {
            ProviderDescriptor.Provider.Query(this, elementIds,
                ToSimpleCases(loadIds), resultsTypes, resultsAccess.Document, ControlType.Sync);
          });
        }
      }

      List<int> resultsIndices = new List<int>(resultsTypes.Count);
      foreach (SurfaceResultType resultType in resultsTypes) {
        int resultIndex = FindMeasurementIndex(resultType.ToString(), MeasurementResultType.Surface);
        if (resultIndex != -1)
          resultsIndices.Add(resultIndex);
      }
      return GetSurfaceGraphs(elementIds, loadIds, resultsIndices, surfaceGraphMode);
    }

    /// <summary>
    /// Gets extremes of node type (displacements or reaction) for every result component of the envelope within given list of elements
    /// (supported element type AnymeshingElement) and list of load cases / load cases combinations.
    /// </summary>
    /// <param name="loadCases">List of load cases / load cases combinations for which results will be retrieved.</param>
    /// <param name="type">Type of result to be returned.</param>
    /// <param name="min">Minimal value from every component of the result.</param>
    /// <param name="max">Maximal value from every component of the result.</param>
    public bool GetNodeResultsExtremes(ICollection<ElementId> loadCases, NodeResultType type,
        out XYZ min, out XYZ max)
    {
      double minx = 0;
      double miny = 0;
      double minz = 0;

      double maxx = 0;
      double maxy = 0;
      double maxz = 0;

      // Extremes are taken over all elements of the package, not a caller-chosen subset.
      var nodes = GetNodeResultsEnvelope(this.elements, loadCases, type);
      int size = nodes.Count;
      if (size > 0) {
        // Each axis is reduced separately, so min and max can combine coordinates from different
        // nodes and need not be a real result vector.
        maxx = nodes[0].TopValue.X;
        maxy = nodes[0].TopValue.Y;
        maxz = nodes[0].TopValue.Z;
        minx = nodes[0].BottomValue.X;
        miny = nodes[0].BottomValue.Y;
        minz = nodes[0].BottomValue.Z;
        for (int i = 1; i < size; i++) {
          maxx = Math.Max(maxx, nodes[i].TopValue.X);
          maxy = Math.Max(maxy, nodes[i].TopValue.Y);
          maxz = Math.Max(maxz, nodes[i].TopValue.Z);
          minx = Math.Min(minx, nodes[i].BottomValue.X);
          miny = Math.Min(miny, nodes[i].BottomValue.Y);
          minz = Math.Min(minz, nodes[i].BottomValue.Z);
        }
        min = new XYZ(minx, miny, minz);
        max = new XYZ(maxx, maxy, maxz);
        return true;
      }
      // With no node results both extremes are the zero vector and the method returns false.
      min = new XYZ(minx, miny, minz);
      max = new XYZ(maxx, maxy, maxz);
      return false;
    }

    /// <summary>
    /// Gets node results envelope within given list of elements (supported element type AnymeshingElement) and list of load cases / load cases combinations.
    /// </summary>
    /// <param name="elementIds">List of element IDs for which result will retrieved.</param>
    /// <param name="loadIds">List of load cases / load cases combinations for which results will be retrieved.</param>
    /// <param name="type">Type of result to be returned.</param>
    public IList<NodeResultEnvelope> GetNodeResultsEnvelope(ICollection<ElementId> elementIds,
        ICollection<ElementId> loadIds, NodeResultType type)
    {
      Dictionary<ElementId, EnvelopeCoefficients> components;
      DecompositeListOfLoadCasesForEnvelopes(loadIds, out components);

      IList<NodeResult> graphs = GetNodeResults(elementIds, components.Keys, type);

      Dictionary<ElementId, NodeResultEnvelope> envelopes = new Dictionary<ElementId, NodeResultEnvelope>();

      foreach (NodeResult graph in graphs) {
        // A LoadId outside components.Keys would throw KeyNotFoundException here.
        var componentData = components[graph.LoadId];
        if (!envelopes.ContainsKey(graph.ElementId)) {
          // A new envelope for given graph should to be created storing f1(x) * q.min.
          XYZ xyzEnvelope = graph.Value * componentData.min;
          envelopes.Add(graph.ElementId, new NodeResultEnvelope(graph.ElementId, graph.LoadId, xyzEnvelope, xyzEnvelope, graph.ResultType));

          // If q.min is different from q.max a second component should to be added to the envelope containing information about f1(x) * q.max.
          if (componentData.max != componentData.min) {
            XYZ xyzEnvelope2 = graph.Value * componentData.max;
            envelopes[graph.ElementId].AddComponenet(xyzEnvelope2);
          }
        } else {
          // Envelope for given graph already exists. A new component should to be added containing newest information about f1(x) * q.min.
          XYZ xyzEnvelope = graph.Value * componentData.min;
          envelopes[graph.ElementId].AddComponenet(xyzEnvelope);

          // If q.min is different from q.max a second information should to be added about graph f1(x) * q.max.
          if (componentData.max != componentData.min) {
            XYZ xyzEnvelope2 = graph.Value * componentData.max;
            envelopes[graph.ElementId].AddComponenet(xyzEnvelope2);
          }
        }
      }

      return envelopes.Values.ToList();
    }

    /// <summary>
    /// Gets node results (for every component of the envelope) within given list of elements
    /// (supported element type AnymeshingElement) and list of load cases / load cases combinations.
    /// </summary>
    /// <param name="elementIds">List of element IDs for which result will retrieved.</param>
    /// <param name="loadCasesOrCombinations">List of load cases / load cases combinations for which results will be retrieved.</param>
    /// <param name="type">Type of result to be returned.</param>
    public IList<NodeResult> GetNodeResults(ICollection<ElementId> elementIds,
        ICollection<ElementId> loadCasesOrCombinations, NodeResultType type)
    {
      // UnitsSystem.Unknown is passed for the caller who names no unit system.
      return GetNodeResults(elementIds, loadCasesOrCombinations, type, UnitsSystem.Unknown);
    }

    /// <summary>
    /// Gets bar results (for every component of the envelope) within given list of elements (supported element type Bar)
    /// and list of load cases / load cases combinations.
    /// </summary>
    /// <param name="elementIds">List of element IDs for which results will retrieved.</param>
    /// <param name="loadCasesOrCombinations">List of load cases / load cases combinations for which results will be retrieved.</param>
    /// <param name="types">List of result types which will retrieved.</param>
    public IList<BarNodeResult> GetBarNodeResults(ICollection<ElementId> elementIds,
        ICollection<ElementId> loadCasesOrCombinations, ICollection<LinearResultType> types)
    {
      return GetBarNodeResults(elementIds, loadCasesOrCombinations, types, UnitsSystem.Unknown);
    }

    /// <summary>
    /// Gets results of node type (displacements or reaction) for every result component of the envelope within given list of elements
    /// (supported element type AnymeshingElement) and list of load cases / load cases combinations whereas units of results will be computed
    /// in compliance with UnitsSystem parameter.
    /// </summary>
    /// <param name="elementIds">List of element IDs for which result will retrieved.</param>
    /// <param name="loadCasesOrCombinations">List of load cases / load cases combinations for which results will be retrieved.</param>
    /// <param name="type">Type of result to be returned.</param>
    /// <param name = "unitsSystem">UnitsSystem in which vector results will be computed.</param>
    public IList<NodeResult> GetNodeResults(ICollection<ElementId> elementIds,
        ICollection<ElementId> loadCasesOrCombinations, NodeResultType type, UnitsSystem unitsSystem)
    {
      // Stored results are loaded before the query check, so CanQuery reads the loaded tree
      // instead of an empty one.
      if (state == State.NotLoaded)
      {
        LoadFromESStorage(); // Sync provided results from ES Storage.
      }

      if (this.state == State.Provided &&
          ProviderDescriptor.Type == ResultsPackageProviderType.Queryable)
      {
        ICollection<ElementId> elements = elementIds;
        ICollection<ElementId> loadCases = loadCasesOrCombinations;
        List<string> resultsNames = new List<string>();
        resultsNames.Add(type.ToString());
        if (CanQuery(elements, loadCases, resultsNames))
        {
          QueryAction(() => {
            ProviderDescriptor.Provider.Query(this, elementIds,
                ToSimpleCases(loadCasesOrCombinations), new List<NodeResultType>() { type }, resultsAccess.Document, ControlType.Sync);
          });
        }
      }

      // Storage is read by the result name, so the name of the enum value must match the
      // measurement name.
      return GetNodeResults_(elementIds, loadCasesOrCombinations, type.ToString(),
          unitsSystem);
    }

    /// <summary>
    /// Gets extremes of surface line graphs (and it's multiple components - SurfaceLocalTopForceX, ..., SurfaceLocalBottomForceX, ... etc)
    /// within given list of elements and list of load cases / load cases combinations.
    /// </summary>
    /// <param name="loadCases">List of load cases / load cases combinations for which results will be retrieved.</param>
    /// <param name="resultsTypes">List of results types to be retrieved.</param>
    /// <param name="min">Minimal value from every components of the result.</param>
    /// <param name="max">Maximal value from every components of the result.</param>
    public bool GetSurfaceLineGraphsExtremes(ICollection<ElementId> loadCases,
        ICollection<SurfaceResultType> resultsTypes, out double min, out double max)
    {
      IList<SurfaceLineGraph> graphs = GetSurfaceLineGraphs(
          this.elements, loadCases, resultsTypes);

      // With no graphs both extremes stay 0 and the method returns false.
      min = 0;
      max = 0;

      int size = graphs.Count;
      if (size > 0) {
        // Max and Min on an empty Values list throw, so each graph is expected to carry at least
        // one value.
        max = graphs[0].Values.Max();
        min = graphs[0].Values.Min();
        for (int i = 1; i < size; i++) {
          max = Math.Max(max, graphs[i].Values.Max());
          min = Math.Min(min, graphs[i].Values.Min());
        }
        return true;
      }
      return false;
    }
  }
}

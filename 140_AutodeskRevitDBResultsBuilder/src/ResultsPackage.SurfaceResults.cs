using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    public partial class ResultsPackage
    {
        /// <summary>
        /// This method will the results data at the requested points of all surface lines
        /// in the model for each of the given surface result types and load
        /// case or load combination.
        /// If multiple load cases are specified, the results data will correspond to the
        /// specified load cases combined in proportions established by the load combinations.
        /// The surface lines will only be curved if one of the conditions are met: if the points
        /// at analytical structural framing elements at both ends of the surface line are identical
        /// and curvature exists; or if the first point and one more point at any of the analytical
        /// structural framing elements are identical.
        /// </summary>
        ///
        /// <param name="elementIds">
        /// The identifiers of the analytical structural framing  elements whose surface
        /// line analysis results are required.
        /// This parameter may be null to retrieve the data for all elements in the model.
        /// </param>
        ///
        /// <param name="loadCasesOrCombinations">
        /// The load cases or combinations for which the analysis results data should be
        /// provided. This parameter is required must not be null or empty.
        /// If a load case is combined of multiple load cases, the analysis results
        /// will be return a linear combination of results corresponding to given load cases using
        /// the load combination factors.
        /// </param>
        ///
        /// <param name="types">
        /// The surface result types for which the analysis results data should be provided.
        /// </param>
        ///
        /// <returns>
        /// A collection of surface line analysis results.
        /// Each item in the collection will return the results for a given load case or load
        /// combination including analytical structural framing element identification
        /// and the values at the given points.
        /// <para>
        /// </para>
        /// This method may throw ResultsException exceptions with one of the following eror codes:
        /// <list type="bullet">
        /// <item><description>BadResult if there are no results for any of the specified analytical
        ///    structural framing elements.</description></item>
        /// </list>
        /// </returns>
        ///
        public IList<SurfaceLineGraph> GetSurfaceLineGraphs(ICollection<ElementId> elementIds,
            ICollection<ElementId> loadCasesOrCombinations, ICollection<SurfaceResultType> types)
        {
            if (state == State.Provided)
            {
                if (ProviderDescriptor.Type == RemoteResults.ResultsPackageProviderType.Queryable)
                {
                    if (CanQuery(elementIds, loadCasesOrCombinations, new List<String>(types.Select(r => r.ToString()))))
                    {
                        QueryAction(() =>
                            {
                                ProviderDescriptor.Provider.Query(
                                    this, elementIds, ToSimpleCases(loadCasesOrCombinations), types,
                                    resultsAccess.Document,
                                    RemoteResults.ControlType.Sync);
                            });
                    }
                }
            }

            // One graph is emitted per element, load and result type, or one per stored line
            // segment when segment lengths are known. Groups with no results produce no graph at
            // all.
            IList<SurfaceLineGraph> ret = new List<SurfaceLineGraph>();
            List<SurfaceNodeResult> nodeResults = new List<SurfaceNodeResult>();

            // Types are fetched one at a time because GetSurfaceNodeResults_ picks load-line or
            // reaction-line coordinates from the first type only. Mixing reaction and load types
            // in one call would read the wrong domain points for some of them.
            foreach (SurfaceResultType type in types)
            {
                nodeResults.AddRange(GetSurfaceNodeResults_(elementIds, loadCasesOrCombinations,
                    new List<SurfaceResultType>() { type }, UnitsSystem.Unknown, true));
            }

            List<XYZ> points = new List<XYZ>();
            List<double> values = new List<double>();

            var elemGroups = nodeResults.GroupBy(e => e.ElementId);
            foreach (var elemGroup in elemGroups)
            {
                // Each group is cast straight to IList. This relies on the grouping yielding
                // list-backed groups; indexing into elem below needs that random access.
                IList<SurfaceNodeResult> res = (IList<SurfaceNodeResult>)elemGroup;
                var loadGroups = res.GroupBy(e => e.LoadId);
                foreach (var loadGroup in loadGroups)
                {
                    IList<SurfaceNodeResult> resX = (IList<SurfaceNodeResult>)loadGroup;

                    var typeGroups = resX.GroupBy(e => e.ResultType);
                    foreach (var typeGroup in typeGroups)
                    {
                        IList<SurfaceNodeResult> elem = (IList<SurfaceNodeResult>)typeGroup;
                        var len = elem.First();
                        // Reaction types use a separate segment-length list from load types. The
                        // flag must match the one GetSurfaceNodeResults_ used to choose
                        // coordinates, or segments would be cut at the wrong points.
                        bool isReac = len.ResultType == SurfaceResultType.LineReactionX ||
                            len.ResultType == SurfaceResultType.LineReactionY ||
                            len.ResultType == SurfaceResultType.LineReactionZ;

                        IList<int> lengths = null;
                        // For provided results the segment lengths come from the in-memory tree.
                        // Otherwise they are read from extensible storage on the element.
                        if (state == State.Provided && resultsTreeStorage != null &&
                            resultsTreeStorage.ContainsKey(len.ElementId.Value) &&
                            resultsTreeStorage[len.ElementId.Value].ContainsKey(len.LoadId.Value))
                        {
                            if (isReac)
                            {
                                lengths = resultsTreeStorage[len.ElementId.Value][len.LoadId.Value].reacsLengths;
                            }
                            else
                            {
                                lengths = resultsTreeStorage[len.ElementId.Value][len.LoadId.Value].loadsLengths;
                            }
                        }
                        else
                        {
                            lengths = GetLinesLengths(len.ElementId, len.LoadId, isReac);
                        }

                        // With no lengths, or only one segment, every point of the group forms a
                        // single graph in stored order.
                        if (lengths == null || lengths.Count <= 1)
                        {
                            ret.Add(new SurfaceLineGraph(
                                    elem.Select(t => new XYZ(t.X, t.Y, t.Z)),
                                    elem.Select(t => t.Value),
                                    len.ElementId, len.LoadId, len.ResultType, len.DomainDisplayUnitType, len.ValueDisplayUnitType
                            ));
                        }
                        else
                        {
                            // loc walks through elem across all segments. Each segment takes the
                            // next lengths[i] points, so lengths {3, 2} over 5 results gives
                            // points 0..2 and then 3..4.
                            int loc = 0;
                            for (int i = 0; i < lengths.Count; i++)
                            {
                                // points and values are reused for every segment. This depends on
                                // SurfaceLineGraph taking its own copy of them, since they are
                                // cleared before the next segment.
                                points.Clear();
                                values.Clear();

                                for (int j = 0; j < lengths[i]; j++)
                                {
                                    // If the stored lengths add up to more than the points
                                    // available, the last segments are cut short rather than
                                    // reading past the end.
                                    if (loc >= elem.Count)
                                    {
                                        break;
                                    }

                                    points.Add(new XYZ(elem[loc].X, elem[loc].Y, elem[loc].Z));
                                    values.Add(elem[loc].Value);

                                    loc++;
                                }

                                // A segment with no points left to read is skipped, so the output
                                // can hold fewer graphs than lengths has entries.
                                if (points.Count > 0)
                                {
                                    ret.Add(new SurfaceLineGraph(
                                            points,
                                            values,
                                            len.ElementId, len.LoadId, len.ResultType, len.DomainDisplayUnitType, len.ValueDisplayUnitType
                                    ));
                                }
                            }
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Returns the per-segment point counts stored for one element and load case. It returns an
        /// empty list when the element, entity, load case or field is absent. Reaction lengths need
        /// storage version 17 or higher, and load lengths need version 16 or higher; older data
        /// gives an empty list, which the caller treats as one unsplit line.
        /// </summary>
        private IList<int> GetLinesLengths(ElementId elemId, ElementId loadId, bool isReac)
        {
            List<int> lengths = new List<int>();
            Element elem = resultsAccess.doc.GetElement(elemId);
            if (elem != null)
            {
                Schema scheme = BuildSchemaForElement();

                Entity entity = elem.GetEntity(scheme);
                if (entity.IsValid())
                {
                    IDictionary<ElementId, Entity> loadCasesMap = entity.Get<IDictionary<ElementId, Entity>>(fieldLoadCasesMap);
                    if (loadCasesMap.ContainsKey(loadId))
                    {
                        Entity sub = loadCasesMap[loadId];
                        if (sub.IsValid())
                        {
                            if (isReac)
                            {
                                if (ResultsAccess.ParseExtensibleStorageVersion(sub.Schema) >= 17)
                                {
                                    lengths = new List<int>(sub.Get<IList<int>>(fieldNameReacsLengths));
                                }
                            }
                            else
                            {
                                if (ResultsAccess.ParseExtensibleStorageVersion(sub.Schema) >= 16)
                                {
                                    lengths = new List<int>(sub.Get<IList<int>>(fieldNameLinesLengths));
                                }
                            }
                        }
                    }
                }
            }

            return lengths;
        }

        /// <summary>
        /// Obtains the extremes of the result set for all of the packages elements and measurements.
        /// </summary>
        ///
        /// <param name="min">
        /// The minimum found value.
        /// </param>
        ///
        /// <param name="max">
        /// The maximum value found.
        /// </param>
        ///
        /// <returns>
        /// True if the minimum and maximum are extracted successfully, false otherwise.
        /// </returns>
        ///
        public bool GetSurfaceNodeResultsExtremes(ICollection<ElementId> loadCases,
            ICollection<SurfaceResultType> resultsTypes, out double min, out double max)
        {
            // This reads every element in the package, not a caller-given set. Units stay as
            // stored, because this overload passes UnitsSystem.Unknown.
            IList<SurfaceNodeResult> points = GetSurfaceNodeResults(elements, loadCases, resultsTypes);

            // The outputs are 0 when no points are found, and the false return is the only sign
            // that they carry no range.
            min = 0.0;
            max = 0.0;

            int numPoints = points.Count;
            if (numPoints > 0)
            {
                // Seeding from the first value instead of 0 keeps an all-positive or all-negative
                // set from reporting 0 as an extreme.
                max = points[0].Value;
                min = points[0].Value;

                for (int i = 1; i < numPoints; i++)
                {
                    max = Math.Max(max, points[i].Value);
                    min = Math.Min(min, points[i].Value);
                }

                return true; // we did compile a range
            }

            return false; // we didn't compile a range
        }

        /// <summary>
        /// This method will return the results data at nodes / inside a set of surface analytical
        /// structural framing elements for each of the given surface result types and load
        /// case or load combination.
        /// If multiple load cases are specified, the results data will correspond to the
        /// specified load cases combined in proportions established by the load combinations.
        /// </summary>
        ///
        /// <param name="elementIds">
        /// The identifiers of the analytical structural framing elements whose surface
        /// analysis results are required.
        /// This parameter may be null to retrieve the data for all elements in the model.
        /// </param>
        ///
        /// <param name="loadCasesOrCombinations">
        /// The load cases or combinations for which the analysis results data should be
        /// provided. This parameter is required must not be null or empty.
        /// If a load case is combined of multiple load cases, the analysis results
        /// will be return a linear combination of results corresponding to given load cases using
        /// the load combination factors.
        /// </param>
        ///
        /// <param name="types">
        /// The surface result types for which the analysis results data should be provided.
        /// </param>
        ///
        /// <returns>
        /// A collection of surface analysis results.
        /// Each item in the collection will return the results for a given load case or load
        /// combination including analytical structural framing element identification
        /// and the values at the individual domain points.
        /// <para>
        /// </para>
        /// This method may throw ResultsException exceptions with one of the following eror codes:
        /// <list type="bullet">
        /// <item><description>BadResult if there are no results for any of the specified analytical
        ///    structural framing elements.</description></item>
        /// </list>
        ///
        /// </returns>
        ///
        public IList<SurfaceNodeResult> GetSurfaceNodeResults(ICollection<ElementId> elementIds,
            ICollection<ElementId> loadCasesOrCombinations, ICollection<SurfaceResultType> types)
        {
            return GetSurfaceNodeResults(elementIds, loadCasesOrCombinations, types, UnitsSystem.Unknown);
        }

        /// <summary>
        /// This is the shared reader for node and line results. A null elementIds reads every
        /// element in the package. With lineResults true, the X/Y/Z domain comes from the line
        /// load or line reaction coordinates instead of the surface node coordinates.
        /// </summary>
        internal IList<SurfaceNodeResult> GetSurfaceNodeResults_(ICollection<ElementId> elementIds,
            ICollection<ElementId> loadCasesOrCombinations, ICollection<SurfaceResultType> types,
            UnitsSystem unitsSystem, bool lineResults)
        {
            // This caches load case ids by name across all elements and combinations. Names that
            // were not found are cached as InvalidElementId, so each lookup by name runs at most
            // once per call.
            Dictionary<String, ElementId> loadCases = new Dictionary<String, ElementId>();

            if (elementIds == null)
            {
                if (state == State.NotLoaded)
                {
                    LoadFromESStorage();
                }
                elementIds = elements;
            }

            List<SurfaceNodeResult> ret = new List<SurfaceNodeResult>(elementIds.Count * loadCasesOrCombinations.Count);
            // Provided results with no tree loaded give an empty list rather than a fallback to
            // extensible storage.
            if (state == State.Provided && resultsTreeStorage == null)
            {
                return ret;
            }

            foreach (ElementId elemId in elementIds)
            {
                Element elem = resultsAccess.doc.GetElement(elemId);
                if (elem == null)
                {
                    continue; // we have to continue here! Elem was null, we obviously have a bad elementId 
                }

                Entity entity;

                if (state == State.Provided)
                {
                    entity = null;
                    // For provided results, elements missing from the tree are skipped. No storage
                    // entity is read, so entity stays null on this path.
                    if (!resultsTreeStorage.ContainsKey(elem.Id.Value))
                    {
                        continue;
                    }
                }
                else
                {
                    Schema scheme = BuildSchemaForElement();

                    // Retrieve the extensible storage entity.
                    //
                    entity = elem.GetEntity(scheme);
                    if (!entity.IsValid())
                    {
                        continue;
                    }
                }

                foreach (ElementId loadCaseId in loadCasesOrCombinations)
                {
                    if (loadCaseId == null)
                    {
                        continue; // we skip this as we obviously have a null LoadCase or LoadCombination
                    }
                    // combos maps each simple load case to its total factor. A plain load case
                    // maps to itself with factor 1.
                    Dictionary<ElementId, double> combos = new Dictionary<ElementId, double>();

                    Element loadCase = resultsAccess.doc.GetElement(loadCaseId);
                    LoadCombination loadCombination = loadCase as LoadCombination;
                    if (loadCombination != null)
                    {
                        // Only combinations of type Combination are expanded. Other combination
                        // types leave combos empty, so they give no results.
                        if (loadCombination.Type == LoadCombinationType.Combination)
                        {
                            IList<LoadComponent> components = loadCombination.GetComponents();
                            int ccc = components.Count;
                            for (int i = 0; i < ccc; i++)
                            {
                                // Components are resolved by name to a LoadCase found by
                                // FindLoadCaseByName, so a component that is itself a combination
                                // contributes only if a load case with that name exists.
                                // Components whose names resolve to nothing are dropped silently.
                                String name = loadCombination.Document.GetElement(components[i].LoadCaseOrCombinationId).Name;
                                ElementId id;
                                if (loadCases.ContainsKey(name))
                                {
                                    id = loadCases[name];
                                }
                                else
                                {
                                    LoadCase lc = FindLoadCaseByName(name);
                                    if (lc != null)
                                    {
                                        id = lc.Id;
                                    }
                                    else
                                    {
                                        id = ElementId.InvalidElementId;
                                    }
                                    loadCases.Add(name, id);
                                }
                                if (id != ElementId.InvalidElementId)
                                {
                                    // The same load case appearing twice has its factors summed.
                                    // For example, factors 1.2 and 0.3 on one case give 1.5.
                                    if (combos.ContainsKey(id))
                                    {
                                        combos[id] += loadCombination.GetComponents()[i].Factor;
                                    }
                                    else
                                    {
                                        combos.Add(id, loadCombination.GetComponents()[i].Factor);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        combos.Add(loadCaseId, 1);
                    }

                    if (combos.Count > 0)
                    {
                        IDictionary<ElementId, Entity> loadCasesMap;
                        if (state == State.Provided)
                        {
                            loadCasesMap = null;
                        }
                        else
                        {
                            loadCasesMap = entity.Get<IDictionary<ElementId, Entity>>(fieldLoadCasesMap);
                        }

                        bool atLeastOne = false;

                        DomainResultType xNodeId = DomainResultType.XN, yNodeId = DomainResultType.YN, zNodeId = DomainResultType.ZN;
                        if (lineResults)
                        {
                            // The coordinate set is chosen from the first type only, so every type
                            // passed with lineResults set must be either all reactions or all
                            // loads.
                            SurfaceResultType firstRes = types.FirstOrDefault();
                            bool isReac = firstRes == SurfaceResultType.LineReactionX ||
                                firstRes == SurfaceResultType.LineReactionY ||
                                firstRes == SurfaceResultType.LineReactionZ;
                            xNodeId = isReac ? DomainResultType.ReactionLineX : DomainResultType.LoadsLineX;
                            yNodeId = isReac ? DomainResultType.ReactionLineY : DomainResultType.LoadsLineY;
                            zNodeId = isReac ? DomainResultType.ReactionLineZ : DomainResultType.LoadsLineZ;
                        }

                        // Each simple case in the combination is read separately. valuesPoints is
                        // kept per result type across the cases, so the factored values are summed
                        // into one set that is emitted once under the requested loadCaseId.
                        Dictionary<SurfaceResultType, IList<double>> sumsByType = new Dictionary<SurfaceResultType, IList<double>>();
                        Dictionary<SurfaceResultType, List<SurfaceNodeResult>> pendingByType = new Dictionary<SurfaceResultType, List<SurfaceNodeResult>>();
                        foreach (KeyValuePair<ElementId, double> combo in combos)
                        {
                            int xIndex = FindMeasurementIndex(xNodeId.ToString(), MeasurementResultType.Domain);
                            if (xIndex >= 0 && xIndex < measurements.Count)
                            {
                                int yIndex = FindMeasurementIndex(yNodeId.ToString(), MeasurementResultType.Domain);
                                if (yIndex >= 0 && yIndex < measurements.Count)
                                {
                                    int zIndex = FindMeasurementIndex(zNodeId.ToString(), MeasurementResultType.Domain);
                                    if (zIndex >= 0 && zIndex < measurements.Count)
                                    {
                                        IList<double> xPoints = null;
                                        IList<double> yPoints = null;
                                        IList<double> zPoints = null;

                                        ForgeTypeId domUnitType0 = null;

                                        if (state == State.Provided)
                                        {
                                            // A missing coordinate measurement for this case skips
                                            // the whole case, including all its result types.
                                            if (!resultsTreeStorage[elem.Id.Value].ContainsKey(combo.Key.Value) ||
                                                !resultsTreeStorage[elem.Id.Value][combo.Key.Value].data.ContainsKey(xIndex))
                                            {
                                                continue;
                                            }
                                            xPoints = resultsTreeStorage[elem.Id.Value][combo.Key.Value].data[xIndex];
                                            if (!resultsTreeStorage[elem.Id.Value][combo.Key.Value].data.ContainsKey(yIndex))
                                            {
                                                continue;
                                            }
                                            yPoints = resultsTreeStorage[elem.Id.Value][combo.Key.Value].data[yIndex];
                                            if (!resultsTreeStorage[elem.Id.Value][combo.Key.Value].data.ContainsKey(zIndex))
                                            {
                                                continue;
                                            }
                                            zPoints = resultsTreeStorage[elem.Id.Value][combo.Key.Value].data[zIndex];
                                        }
                                        else
                                        {
                                            if (!loadCasesMap.ContainsKey(combo.Key))
                                            {
                                                continue;
                                            }
                                            Entity loadCaseCombo = loadCasesMap[combo.Key];
                                            if (!loadCaseCombo.IsValid())
                                            {
                                                continue;
                                            }

                                            Schema mapSchemaX = BuildSchemaForValues(xIndex);
                                            Field fieldModeX = mapSchemaX.GetField(fieldNameValuesMode);
                                            Field fieldArrayX = mapSchemaX.GetField(fieldNameValuesArray);

                                            Entity descriptionMapsX = loadCaseCombo.Get<Entity>(MeasurementDescriptionFieldName(xIndex));
                                            if (!descriptionMapsX.IsValid())
                                            {
                                                continue;
                                            }

                                            Schema mapSchemaY = BuildSchemaForValues(yIndex);
                                            Field fieldModeY = mapSchemaY.GetField(fieldNameValuesMode);
                                            Field fieldArrayY = mapSchemaY.GetField(fieldNameValuesArray);

                                            Entity descriptionMapsY = loadCaseCombo.Get<Entity>(MeasurementDescriptionFieldName(yIndex));
                                            if (!descriptionMapsY.IsValid())
                                            {
                                                continue;
                                            }

                                            Schema mapSchemaZ = BuildSchemaForValues(zIndex);
                                            Field fieldModeZ = mapSchemaZ.GetField(fieldNameValuesMode);
                                            Field fieldArrayZ = mapSchemaZ.GetField(fieldNameValuesArray);

                                            Entity descriptionMapsZ = loadCaseCombo.Get<Entity>(MeasurementDescriptionFieldName(zIndex));
                                            if (!descriptionMapsZ.IsValid())
                                            {
                                                continue;
                                            }

                                            // The domain unit defaults to the measurement's stored
                                            // display unit. When a units system is requested, it
                                            // is replaced by the matching default imperial or
                                            // metric unit if the map contains the stored unit
                                            // type.
                                            domUnitType0 = measurements[xIndex].DisplayUnitType;

                                            ValuesMode xMode = (ValuesMode)descriptionMapsX.Get<Int32>(fieldModeX);
                                            ValuesMode yMode = (ValuesMode)descriptionMapsY.Get<Int32>(fieldModeY);
                                            ValuesMode zMode = (ValuesMode)descriptionMapsZ.Get<Int32>(fieldModeZ);

                                            // If any coordinate array is stored in Zero mode, no
                                            // coordinates are read and the points stay null, so
                                            // nothing is emitted for this case.
                                            if (xMode != ValuesMode.Zero && yMode != ValuesMode.Zero && zMode != ValuesMode.Zero)
                                            {
                                                Dictionary<ForgeTypeId, ForgeTypeId> mapping = null;
                                                switch (unitsSystem)
                                                {
                                                    case UnitsSystem.Imperial:
                                                        mapping = GetDefaultImperialUnitsMap();
                                                        break;
                                                    case UnitsSystem.Metric:
                                                        mapping = GetDefaultMetricUnitsMap();
                                                        break;
                                                    default:
                                                        break;
                                                }
                                                if (mapping != null)
                                                {
                                                    if (mapping.ContainsKey(measurements[xIndex].UnitType))
                                                    {
                                                        domUnitType0 = mapping[measurements[xIndex].UnitType];
                                                    }
                                                }

                                                xPoints = descriptionMapsX.Get<IList<double>>(fieldArrayX, domUnitType0);
                                                yPoints = descriptionMapsY.Get<IList<double>>(fieldArrayY, domUnitType0);
                                                zPoints = descriptionMapsZ.Get<IList<double>>(fieldArrayZ, domUnitType0);
                                            }
                                        }

                                        // RESULTS TYPES

                                        foreach (SurfaceResultType surfaceResultType in types)
                                        {
                                            // The result type name is looked up among line
                                            // measurements or surface measurements, depending on
                                            // lineResults.
                                            int pointsMeasurementIndex = FindMeasurementIndex(surfaceResultType.ToString(),
                                                (lineResults ? MeasurementResultType.Lines : MeasurementResultType.Surfaces));
                                            if (pointsMeasurementIndex >= 0 && pointsMeasurementIndex < measurements.Count)
                                            {
                                                if (xPoints != null && yPoints != null && zPoints != null)
                                                {
                                                    SurfaceResultType resultType;
                                                    // The type reported is parsed from the stored
                                                    // measurement name. A name that is not a
                                                    // SurfaceResultType is reported as Unknown instead
                                                    // of failing.
                                                    bool ok = Enum.TryParse(measurements[pointsMeasurementIndex].Name, out resultType);
                                                    SurfaceResultType resultTypeToUse = SurfaceResultType.Unknown;
                                                    if (ok)
                                                    {
                                                        resultTypeToUse = resultType;
                                                    }

                                                    ForgeTypeId measUnitType0 = null;
                                                    IList<double> valuesPoints;
                                                    if (!sumsByType.TryGetValue(surfaceResultType, out valuesPoints))
                                                    {
                                                        valuesPoints = new List<double>();
                                                        sumsByType.Add(surfaceResultType, valuesPoints);
                                                    }
                                                    IList<double> valuesPoints2 = null;

                                                    if (state == State.Provided)
                                                    {
                                                        if (!resultsTreeStorage[elem.Id.Value].ContainsKey(combo.Key.Value) ||
                                                            !resultsTreeStorage[elem.Id.Value][combo.Key.Value].data.ContainsKey(pointsMeasurementIndex))
                                                        {
                                                            continue;
                                                        }
                                                        valuesPoints2 = resultsTreeStorage[elem.Id.Value][combo.Key.Value].data[pointsMeasurementIndex];
                                                        // atLeastOne is set once data exists for a type,
                                                        // even if its value array is empty or in Zero mode.
                                                        atLeastOne = true;
                                                    }
                                                    else
                                                    {
                                                        if (!loadCasesMap.ContainsKey(combo.Key))
                                                        {
                                                            continue;
                                                        }

                                                        Entity loadCaseCombo = loadCasesMap[combo.Key];
                                                        if (!loadCaseCombo.IsValid())
                                                        {
                                                            continue;
                                                        }

                                                        Schema mapSchema = BuildSchemaForValues(pointsMeasurementIndex);
                                                        Field fieldMode = mapSchema.GetField(fieldNameValuesMode);
                                                        Field fieldArray = mapSchema.GetField(fieldNameValuesArray);
                                                        Entity descriptionMaps = loadCaseCombo.Get<Entity>(MeasurementDescriptionFieldName(pointsMeasurementIndex));
                                                        if (!descriptionMaps.IsValid())
                                                        {
                                                            continue;
                                                        }

                                                        // measUnitType0 is only set on the storage path.
                                                        // Provided results carry a null value unit, just as
                                                        // the domain unit stays null there.
                                                        measUnitType0 = measurements[pointsMeasurementIndex].DisplayUnitType;

                                                        atLeastOne = true;

                                                        // Zero-mode values leave valuesPoints2 null.
                                                        // valuesPoints then stays empty, so the count check
                                                        // below drops the type unless the coordinate arrays
                                                        // are empty too.
                                                        ValuesMode mode = (ValuesMode)descriptionMaps.Get<Int32>(fieldMode);
                                                        if (mode != ValuesMode.Zero)
                                                        {
                                                            Dictionary<ForgeTypeId, ForgeTypeId> mapping = null;
                                                            switch (unitsSystem)
                                                            {
                                                                case UnitsSystem.Imperial:
                                                                    mapping = GetDefaultImperialUnitsMap();
                                                                    break;
                                                                case UnitsSystem.Metric:
                                                                    mapping = GetDefaultMetricUnitsMap();
                                                                    break;
                                                                default:
                                                                    break;
                                                            }
                                                            if (mapping != null)
                                                            {
                                                                if (mapping.ContainsKey(measurements[pointsMeasurementIndex].UnitType))
                                                                {
                                                                    measUnitType0 = mapping[measurements[pointsMeasurementIndex].UnitType];
                                                                }
                                                            }

                                                            valuesPoints2 = descriptionMaps.Get<IList<double>>(fieldArray, measUnitType0);
                                                        }
                                                    }

                                                    if (valuesPoints2 != null && valuesPoints2.Count > 0)
                                                    {
                                                        // Values are padded to the source length before
                                                        // accumulating, so the factor is applied per index.
                                                        // For example, factor 1.5 on {2, 4} gives {3, 6}.
                                                        while (valuesPoints.Count < valuesPoints2.Count)
                                                        {
                                                            valuesPoints.Add(0.0);
                                                        }

                                                        for (int i = 0; i < valuesPoints2.Count; i++)
                                                        {
                                                            valuesPoints[i] += combo.Value * valuesPoints2[i];
                                                        }
                                                    }

                                                    // Points are emitted only when the coordinate and
                                                    // value arrays have equal length, so mismatched data
                                                    // is dropped instead of being paired wrongly.
                                                    if (atLeastOne && xPoints.Count == valuesPoints.Count &&
                                                        yPoints.Count == valuesPoints.Count && zPoints.Count == valuesPoints.Count)
                                                    {
                                                        List<SurfaceNodeResult> pending = new List<SurfaceNodeResult>();
                                                        int rc = valuesPoints.Count;
                                                        for (int i = 0; i < rc; i++)
                                                        {
                                                            pending.Add(new SurfaceNodeResult(elem.Id, loadCaseId,
                                                                xPoints[i], yPoints[i], zPoints[i], valuesPoints[i],
                                                                resultTypeToUse, measUnitType0, domUnitType0));
                                                        }
                                                        pendingByType[surfaceResultType] = pending;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        foreach (List<SurfaceNodeResult> pending in pendingByType.Values)
                        {
                            ret.AddRange(pending);
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// For a queryable provider, this first runs a synchronous query for whatever CanQuery
        /// reports as fetchable, and then reads from the tree that the query fills.
        /// </summary>
        public IList<SurfaceNodeResult> GetSurfaceNodeResults(ICollection<ElementId> elementIds,
            ICollection<ElementId> loadCasesOrCombinations, ICollection<SurfaceResultType> types, UnitsSystem unitsSystem)
        {
            if (state == State.Provided)
            {
                if (ProviderDescriptor.Type == RemoteResults.ResultsPackageProviderType.Queryable)
                {
                    if (CanQuery(elementIds, loadCasesOrCombinations, new List<String>(types.Select(r => r.ToString()))))
                    {
                        QueryAction(() =>
                            {
                                ProviderDescriptor.Provider.Query(
                                    this, elementIds, ToSimpleCases(loadCasesOrCombinations), types,
                                    resultsAccess.Document,
                                    RemoteResults.ControlType.Sync);
                            });
                    }
                }
            }
            return GetSurfaceNodeResults_(elementIds, loadCasesOrCombinations, types, unitsSystem, false);
        }

        /// <summary>
        /// This method will return the results data at nodes / inside a set of bar analytical
        /// structural framing elements for each of the given linear result types and load
        /// case or load combination.
        /// If multiple load cases are specified, the results data will correspond to the
        /// specified load cases combined in proportions established by the load combinations.
        /// </summary>
        ///
        /// <param name="elementIds">
        /// The identifiers of the analytical structural framing elements whose linear
        /// analysis results are required. All the given elements must be of bar type.
        /// This parameter must not be NULL.
        /// </param>
        ///
        /// <param name="loadCasesOrCombinations">
        /// The load cases or combinations for which the analysis results data should be
        /// provided. This parameter is required must not be null or empty.
        /// If a load case is combined of multiple load cases, the analysis results
        /// will be return a linear combination of results corresponding to given load cases using
        /// the load combination factors.
        /// </param>
        ///
        /// <param name="types">
        /// The linear result types for which the analysis results data should be provided.
        /// This parameter must not be null or empty.
        /// If this parameter contains Linear types, the function will return results for
        /// line result types in the local structural framing element coordinate system.
        /// Look at GetLinearResults2D() function if results for domain result types in the
        /// global coodinate system are required.
        /// </param>
        ///
        /// <param name="unitsSystem">
        /// The units sytem in which the results will be returned.
        /// </param>
        ///
        /// <returns>
        /// A collection of bar analysis results.
        /// Each item in the collection will return the results for a given load case or load
        /// combination including analytical structural framing element identification,
        /// the values at the individual points, and the length.
        /// <para>
        /// </para>
        /// If the requested analytical structural framing elements is not of bar type,
        /// ResultsException exception will be thrown with an appropriate error code.
        /// <para>
        /// </para>
        /// This method may throw ResultsException exceptions with one of the following eror codes:
        /// <list type="bullet">
        /// <item><description>NotBar if one or more of the requested analytical structural framing
        ///    elements are not of bar type.</description></item>
        /// <item><description>BadResult if there are no results for any of the specified analytical
        ///    structural framing  elements.</description></item>
        /// </list>
        /// </returns>
        ///
        public IList<BarNodeResult> GetBarNodeResults(ICollection<ElementId> elementIds,
            ICollection<ElementId> loadCasesOrCombinations, ICollection<LinearResultType> types,
            UnitsSystem unitsSystem)
        {
            // Stored results are loaded on first use, so a later Provided state check sees the
            // loaded state.
            if (state == State.NotLoaded)
            {
                LoadFromESStorage();
            }

            if (state == State.Provided)
            {
                if (ProviderDescriptor.Type == RemoteResults.ResultsPackageProviderType.Queryable)
                {
                    if (CanQuery(elementIds, loadCasesOrCombinations, new List<String>(types.Select(r => r.ToString()))))
                    {
                        QueryAction(() =>
                            {
                                ProviderDescriptor.Provider.Query(
                                    this, elementIds, ToSimpleCases(loadCasesOrCombinations), types,
                                    resultsAccess.Document,
                                    RemoteResults.ControlType.Sync);
                            });
                    }
                }
            }
            return GetBarNodeResults_(elementIds, loadCasesOrCombinations, types, unitsSystem);
        }

        /// <summary>
        /// The type is a free-form measurement name rather than an enum. It goes to the provider
        /// and to the reader unchanged.
        /// </summary>
        public IList<NodeResult> GetNodeResults(ICollection<ElementId> elementIds, ICollection<ElementId> loadCasesOrCombinations,
            String type, UnitsSystem unitsSystem)
        {
            if (state == State.NotLoaded)
            {
                LoadFromESStorage();
            }

            if (state == State.Provided)
            {
                if (ProviderDescriptor.Type == RemoteResults.ResultsPackageProviderType.Queryable)
                {
                    if (CanQuery(elementIds, loadCasesOrCombinations, new List<String> { type.ToString() }))
                    {
                        QueryAction(() =>
                        {
                            ProviderDescriptor.Provider.Query(
                                this, elementIds, ToSimpleCases(loadCasesOrCombinations), new List<string> { type },
                                resultsAccess.Document,
                                RemoteResults.ControlType.Sync);
                        });
                    }
                }
            }
            return GetNodeResults_(elementIds, loadCasesOrCombinations, type.ToString(), unitsSystem);
        }
    }
}

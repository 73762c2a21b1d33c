/*
 * Loads a results package from Extensible Storage, builds the schemas that store it, and turns the
 * stored per-element results into line graphs. A package stays NotLoaded until LoadFromESStorage
 * reads its DataStorage entity. The storage version parsed from the package schema decides which
 * fields exist; older versions get defaults instead. GetLineGraphs reads values either from
 * element entities, through the schema chain BuildSchemaForElement, BuildSchemaForLoadCase and
 * BuildSchemaForValues, or from the in-memory resultsTreeStorage when the state is Provided. It
 * then builds load combination graphs from the per-case graphs. Schema GUIDs are created lazily
 * and kept in string fields, so repeated schema builds look up the same schemas.
 */
namespace Autodesk.Revit.DB.ResultsBuilder
{
    using Autodesk.Revit.DB.ExtensibleStorage;
    using Autodesk.Revit.DB.Structure;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// This class represents results for an ElementPackage.
    /// </summary>
    /// <remarks>
    /// ResultsPackage class aggregates information about the model for which results are provided,
    /// such as results mode, results status, creation time, names, identifiers, information about vendor, model and so on,
    /// MeasurementDescription objects, load cases references that results are mapped to and other necessary data.
    /// An instance of ResultsPackage class corresponds to an instance of DataStorage object in the document - one-to-one.
    /// A ResultsPackage object contains references to dependend objects.
    /// </remarks>
    public partial class ResultsPackage
    {

        /// <summary>
        /// Fills the package fields from its DataStorage entity, and does nothing unless the state
        /// is NotLoaded. State becomes Loaded only after every field is read. If the element
        /// carries no entity for the package schema, the method returns and the state stays
        /// NotLoaded, so a later call tries again.
        /// </summary>
        private void LoadFromESStorage()
        {
            if (state == State.NotLoaded)
            {
                // The version parsed from this schema below decides which fields are read, since
                // older stored schemas lack later fields.
                Schema packageResultsSchema = BuildAnalysisSchema();
                Element dataStorage = resultsAccess.doc.GetElement(dataStorageId);
                Entity rps_entity = dataStorage.GetEntity(packageResultsSchema);
                // An element with no data for this schema yields an entity whose Schema is null.
                if (rps_entity.Schema == null)
                {
                    return;
                }
                designOptionId = rps_entity.Get<ElementId>(fieldNameDesignOptionId);
                name = rps_entity.Get<string>(fieldNameName);
                phaseId = rps_entity.Get<ElementId>(fieldNamePhaseId);
                elements = new List<ElementId>(rps_entity.Get<IList<ElementId>>(fieldElementsId));
                // InvalidElementId entries are dropped from both lists, so later intersections
                // with requested ids only see real elements.
                elements.RemoveAll(e => e == ElementId.InvalidElementId);
                loads = new List<ElementId>(rps_entity.Get<IList<ElementId>>(fieldLoadsId));
                loads.RemoveAll(l => l == ElementId.InvalidElementId);
                IList<Entity> measurmentsEntities = rps_entity.Get<IList<Entity>>(fieldMeasurements);
                // These GUIDs are what GetElementPackageSchemaGuid and GetLoadsMapSchemaGuid
                // return afterwards. Later schema builds therefore find the schemas already stored
                // instead of creating new GUIDs.
                ElementPackageSchemaGuid = rps_entity.Get<Guid>(fieldNameResultsGuid).ToString();
                LoadsMapSchemaGuid = rps_entity.Get<Guid>(fieldNameLoadsGuid).ToString();
                int esStorageVersion = ResultsAccess.ParseExtensibleStorageVersion(packageResultsSchema);
                // Versions below 4 store no measurements GUID, so a fixed one is used for the
                // measurement description sub-schema.
                if (esStorageVersion >= 4)
                {
                    MeasurementDescriptionSchemaGuid = rps_entity.Get<Guid>(fieldNameMeasurementsGuid).ToString();
                }
                else
                {
                    MeasurementDescriptionSchemaGuid = "C74B5C3E-D180-404E-A92B-ABFBA5FA9BE4";
                }
                // The list is rebuilt in stored order, and each position is meaningful. Index i
                // matches the field name "Measurement" + i in the load case schema, so the order
                // must not change.
                measurements.Clear();
                foreach (Entity mentity in measurmentsEntities)
                {
                    string mt_name = mentity.Get<string>(fieldNameMeasurementName);
                    // Since storage version 18 measurement descriptions holds ForgeTypeId instead of UnitType and DisplayUnitType.
                    ForgeTypeId mt_unit_type = new ForgeTypeId();
                    ForgeTypeId mt_display_unit_type = new ForgeTypeId();
                    // Below version 18 both unit fields hold integers that helper methods convert
                    // to ForgeTypeId. From version 18 on, they hold ForgeTypeId strings.
                    if (esStorageVersion < 18)
                    {
                        int idUnitType = mentity.Get<int>(fieldNameUnitType);
                        mt_unit_type = GetNewDisplayUniType(idUnitType);

                        idUnitType = mentity.Get<int>(fieldNameUnit);
                        mt_display_unit_type = GetNewUnitType(idUnitType);
                    }
                    else
                    {
                        string unit_type = mentity.Get<string>(fieldNameUnitType);
                        mt_unit_type = new ForgeTypeId(unit_type);

                        unit_type = mentity.Get<string>(fieldNameUnit);
                        mt_display_unit_type = new ForgeTypeId(unit_type);
                    }

                    //Read next values from entity.
                    MeasurementResultType mt_result_type = (MeasurementResultType)mentity.Get<int>(fieldNameResultType);
                    Guid schemaGuid = mentity.Get<Guid>(fieldNameMeasurementGuid);

                    // Versions below 8 have no dependency field, so every measurement is treated
                    // as load-case dependent.
                    MeasurementDependencyType mt_dependency_type = MeasurementDependencyType.LoadCaseDependent;
                    if (esStorageVersion >= 8)
                    {
                        mt_dependency_type = (MeasurementDependencyType)mentity.Get<int>(fieldNameDependencyType);
                    }

                    //Since esVersion 9.
                    bool mt_has_results = true;
                    // Versions below 9 have no flag, so results are assumed present.
                    if (esStorageVersion >= 9)
                    {
                        mt_has_results = mentity.Get<bool>(fieldNameHasResults);
                    }

                    measurements.Add(new MeasurementDescription(mt_name, mt_unit_type, mt_display_unit_type, mt_result_type, mt_dependency_type, schemaGuid.ToString(), mt_has_results));
                }

                // This default stays when the version is below 3 or when the stored string fails
                // to parse.
                creationTime = new System.DateTimeOffset(2011, 08, 30, 0, 0, 0, new TimeSpan(0));// 30.08.2011 - first release of the API
                if (esStorageVersion >= 3)
                {
                    System.DateTimeOffset result;
                    string creationTimeStr = rps_entity.Get<string>(fieldNameCreationTime);
                    // Parsing uses the invariant culture with RoundtripKind, so a round-trip
                    // formatted string is read the same way on any machine locale.
                    if (System.DateTimeOffset.TryParse(creationTimeStr, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out result))
                    {
                        creationTime = result;
                    }
                }
                // Fields gated at versions 6, 7, 9 and 10 have no else branch, so older packages
                // keep whatever values the constructor gave them. From version 11 on, missing
                // fields get explicit defaults of 0 or empty strings.
                if (esStorageVersion >= 6)
                {
                    vendorId = rps_entity.Get<string>(fieldNameVendorId);
                    vendorDescription = rps_entity.Get<string>(fieldNameVendorDescription);
                    modelName = rps_entity.Get<string>(fieldNameModelName);
                    description = rps_entity.Get<string>(fieldNameDescription);
                    modelId = rps_entity.Get<Guid>(fieldNameModelId);
                }

                if (esStorageVersion >= 7)
                {
                    guid = rps_entity.Get<Guid>(fieldNamePackageGuid);
                }

                if (esStorageVersion >= 9)
                {
                    analysisName = rps_entity.Get<string>(fieldNameAnalysisName);
                }

                if (esStorageVersion >= 10)
                {
                    resultsPackageTypes = (ResultsPackageTypes)rps_entity.Get<int>(fieldNameResultsPackageType);
                }

                if (esStorageVersion >= 11)
                {
                    packageSize = rps_entity.Get<int>(fieldNamePackageSize);
                }
                else
                {
                    packageSize = 0;
                }

                if (esStorageVersion >= 12)
                {
                    password = rps_entity.Get<string>(fieldNamePass);
                }
                else
                {
                    password = "";
                }

                if (esStorageVersion >= 13)
                {
                    providerName = rps_entity.Get<string>(fieldNameProviderName);
                }
                else
                {
                    providerName = "";
                }

                if (esStorageVersion >= 14)
                {
                    modelInfo = rps_entity.Get<string>(fieldNameModelInfo);
                    analysisInfo = rps_entity.Get<string>(fieldNameAnalysisInfo);
                }
                else
                {
                    modelInfo = "";
                    analysisInfo = "";
                }

                state = State.Loaded;
            }
        }

        /// <summary>
        /// Scans every LoadCase element in the document and returns the first whose Name equals the
        /// argument exactly, using case-sensitive string equality. Returns null when none matches.
        /// </summary>
        private LoadCase FindLoadCaseByName(string loadCaseName)
        {
            FilteredElementCollector collector = new FilteredElementCollector(resultsAccess.doc);
            FilteredElementCollector loadCaseCollector = collector.OfClass(typeof(LoadCase));
            foreach (Element e in loadCaseCollector.ToElements())
            {
                if (e.Name == loadCaseName)
                {
                    LoadCase ret = e as LoadCase;
                    if (ret != null)
                    {
                        return ret;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// For one element and one load case, pairs the domain measurement ix as X values with each
        /// base result as Y values, making one LineGraph per applicable base result. A null load
        /// case means the case-independent entity. Graphs for a null case or a case in
        /// simpleLoadCases go to retLineGraphs, and any other case goes to auxLineGraphs. In
        /// Provided state values_ is ignored and data comes from resultsTreeStorage.
        /// </summary>
        private void ReadLineGraphFromEntity(Entity values_, int ix, Dictionary<ForgeTypeId, ForgeTypeId> unitsMap,
            List<int> baseResults, List<ElementId> simpleLoadCases, ElementId loadCase, List<LineGraph> retLineGraphs,
            List<LineGraph> auxLineGraphs, LineGraphParameters lineGraphMode, ElementId elemId)
        {
            Entity values;
            if (state == State.Provided)
            {
                values = null;
                // With no domain data for this element and case, no graph is produced at all.
                // Indexing resultsTreeStorage requires both keys to exist, which the Provided
                // branch of GetLineGraphs guarantees by iterating existing keys.
                if (!resultsTreeStorage[elemId.Value][loadCase.Value].data.ContainsKey(ix))
                {
                    return;
                }
            }
            else
            {
                values = values_.Get<Entity>(MeasurementDescriptionFieldName(ix));
                if (!values.IsValid())
                {
                    return;
                }
            }
            // The X unit is the measurement's display unit unless the units map overrides its
            // UnitType. Passing it to Get returns the values already converted into that unit.
            ForgeTypeId fromUnit = measurements[ix].DisplayUnitType;
            if (unitsMap != null && unitsMap.ContainsKey(measurements[ix].UnitType))
            {
                fromUnit = unitsMap[measurements[ix].UnitType];
            }

            IList<double> xValues;
            if (state == State.Provided)
            {
                xValues = resultsTreeStorage[elemId.Value][loadCase.Value].data[ix];
            }
            else
            {
                xValues = values.Get<IList<double>>(fieldNameValuesArray, fromUnit);
            }

            foreach (int baseRes in baseResults)
            {
                // Skips load-case-dependent results when reading the case-independent entity
                // (loadCase null), and skips case-independent results when reading a per-case
                // entity. Example: loadCase null with LoadCaseDependent makes the first clause
                // false, so that result is skipped. Other dependency types pass in both cases.
                if ((loadCase != null || measurements[baseRes].DependencyType != MeasurementDependencyType.LoadCaseDependent)
                    &&
                    (loadCase == null || measurements[baseRes].DependencyType != MeasurementDependencyType.LoadCaseIndependent))
                {
                    ForgeTypeId toUnit = measurements[baseRes].DisplayUnitType;
                    if (unitsMap != null && unitsMap.ContainsKey(measurements[baseRes].UnitType))
                    {
                        toUnit = unitsMap[measurements[baseRes].UnitType];
                    }

                    IList<double> yValues = null;
                    // In Provided state a missing base result ends the whole call, so later base
                    // results for this case are not read either.
                    if (state == State.Provided)
                    {
                        if (!resultsTreeStorage[elemId.Value][loadCase.Value].data.ContainsKey(baseRes))
                        {
                            return;
                        }
                        yValues = resultsTreeStorage[elemId.Value][loadCase.Value].data[baseRes];
                    }
                    else
                    {
                        // Y values come from the same per-case entity, field Measurement{baseRes}.
                        // A missing or invalid entity skips only this base result.
                        Schema baseValuesSchema = BuildSchemaForValues(baseRes);
                        Field valuesModeField = baseValuesSchema.GetField(fieldNameValuesMode);
                        Field valuesArrayField = baseValuesSchema.GetField(fieldNameValuesArray);
                        Entity baseValues = values_.Get<Entity>(MeasurementDescriptionFieldName(baseRes));
                        if (!baseValues.IsValid())
                        {
                            continue;
                        }
                        yValues = new List<double>(xValues.Count);
                        ValuesMode baseValuesMode = (ValuesMode)baseValues.Get<int>(valuesModeField);
                        // Zero mode is expanded to one 0.0 per X value, so the index pairing below
                        // still has matching lengths.
                        if (baseValuesMode == ValuesMode.Zero)
                        {
                            for (int i = 0; i < xValues.Count; i++)
                            {
                                yValues.Add(0.0);
                            }
                        }
                        else
                        {
                            yValues = baseValues.Get<IList<double>>(valuesArrayField, toUnit);
                        }
                    }
                    List<UV> uvs = new List<UV>(xValues.Count);
                    // Pairs X and Y by index. Y must hold at least as many values as X, or
                    // indexing throws.
                    for (int iv = 0; iv < xValues.Count; iv++)
                    {
                        uvs.Add(new UV(xValues[iv], yValues[iv]));

                    }

                    LinearResultType lrt = LinearResultType.Unknown, lrt_;
                    // The result type comes from parsing the measurement name as a
                    // LinearResultType member name. A name that does not parse gives Unknown.
                    if (Enum.TryParse<LinearResultType>(measurements[baseRes].Name, out lrt_))
                    {
                        lrt = lrt_;
                    }
                    LineGraph lg = new LineGraph(uvs, elemId, loadCase, lrt, fromUnit, toUnit);
                    if (loadCase == null || simpleLoadCases.LastIndexOf(loadCase) >= 0)
                    {
                        retLineGraphs.Add(lg.Convert(lineGraphMode));
                    }
                    else
                    {
                        auxLineGraphs.Add(lg.Convert(lineGraphMode));
                    }
                }
            }
        }

        /// <summary>
        /// Returns line graphs for the requested elements, cases or combinations, and result
        /// indexes. It loads the package lazily, picks a unit map, and splits the requested ids
        /// into simple cases and combinations. It then separates base from derivative results and
        /// reads per-element graphs. Finally it builds each combination graph as a factor-weighted
        /// sum of its component graphs. Only each element's retLineGraphs reach the result.
        /// </summary>
        private IList<LineGraph> GetLineGraphs(
            ICollection<ElementId> elementIds, ICollection<ElementId> loadCasesOrCombinations, ICollection<int> resultsIndexes, LineGraphParameters lineGraphMode)
        {
            if (state == State.NotLoaded)
            {
                LoadFromESStorage();
            }

            int esStorageVersion;
            if (state == State.Provided)
            {
                // -1 marks that no storage version applies. The version-gated read further down
                // happens only outside the Provided state.
                esStorageVersion = -1;
            }
            else
            {
                Schema packageResultsSchema = BuildAnalysisSchema();
                esStorageVersion = ResultsAccess.ParseExtensibleStorageVersion(packageResultsSchema);
            }
            Dictionary<ForgeTypeId, ForgeTypeId> defaultUnitsMap = null;
            // For any other UnitsSystem the map stays null, and each measurement keeps its own
            // DisplayUnitType.
            switch (lineGraphMode.UnitsSystem)
            {
                case UnitsSystem.Imperial:
                    defaultUnitsMap = GetDefaultImperialUnitsMap();
                    break;
                case UnitsSystem.Metric:
                    defaultUnitsMap = GetDefaultMetricUnitsMap();
                    break;
            }

            Schema schemaForElement;
            if (state == State.Provided)
            {
                schemaForElement = null;
            }
            else
            {
                schemaForElement = BuildSchemaForElement();
            }
            // The capacity is only an estimate of requested elements times cases times results;
            // unmatched items produce nothing.
            List<LineGraph> retval = new List<LineGraph>(elementIds.Count * loadCasesOrCombinations.Count * resultsIndexes.Count);

            //List of LoadCases
            List<ElementId> simpleLoadCases = new List<ElementId>();
            Dictionary<string, ElementId> loadCases = new Dictionary<string, ElementId>();
            // Every non-null id whose element is not a LoadCombination counts as a simple case.
            // That includes ids that resolve to no element, because a null element is not a
            // LoadCombination. Only LoadCase elements are keyed by name, and two load cases with
            // the same name make Dictionary.Add throw.
            foreach (ElementId lc_id in loadCasesOrCombinations)
            {
                if (lc_id != null)
                {
                    Element lc = resultsAccess.doc.GetElement(lc_id);
                    if (!(lc is LoadCombination))
                    {
                        simpleLoadCases.Add(lc_id);
                        if (lc is LoadCase)
                        {
                            loadCases.Add(lc.Name, lc_id);
                        }
                    }
                }
            }
            List<ElementId> activeLoadCases = null;
            Dictionary<string, ElementId> loadCombinations = null;
            // Produces activeLoadCases, the cases read from storage below, and loadCombinations,
            // which maps a component name to the id whose graph stands for it.
            FillLoadCombinations(simpleLoadCases, loadCasesOrCombinations, ref loadCases, out activeLoadCases, out loadCombinations);

            //m_measurements that should be read from storage
            List<int> derivatives = new List<int>();
            //m_measurements from which we calculate derivatives
            List<int> baseResults = new List<int>();
            List<int> aux = new List<int>();
            // Uses two passes so that baseResults is complete before each derivative is checked. A
            // derivative whose base result was not requested is also listed in aux.
            foreach (int ix in resultsIndexes)
            {
                int baseIndex;
                if (!IsDerivativeMeasurement(ix, out baseIndex))
                {
                    baseResults.Add(ix);
                }
            }
            foreach (int ix in resultsIndexes)
            {
                int baseIndex;
                if (IsDerivativeMeasurement(ix, out baseIndex))
                {
                    derivatives.Add(ix);
                    if (baseResults.FindLastIndex(b => b == baseIndex) < 0)
                    {
                        aux.Add(ix);
                    }
                }
            }

            //now baseResult contains base results and aux - derivatives to be calculated later
            IEnumerable<ElementId> applicableElements;
            // Keeps only requested elements that have results: keys of resultsTreeStorage in
            // Provided state, otherwise the stored elements list. Intersect keeps the order of
            // elementIds and drops duplicates.
            if (state == State.Provided)
            {
                applicableElements = elementIds.Intersect(resultsTreeStorage.Keys.Select(k => new ElementId(k)));
            }
            else
            {
                applicableElements = elementIds.Intersect(elements);
            }

            // The X-type Domain measurement supplies the X axis of every graph.
            int domainMeasurementIx = FindMeasurementIndex(DomainResultType.X.ToString(), MeasurementResultType.Domain);
            foreach (ElementId elemId in applicableElements)
            {
                List<LineGraph> retLineGraphs = new List<LineGraph>(activeLoadCases.Count * resultsIndexes.Count);
                List<LineGraph> auxLineGraphs = new List<LineGraph>(activeLoadCases.Count * resultsIndexes.Count);
                Element elementForResults = resultsAccess.doc.GetElement(elemId);
                // Ids that no longer resolve to an element produce no graphs.
                if (elementForResults != null)
                {
                    if (state == State.Provided)
                    {
                        if (resultsTreeStorage.ContainsKey(elemId.Value))
                        {
                            IDictionary<long, ESData> elemStorage = resultsTreeStorage[elemId.Value];
                            // In Provided state every stored case for the element is read, not
                            // only the requested ones. Whether a graph is returned then depends on
                            // simpleLoadCases.
                            foreach (long caseId in elemStorage.Keys)
                            {
                                ElementId loadcaseId = new ElementId(caseId);
                                ReadLineGraphFromEntity(null, domainMeasurementIx, defaultUnitsMap, baseResults, simpleLoadCases,
                                    loadcaseId, retLineGraphs, auxLineGraphs, lineGraphMode, elemId);
                            }
                        }
                    }
                    else
                    {
                        Entity packageResults = elementForResults.GetEntity(schemaForElement);
                        IDictionary<ElementId, Entity> perLoadCase =
                            packageResults.Get<IDictionary<ElementId, Entity>>(fieldLoadCasesMap);
                        // From storage, only active cases are read, and only those present in the
                        // element's map with a valid entity.
                        foreach (ElementId caseId in activeLoadCases)
                        {
                            if (perLoadCase.ContainsKey(caseId))
                            {
                                Entity values_ = perLoadCase[caseId];
                                if (values_.IsValid())
                                {
                                    ReadLineGraphFromEntity(values_, domainMeasurementIx, defaultUnitsMap, baseResults, simpleLoadCases,
                                        caseId, retLineGraphs, auxLineGraphs, lineGraphMode, elemId);
                                }
                            }
                        }
                        // From version 8 on, elements also carry one entity for case-independent
                        // results. It is read with a null case, so its graphs always go to
                        // retLineGraphs.
                        if (esStorageVersion >= 8)
                        {
                            Entity values_ = packageResults.Get<Entity>(fieldLoadCase);
                            if (values_.IsValid())
                            {
                                ReadLineGraphFromEntity(values_, domainMeasurementIx, defaultUnitsMap, baseResults, simpleLoadCases,
                                    null, retLineGraphs, auxLineGraphs, lineGraphMode, elemId);
                            }
                        }
                    }

                    // Load combinations
                    foreach (ElementId loadCombination_id in loadCasesOrCombinations)
                    {
                        if (loadCombination_id != null)
                        {
                            LoadCombination lc = resultsAccess.doc.GetElement(loadCombination_id) as LoadCombination;
                            if (lc != null)
                            {
                                foreach (int bi in baseResults)
                                {
                                    LinearResultType ltype = LinearResultType.Unknown, lrt;
                                    if (Enum.TryParse<LinearResultType>(measurements[bi].Name, out lrt))
                                    {
                                        ltype = lrt;
                                    }
                                    LineGraph lineGraph = null;
                                    // Only combinations of type Combination are built; others
                                    // yield no graph. Each component is looked up by name in
                                    // loadCombinations, and its graph is searched first in
                                    // returned then in auxiliary graphs. The first component found
                                    // is scaled and relabelled with the combination id, and later
                                    // ones are added scaled. Example: components A with factor
                                    // 1.35 and B with factor 1.5 give 1.35·A + 1.5·B. Components
                                    // without a graph are skipped, so the result may cover only
                                    // some of them.
                                    if (lc.Type == LoadCombinationType.Combination)
                                    {
                                        IList<LoadComponent> lcomponents = lc.GetComponents();
                                        int n = lcomponents.Count;
                                        for (int il = 0; il < n; il++)
                                        {
                                            string lCName = lc.Document.GetElement(lcomponents[il].LoadCaseOrCombinationId).Name;
                                            double factor = lcomponents[il].Factor;
                                            if (loadCombinations.ContainsKey(lCName))
                                            {
                                                ElementId loadCaseId = loadCombinations[lCName];
                                                LineGraph component = FindLineGraphByTypeAndCase(retLineGraphs, ltype, loadCaseId);
                                                if (component == null)
                                                {
                                                    component = FindLineGraphByTypeAndCase(auxLineGraphs, ltype, loadCaseId);
                                                }
                                                if (component != null)
                                                {
                                                    if (lineGraph == null)
                                                    {
                                                        lineGraph = component.Multiply(factor, lc.Id);
                                                    }
                                                    else
                                                    {
                                                        lineGraph = lineGraph.AddMultiplied(factor, component);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    if (lineGraph != null)
                                    {
                                        retLineGraphs.Add(lineGraph);
                                    }
                                }
                            }
                        }
                    }

                    // Auxiliary graphs are used only as combination components and are not
                    // returned.
                    retval.AddRange(retLineGraphs);
                }
            }

            return retval;
        }

        /// <summary>
        /// Fins LineGraphs with given type and loadCaseId in a collection
        /// </summary>
        private static LineGraph FindLineGraphByTypeAndCase(ICollection<LineGraph> lineGraphs, LinearResultType lrt, ElementId loadCaseId)
        {
            // Returns the first graph, in enumeration order, that matches both the result type and
            // the load id, or null if none matches.
            foreach (LineGraph lg in lineGraphs)
            {
                if (lg.ResultType == lrt && lg.LoadId == loadCaseId)
                {
                    return lg;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first surface graph matching both the result type and the load id, or null
        /// when none matches.
        /// </summary>
        private static SurfaceGraph FindSurfaceGraphByTypeAndCase(ICollection<SurfaceGraph> surfaceGraphs, SurfaceResultType srt, ElementId loadCaseId)
        {
            foreach (SurfaceGraph sg in surfaceGraphs)
            {
                if (sg.ResultType == srt && sg.LoadId == loadCaseId)
                {
                    return sg;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds the per-measurement field name; for example, index 3 gives "Measurement3". The
        /// invariant culture keeps the name the same under any locale, which matters because stored
        /// field names must match.
        /// </summary>
        internal static string MeasurementDescriptionFieldName(int i)
        {
            return "Measurement" + i.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Creates a random GUID the first time and caches it, so every later schema build uses the
        /// same GUID. The loading constructor sets it from the stored schema instead.
        /// </summary>
        internal string GetResultsPackageSchemaGuid()
        {
            if (string.IsNullOrEmpty(ResultsPackageSchemaGuid))
            {
                ResultsPackageSchemaGuid = Guid.NewGuid().ToString();
            }
            return ResultsPackageSchemaGuid;
        }

        /// <summary>
        /// Applies the same case splitting as GetLineGraphs and returns only the active load cases.
        /// </summary>
        internal IList<ElementId> ToSimpleCases(ICollection<ElementId> loadCasesOrCombinations)
        {
            //List of LoadCases
            Dictionary<string, ElementId> loadCases = new Dictionary<string, ElementId>();
            List<ElementId> simpleLoadCases = new List<ElementId>();
            foreach (ElementId lc_id in loadCasesOrCombinations)
            {
                if (lc_id != null)
                {
                    Element lc = resultsAccess.doc.GetElement(lc_id);
                    if (!(lc is LoadCombination))
                    {
                        simpleLoadCases.Add(lc_id);
                        if (lc is LoadCase)
                        {
                            loadCases.Add(lc.Name, lc_id);
                        }
                    }
                }
            }
            FillLoadCombinations(simpleLoadCases, loadCasesOrCombinations, ref loadCases, out var activeLoadCases,
                out var loadCombinations);
            return activeLoadCases;
        }

        /// <summary>
        /// A new GUID is created only when none was set. For loaded packages, LoadFromESStorage has
        /// already filled this from storage.
        /// </summary>
        internal string GetElementPackageSchemaGuid()
        {
            if (string.IsNullOrEmpty(ElementPackageSchemaGuid))
            {
                ElementPackageSchemaGuid = Guid.NewGuid().ToString();
            }
            return ElementPackageSchemaGuid;
        }

        /// <summary>
        /// Same lazy pattern. For loaded packages below version 4, the fixed GUID assigned during
        /// loading is returned.
        /// </summary>
        internal string GetMeasurementDescriptionSchemaGuid()
        {
            if (string.IsNullOrEmpty(MeasurementDescriptionSchemaGuid))
            {
                MeasurementDescriptionSchemaGuid = Guid.NewGuid().ToString();
            }
            return MeasurementDescriptionSchemaGuid;
        }

        /// <summary>
        /// Same lazy pattern, giving the load case map schema its GUID. Loaded packages reuse the
        /// stored one.
        /// </summary>
        internal string GetLoadsMapSchemaGuid()
        {
            if (string.IsNullOrEmpty(LoadsMapSchemaGuid))
            {
                LoadsMapSchemaGuid = Guid.NewGuid().ToString();
            }
            return LoadsMapSchemaGuid;
        }

        /// <summary>
        /// Creates a package that is not yet stored, with state New. The name, GUID and password
        /// come from the caller, and the package types are set again after the chained constructor.
        /// </summary>
        internal ResultsPackage(ResultsAccess resultsAccess, string name, Guid guid, UnitsSystem unitSystem, ResultsPackageTypes types, string password)
            : this(resultsAccess, unitSystem, types)
        {
            resultsPackageTypes = types;
            state = State.New;
            this.name = name;
            this.guid = guid;
            this.password = password;
        }

        /// <summary>
        /// Wraps an existing DataStorage element. Only the schema GUID and storage id are set here,
        /// because LoadFromESStorage needs them to fill everything else later.
        /// </summary>
        internal ResultsPackage(ResultsAccess resultsAccess, Guid schemaGuid, ElementId dataStorageId)
            : this(resultsAccess, UnitsSystem.Unknown, ResultsPackageTypes.None)
        {
            state = State.NotLoaded;
            ResultsPackageSchemaGuid = schemaGuid.ToString();
            this.dataStorageId = dataStorageId;
        }

        /// <summary>
        /// These setters only assign fields; they neither validate nor change the load state.
        /// </summary>
        internal void SetPhaseId(ElementId phaseId)
        {
            this.phaseId = phaseId;
        }

        internal void SetDesignOptionId(ElementId designOptionId)
        {
            this.designOptionId = designOptionId;
        }

        internal void SetCreationTime(DateTimeOffset creationTime)
        {
            this.creationTime = creationTime;
        }

        internal void SetVendorId(string vendorId)
        {
            this.vendorId = vendorId;
        }

        internal void SetModelName(string modelName)
        {
            this.modelName = modelName;
        }

        internal void SetModelInfo(string modelInfo)
        {
            this.modelInfo = modelInfo;
        }

        internal void SetAnalysisName(string analysisName)
        {
            this.analysisName = analysisName;
        }

        internal void SetProviderName(string providerName)
        {
            this.providerName = providerName;
        }

        internal void SetAnalysisInfo(string analysisInfo)
        {
            this.analysisInfo = analysisInfo;
        }

        internal void SetDescription(string description)
        {
            this.description = description;
        }

        internal void SetModelId(Guid id)
        {
            modelId = id;
        }

        internal void SetVendorDescription(string vendorDescription)
        {
            this.vendorDescription = vendorDescription;
        }

        /// <summary>
        /// Looks the schema up first, so an existing one with this GUID is reused unchanged. A new
        /// one is built with every current field only when none exists. Because an older stored
        /// schema can lack later fields, LoadFromESStorage checks the version before each read.
        /// </summary>
        internal Schema BuildAnalysisSchema()
        {
            Guid schemaGuid = new Guid(GetResultsPackageSchemaGuid());
            Schema schema = Schema.Lookup(schemaGuid);
            if (schema == null)
            {
                SchemaBuilder sb = new SchemaBuilder(schemaGuid);
                ResultsAccess.CommonSchemaBuilderInitialization(sb, ResultsAccess.StorageVersionType.LatestVersion);
                sb.SetSchemaName("ResultsPackage");
                sb.AddSimpleField(fieldGuid, typeof(string));
                sb.AddSimpleField(fieldNameName, typeof(string));
                sb.AddSimpleField(fieldNameCreationTime, typeof(string));
                sb.AddSimpleField(fieldNamePhaseId, typeof(ElementId));
                sb.AddSimpleField(fieldNameDesignOptionId, typeof(ElementId));

                sb.AddArrayField(fieldElementsId, typeof(ElementId));
                sb.AddArrayField(fieldLoadsId, typeof(ElementId));
                // The measurement entities use the MeasurementDescription sub-schema. Its GUID
                // must be resolved here, which may create it.
                sb.AddArrayField(fieldMeasurements, typeof(Entity)).SetSubSchemaGUID(new Guid(GetMeasurementDescriptionSchemaGuid()));
                sb.AddSimpleField(fieldNameResultsGuid, typeof(Guid));
                sb.AddSimpleField(fieldNameLoadsGuid, typeof(Guid));
                sb.AddSimpleField(fieldNameMeasurementsGuid, typeof(Guid));
                sb.AddSimpleField(fieldNameResultsStatus, typeof(int));
                sb.AddSimpleField(fieldNameVendorId, typeof(string));
                sb.AddSimpleField(fieldNameVendorDescription, typeof(string));
                sb.AddSimpleField(fieldNameModelName, typeof(string));
                sb.AddSimpleField(fieldNameDescription, typeof(string));
                sb.AddSimpleField(fieldNameModelId, typeof(Guid));
                sb.AddSimpleField(fieldNamePackageGuid, typeof(Guid));
                sb.AddSimpleField(fieldNameAnalysisName, typeof(string));
                sb.AddSimpleField(fieldNameResultsPackageType, typeof(int));
                sb.AddSimpleField(fieldNamePackageSize, typeof(int));
                sb.AddSimpleField(fieldNamePass, typeof(string));
                sb.AddSimpleField(fieldNameProviderName, typeof(string));
                sb.AddSimpleField(fieldNameModelInfo, typeof(string));
                sb.AddSimpleField(fieldNameAnalysisInfo, typeof(string));

                schema = sb.Finish();
            }

            return schema;
        }

        /// <summary>
        /// Unit fields are strings, matching the ForgeTypeId form that LoadFromESStorage reads from
        /// version 18 on.
        /// </summary>
        internal Schema BuildMesurementsSubSchema()
        {
            Guid schemaGuid = new Guid(GetMeasurementDescriptionSchemaGuid());
            Schema schema = Schema.Lookup(schemaGuid);
            if (schema == null)
            {
                SchemaBuilder sb = new SchemaBuilder(schemaGuid);
                ResultsAccess.CommonSchemaBuilderInitialization(sb, ResultsAccess.StorageVersionType.LatestVersion);
                sb.SetSchemaName("MeasurementDescription");

                sb.AddSimpleField(fieldNameMeasurementName, typeof(string));
                sb.AddSimpleField(fieldNameUnitType, typeof(string));
                sb.AddSimpleField(fieldNameUnit, typeof(string));
                sb.AddSimpleField(fieldNameResultType, typeof(int));
                sb.AddSimpleField(fieldNameMeasurementGuid, typeof(Guid));
                sb.AddSimpleField(fieldNameDependencyType, typeof(int));
                sb.AddSimpleField(fieldNameHasResults, typeof(bool));

                schema = sb.Finish();
            }

            return schema;
        }

        /// <summary>
        /// Each measurement has its own values schema. Its array carries the measurement's UnitType
        /// as spec, which lets Get convert values into a requested unit. The index must be valid in
        /// measurements.
        /// </summary>
        internal Schema BuildSchemaForValues(int measurementIndex)
        {
            Guid schemaGuid = new Guid(measurements[measurementIndex].GetSchemaGuid());
            Schema schema = Schema.Lookup(schemaGuid);
            if (schema == null)
            {
                SchemaBuilder sb = new SchemaBuilder(schemaGuid);
                ResultsAccess.CommonSchemaBuilderInitialization(sb, ResultsAccess.StorageVersionType.LatestVersion);
                sb.SetSchemaName(ValuesSchemaName);
                sb.AddArrayField(fieldNameValuesArray, typeof(double)).SetSpec(measurements[measurementIndex].UnitType);
                sb.AddSimpleField(fieldNameValuesMode, typeof(int));
                schema = sb.Finish();
            }

            return schema;
        }

        /// <summary>
        /// Adds one Entity field per current measurement, each tied to that measurement's values
        /// schema. The field set therefore reflects the measurements list when the schema is first
        /// built. The length arrays are added only when the package type is not Static.
        /// </summary>
        internal Schema BuildSchemaForLoadCase()
        {
            Guid schemaGuid = new Guid(GetLoadsMapSchemaGuid());
            Schema schema = Schema.Lookup(schemaGuid);;
            if (schema == null)
            {
                SchemaBuilder sb = new SchemaBuilder(schemaGuid);

                ResultsAccess.StorageVersionType storageVersion = (resultsPackageTypes == ResultsPackageTypes.Static) ? 
                    ResultsAccess.StorageVersionType.StaticCheckV1_0_0 : 
                    ResultsAccess.StorageVersionType.LatestVersion;

                ResultsAccess.CommonSchemaBuilderInitialization(sb, ResultsAccess.StorageVersionType.LatestVersion);
                sb.SetSchemaName(LoadCasesMapSchemaName);

                for (int i = 0; i < measurements.Count; i++)
                {
                    sb.AddSimpleField(MeasurementDescriptionFieldName(i), typeof(Entity)).SetSubSchemaGUID(BuildSchemaForValues(i).GUID);
                }

                sb.AddSimpleField(fieldNameDirectionX, typeof(XYZ)).SetSpec(SpecTypeId.Custom);
                sb.AddSimpleField(fieldNameDirectionZ, typeof(XYZ)).SetSpec(SpecTypeId.Custom);
                if (storageVersion == ResultsAccess.StorageVersionType.LatestVersion)
                {
                    sb.AddArrayField(fieldNameLinesLengths, typeof(int));
                    sb.AddArrayField(fieldNameReacsLengths, typeof(int));
                }

                schema = sb.Finish();
            }

            return schema;
        }

        /// <summary>
        /// The element schema holds a map from load case id to an entity, plus one case-independent
        /// entity. Both use the load case schema, which is built first so its GUID exists.
        /// </summary>
        internal Schema BuildSchemaForElement()
        {
            Guid schemaGuid = new Guid(GetElementPackageSchemaGuid());
            Schema schema = Schema.Lookup(schemaGuid);
            if (schema == null)
            {
                SchemaBuilder sb = new SchemaBuilder(schemaGuid);
                ResultsAccess.CommonSchemaBuilderInitialization(sb, ResultsAccess.StorageVersionType.LatestVersion);
                sb.SetSchemaName(AnalysisResultSchemaName);
                Schema subSchema = BuildSchemaForLoadCase();
                sb.AddMapField(fieldLoadCasesMap, typeof(ElementId), typeof(Entity)).SetSubSchemaGUID(subSchema.GUID);
                sb.AddSimpleField(fieldLoadCase, typeof(Entity)).SetSubSchemaGUID(subSchema.GUID);
                schema = sb.Finish();
            }

            return schema;
        }

    }
}

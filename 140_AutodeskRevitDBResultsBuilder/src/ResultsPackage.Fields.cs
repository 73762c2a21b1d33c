/*
 * Holds a results package's state and computes surface graphs from its results. The state covers
 * the names of its extensible storage schemas and fields, its schema GUIDs, loading state, units,
 * phase and design option, and its measurement, element and load lists. GetSurfaceGraphs first
 * loads a package still in storage. It then reads the domain coordinates and values either from
 * the in-memory results tree of a provided package or from each element's stored entity. Finally
 * it builds a load combination's graph from the graphs of its components and their factors.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// The package's state and contents, and the names its extensible storage schemas and fields are stored under.
    /// </summary>
    public partial class ResultsPackage
    {
        // schema names
        private const string AnalysisResultSchemaName = "AnalysisResultsPackage";
        private const string LoadCasesMapSchemaName = "AnalysisResultsLoadCasesMap";
        private const string ValuesSchemaName = "AnalysisResultsValues";

        // field names
        private const string fieldElementsId = "ElementsId";
        /// <summary>
        /// Entity fields are read by these names, so renaming one means data stored under the old
        /// name is no longer found.
        /// </summary>
        private const string fieldGuid = "Guid";
        private const string fieldLoadCase = "LoadCase";
        private const string fieldLoadCasesMap = "LoadCasesMap";
        private const string fieldLoadsId = "LoadsId";
        private const string fieldMeasurements = "Measurements";
        private const string fieldNameAnalysisInfo = "AnalysisInfo";
        private const string fieldNameAnalysisName = "AnalysisName";
        private const string fieldNameCreationTime = "CreationTime";
        private const string fieldNameDependencyType = "DependencyType";
        private const string fieldNameDescription = "Description";
        private const string fieldNameDesignOptionId = "DesignOptionId";
        private const string fieldNameDirectionX = "DirectionX";
        private const string fieldNameDirectionZ = "DirectionZ";
        private const string fieldNameHasResults = "HasResults";
        private const string fieldNameLinesLengths = "LinesLengths";
        private const string fieldNameLoadsGuid = "LoadsGuid";
        private const string fieldNameMeasurementGuid = "MeasurementGuid";
        private const string fieldNameMeasurementName = "MeasurementName";
        private const string fieldNameMeasurementsGuid = "MeasurementsGuid";
        private const string fieldNameModelId = "ModelId";
        private const string fieldNameModelInfo = "ModelInfo";
        private const string fieldNameModelName = "ModelName";
        private const string fieldNameName = "Name";
        private const string fieldNamePackageGuid = "PackageGuid";
        private const string fieldNamePackageSize = "PackageSize";
        private const string fieldNamePass = "Pass";
        private const string fieldNamePhaseId = "PhaseId";
        private const string fieldNameProviderName = "ProviderName";
        private const string fieldNameReacsLengths = "ReacsLengths";
        private const string fieldNameResultType = "ResultType";
        private const string fieldNameResultsGuid = "ResultsGuid";
        private const string fieldNameResultsPackageType = "ResultsPackageType";
        private const string fieldNameResultsStatus = "ResultsStatus";
        private const string fieldNameUnit = "Unit";
        private const string fieldNameUnitType = "UnitType";
        private const string fieldNameValuesArray = "ValuesArray";
        private const string fieldNameValuesMode = "ValuesMode";
        private const string fieldNameVendorDescription = "VendorDescription";
        private const string fieldNameVendorId = "VendorId";

        // GUIDs of the package's schemas, made when the package is first stored
        private string ResultsPackageSchemaGuid;
        private string ElementPackageSchemaGuid;
        private string LoadsMapSchemaGuid;
        private string MeasurementDescriptionSchemaGuid;

        /// <summary>
        /// Starts as Unknown. GetSurfaceGraphs loads from storage first when the state is
        /// NotLoaded, and reads the in-memory results tree instead of element entities when it is
        /// Provided.
        /// </summary>
        private State state = State.Unknown;
        private UnitsSystem unitsSystem;
        private DateTimeOffset creationTime = DateTimeOffset.Now;

        internal ElementId dataStorageId = ElementId.InvalidElementId;
        private ElementId phaseId = ElementId.InvalidElementId;
        private ElementId designOptionId = ElementId.InvalidElementId;

        /// <summary>
        /// Measurement indices are positions in this list. GetSurfaceGraphs looks up
        /// measurements[ixX] by such a position, and the same positions key a provided package's
        /// value arrays.
        /// </summary>
        internal List<MeasurementDescription> measurements = new List<MeasurementDescription>();
        internal List<ElementId> elements = new List<ElementId>();
        internal List<ElementId> loads = new List<ElementId>();

        /// <summary>
        /// The constructor is private, so only code in this class creates packages this way. It
        /// sets only the results access, units system and package types, and leaves the state
        /// Unknown.
        /// </summary>
        private ResultsPackage(ResultsAccess resultsAccess, UnitsSystem unitsSystem, ResultsPackageTypes types)
        {
            this.resultsAccess = resultsAccess;
            this.unitsSystem = unitsSystem;
            resultsPackageTypes = types;
        }

        /// <summary>
        /// No measurement of a package is derived from another: every one is read from storage.
        /// </summary>
        private bool IsDerivativeMeasurement(int index, out int baseIndex)
        {
            baseIndex = -1;
            return false;
        }

        private static List<double> FillWithZeros(int count)
        {
            // Returns a list of count zeros, for example 3 gives [0, 0, 0]. A negative count
            // throws, because the array cannot be created.
            return new List<double>(new double[count]);
        }
            /// <summary>
        /// Surface graphs of the measurements at the indices, for the elements and load cases; a combination's graph is the sum of its
        /// components' graphs times their factors. Domain points are read in the domain measurement's display unit.
        /// </summary>
        private IList<SurfaceGraph> GetSurfaceGraphs(ICollection<ElementId> elementIds, ICollection<ElementId> loadIds, ICollection<int> resultsIndexes, SurfaceGraphParameters surfaceGraphMode)
        {
            if (state == State.NotLoaded)
                LoadFromESStorage();
            // Imperial and Metric each select a default units map. Any other units system leaves
            // the map null, and that null is passed on to every GetSurfaceGraphOfValue call.
            Dictionary<ForgeTypeId, ForgeTypeId> unitsMap = surfaceGraphMode.UnitsSystem == UnitsSystem.Imperial ? GetDefaultImperialUnitsMap()
                : surfaceGraphMode.UnitsSystem == UnitsSystem.Metric ? GetDefaultMetricUnitsMap() : null;
            int ixX = FindMeasurementIndex(DomainResultType.X.ToString(), MeasurementResultType.Domain);
            int ixY = FindMeasurementIndex(DomainResultType.Y.ToString(), MeasurementResultType.Domain);
            int ixZ = FindMeasurementIndex(DomainResultType.Z.ToString(), MeasurementResultType.Domain);
            List<SurfaceGraph> result = new List<SurfaceGraph>();
            // Without all three domain measurements there are no point positions, so an empty list
            // is returned rather than null.
            if (ixX < 0 || ixY < 0 || ixZ < 0)
                return result;
            ForgeTypeId domainUnit = measurements[ixX].DisplayUnitType;

            // the simple load cases asked for, and those the asked combinations are made of
            List<ElementId> cases = new List<ElementId>();
            // Each asked combination is replaced by its components, whose graphs are computed and
            // summed later. For example, asking for C = 1.2 D + 1.5 L adds D and L here. A case
            // shared by several asked combinations is added again; its graph is recomputed and
            // overwrites the same key.
            foreach (ElementId loadId in loadIds)
            {
                LoadCombination combination = resultsAccess.doc.GetElement(loadId) as LoadCombination;
                if (combination == null)
                    cases.Add(loadId);
                else
                    foreach (LoadComponent component in combination.GetComponents())
                        cases.Add(component.LoadCaseOrCombinationId);
            }

            foreach (ElementId elemId in elementIds)
            {
                Element element = resultsAccess.doc.GetElement(elemId);
                // Ids that are not in the document are skipped. An element is also skipped when a
                // provided package's tree, keyed by the id's Value, has nothing for it, or when a
                // stored package has no valid entity of the element schema on it.
                if (element == null)
                    continue;
                Dictionary<ElementId, Entity> perLoadCase = null;
                if (state == State.Provided)
                {
                    if (!resultsTreeStorage.ContainsKey(elemId.Value))
                        continue;
                }
                else
                {
                    Entity packageResults = element.GetEntity(BuildSchemaForElement());
                    if (!packageResults.IsValid())
                        continue;
                    perLoadCase = new Dictionary<ElementId, Entity>(packageResults.Get<IDictionary<ElementId, Entity>>(fieldLoadCasesMap));
                }
                // Graphs of this element keyed by (case id value, measurement index), so the
                // combination step can find each component's graph.
                Dictionary<(long, int), SurfaceGraph> graphs = new Dictionary<(long, int), SurfaceGraph>();
                foreach (ElementId caseId in cases)
                {
                    IList<double> xs, ys, zs;
                    XYZ directionX, directionZ;
                    Entity values = null;
                    if (state == State.Provided)
                    {
                        // A case with no data, or whose data lack the X domain array, is skipped.
                        // The Y and Z arrays are then read without a check, so provided data that
                        // hold X must hold them too.
                        if (!resultsTreeStorage[elemId.Value].TryGetValue(caseId.Value, out ESData data) || !data.data.ContainsKey(ixX))
                            continue;
                        xs = data.data[ixX]; ys = data.data[ixY]; zs = data.data[ixZ];
                        directionX = data.directionX; directionZ = data.directionZ;
                    }
                    else
                    {
                        if (!perLoadCase.TryGetValue(caseId, out values) || !values.IsValid())
                            continue;
                        // Each measurement is a sub-entity under its own field name. The three
                        // coordinate arrays are read in the domain unit, while the direction
                        // vectors are read in the custom unit.
                        xs = values.Get<Entity>(MeasurementDescriptionFieldName(ixX)).Get<IList<double>>(fieldNameValuesArray, domainUnit);
                        ys = values.Get<Entity>(MeasurementDescriptionFieldName(ixY)).Get<IList<double>>(fieldNameValuesArray, domainUnit);
                        zs = values.Get<Entity>(MeasurementDescriptionFieldName(ixZ)).Get<IList<double>>(fieldNameValuesArray, domainUnit);
                        directionX = values.Get<XYZ>(fieldNameDirectionX, UnitTypeId.Custom);
                        directionZ = values.Get<XYZ>(fieldNameDirectionZ, UnitTypeId.Custom);
                    }
                    // The local system is built from the stored directions. A caller-given custom
                    // local plane replaces it for every case of every element.
                    Transform lcs = new SurfaceGraphParameters(UnitsSystem.Unknown) { DirectionX = directionX, DirectionZ = directionZ }.LocalCoordinateSystem;
                    if (surfaceGraphMode.DirectionType == SurfaceGraphDirectionType.CustomLocalPlane)
                        lcs = surfaceGraphMode.LocalCoordinateSystem;
                    foreach (int ix in resultsIndexes)
                    {
                        // For a provided package, values is still null here. A null graph is
                        // dropped.
                        SurfaceGraph graph = GetSurfaceGraphOfValue(values, ix, xs, ys, zs, elemId, caseId, lcs, domainUnit, unitsMap);
                        if (graph != null)
                            graphs[(caseId.Value, ix)] = graph;
                    }
                }
                // Results follow the caller's load order and then the order of the measurement
                // indices. A simple case contributes its own graph only if one was found.
                foreach (ElementId loadId in loadIds)
                {
                    LoadCombination combination = resultsAccess.doc.GetElement(loadId) as LoadCombination;
                    foreach (int ix in resultsIndexes)
                    {
                        if (combination == null)
                        {
                            if (graphs.TryGetValue((loadId.Value, ix), out SurfaceGraph graph))
                                result.Add(graph);
                            continue;
                        }
                        SurfaceGraph sum = null;
                        foreach (LoadComponent component in combination.GetComponents())
                        {
                            if (!graphs.TryGetValue((component.LoadCaseOrCombinationId.Value, ix), out SurfaceGraph part))
                                continue;
                            // The first component found is passed to Multiply with its factor and
                            // the combination id, and each later one goes through AddMultiplied
                            // with its factor. Components without a graph are skipped. So if only
                            // D has a graph, C is built from 1.2 D alone, and a combination with
                            // no graphs at all adds nothing.
                            sum = sum == null ? part.Multiply(component.Factor, loadId) : sum.AddMultiplied(component.Factor, part);
                        }
                        if (sum != null)
                            result.Add(sum);
                    }
                }
            }
            return result;
        }
    }
}

/*
 * Reads node results for bars, and single three-component node results, from a results package,
 * for plain load cases and for linear load combinations. Each requested combination is turned into
 * base load cases by component name, with the factors of same-named components added together.
 * Each base case's values are scaled by its factor and summed. When state is State.Provided the
 * values come from the in-memory resultsTreeStorage; otherwise they come from extensible storage
 * entities on the element, read in display units or in a default imperial or metric unit. The
 * helpers find the other surface measurements in the same three- or four-name group as a requested
 * one, and collect the load cases that linear combinations use beyond a given set of simple cases.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Exceptions;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    public partial class ResultsPackage
    {
        #region Methods
        /// <summary>
        /// Returns one BarNodeResult per station, per requested type, per element and per requested
        /// case or combination that has data. Stations come from the XN domain measurement and
        /// values from the VectorBar measurement named like each type. Elements that cannot be
        /// found, or that have no stored results, are skipped silently. A combination that expands
        /// to no usable base case also gives nothing, so the list may be shorter than the inputs
        /// suggest or be empty.
        /// </summary>
        internal IList<BarNodeResult> GetBarNodeResults_(
            ICollection<ElementId> elementIds,
            ICollection<ElementId> loadCasesOrCombinations,
            ICollection<LinearResultType> types,
            UnitsSystem unitsSystem)
        {
            // Shared across all elements and combinations, so each component name is resolved by
            // FindLoadCaseByName at most once per call.
            Dictionary<String, ElementId> mapNameToLoadCaseId =
                new Dictionary<String, ElementId>();

            // Only an initial capacity. Bar results usually outnumber elements times cases,
            // because each type adds one entry per station.
            var results = new List<BarNodeResult>(elementIds.Count * loadCasesOrCombinations.Count);

            foreach (var elementId in elementIds)
            {
                // The id is resolved in the results document; an id with no element there is
                // skipped.
                Element el = resultsAccess.doc.GetElement(elementId);
                if (null != el)
                {
                    Entity entityElement;

                    // In State.Provided, the presence check is only on resultsTreeStorage, keyed
                    // by the element id's Value, and no entity is read. Otherwise the element must
                    // carry a valid entity of the element schema.
                    if (state == State.Provided)
                    {
                        entityElement = null;
                        if (!resultsTreeStorage.ContainsKey(el.Id.Value))
                            continue;
                    }
                    else
                    {
                        Schema schemaElement = BuildSchemaForElement();
                        entityElement = el.GetEntity(schemaElement);
                        if (!entityElement.IsValid())
                            continue;
                    }

                    // Each id is handled on its own, so the same combination listed twice gives
                    // its results twice.
                    foreach (var loadCaseOrCombinationId in loadCasesOrCombinations)
                    {
                        // Null ids are skipped. Other ids are not checked against the document:
                        // GetElement returning null just makes the id a plain load case with
                        // factor 1.
                        if (loadCaseOrCombinationId != null)
                        {
                            // Maps each base load case id to its total factor for the current
                            // requested case or combination.
                            Dictionary<ElementId, double> baseLoadCases = new Dictionary<ElementId, double>();

                            Element loadCaseOrCombination = resultsAccess.doc.GetElement(loadCaseOrCombinationId);
                            LoadCombination loadCombination = loadCaseOrCombination as LoadCombination;

                            // if combination is found expand it into set of simple load cases
                            if (loadCombination != null)
                            {
                                // Only linear combinations are expanded. Any other combination
                                // type leaves baseLoadCases empty, so the check further down skips
                                // it and it yields no results.
                                if (loadCombination.Type == LoadCombinationType.Linear)
                                {
                                    var items = loadCombination.GetComponents();
                                    int count = items.Count;

                                    for (int i = 0; i < count; ++i)
                                    {
                                        // Components are matched to load cases by the Name of the
                                        // component element, not by its id, through
                                        // FindLoadCaseByName.
                                        string name = (loadCombination).Document.GetElement(items[i].LoadCaseOrCombinationId).Name;

                                        ElementId id;
                                        // A name that found no load case is cached as
                                        // InvalidElementId, so later components with that name are
                                        // dropped without a second search.
                                        if (mapNameToLoadCaseId.ContainsKey(name))
                                        {
                                            id = mapNameToLoadCaseId[name];
                                        }
                                        else
                                        {
                                            var loadCase = FindLoadCaseByName(name);
                                            if (loadCase != null)
                                            {
                                                id = loadCase.Id;
                                            }
                                            else
                                            {
                                                id = ElementId.InvalidElementId;
                                            }
                                            mapNameToLoadCaseId.Add(name, id);
                                        }

                                        // Components that resolve to the same load case are merged
                                        // by adding their factors. For example, G with 1.0 and G
                                        // with 0.35 become one entry for G with 1.35.
                                        if (id != ElementId.InvalidElementId)
                                        {
                                            if (baseLoadCases.ContainsKey(id))
                                            {
                                                baseLoadCases[id] += loadCombination.GetComponents()[i].Factor;
                                            }
                                            else
                                            {
                                                baseLoadCases.Add(id, loadCombination.GetComponents()[i].Factor);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // A plain load case stands for itself with factor 1.0, so the
                                // summing below returns its stored values unchanged.
                                baseLoadCases.Add(loadCaseOrCombinationId, 1.0);
                            }

                            if (baseLoadCases.Count > 0)
                            {
                                // Maps load case ids to the per-case entities read from the
                                // element's load case map field. It stays null in State.Provided,
                                // where that path never touches it.
                                IDictionary<ElementId, Entity> entityMap;

                                if (state == State.Provided)
                                {
                                    entityMap = null;
                                }
                                else
                                {
                                    entityMap = entityElement.Get<IDictionary<ElementId, Entity>>(fieldLoadCasesMap);
                                }

                                // Becomes true once any base case has found stored data for a
                                // requested type. Without it, nothing is emitted for this case or
                                // combination.
                                bool validResult = false;

                                // Weighted sums per requested type position, accumulated across
                                // all base cases, with the stations and type found for them.
                                IList<double>[] sums = new IList<double>[types.Count];
                                // Holds, for each slot in requested order, the LinearResultType
                                // parsed from the matched measurement's name. A slot is set once a
                                // measurement index is found and stations exist, even if no data
                                // follows.
                                LinearResultType[] sumTypes = new LinearResultType[types.Count];
                                // Holds the station positions for the sums. It takes the station
                                // list of the last base case that supplied one, so all base cases
                                // are expected to share the same stations.
                                IList<double> sumX = null;

                                foreach (KeyValuePair<ElementId, double> bl in baseLoadCases)
                                {
                                    // Looked up once per base case. If no XN domain measurement is
                                    // found within the list, this base case adds nothing at all.
                                    int indexX = FindMeasurementIndex(DomainResultType.XN.ToString(), MeasurementResultType.Domain);

                                    if (0 <= indexX && indexX < this.measurements.Count)
                                    {
                                        IList<double> dataX = null;
                                        // The continue statements in this block move on to the
                                        // next base case. A base case with no stored results, or
                                        // no XN data, is left out of every sum.
                                        if (state == State.Provided)
                                        {
                                            if (!resultsTreeStorage[el.Id.Value].ContainsKey(bl.Key.Value))
                                                continue;

                                            if (!resultsTreeStorage[el.Id.Value][bl.Key.Value].data.ContainsKey(indexX))
                                                continue;

                                            dataX = resultsTreeStorage[el.Id.Value][bl.Key.Value].data[indexX];
                                        }
                                        else
                                        {
                                            if (!entityMap.ContainsKey(bl.Key))
                                                continue;

                                            Entity entityLoadCase = entityMap[bl.Key];
                                            if (!entityLoadCase.IsValid())
                                                continue;

                                            // The value schema depends on the measurement index.
                                            // Its mode field and array field are read from the
                                            // sub-entity whose field name
                                            // MeasurementDescriptionFieldName gives for that
                                            // index.
                                            Schema schemaValues = BuildSchemaForValues(indexX);

                                            Field fieldMode = schemaValues.GetField(fieldNameValuesMode);
                                            Field fieldArray = schemaValues.GetField(fieldNameValuesArray);

                                            Entity entityData = entityLoadCase.Get<Entity>(MeasurementDescriptionFieldName(indexX));
                                            if (!entityData.IsValid())
                                                continue;

                                            // Values are read in the measurement's
                                            // DisplayUnitType. An imperial or metric request swaps
                                            // in the default unit mapped from the measurement's
                                            // UnitType, when that map has an entry;
                                            // UnitsSystem.Unknown keeps the display unit.
                                            ForgeTypeId unitType = this.measurements[indexX].DisplayUnitType;
                                            ValuesMode valuesMode = (ValuesMode)entityData.Get<int>(fieldMode);
                                            // In Zero mode no array is read and dataX stays null.
                                            // The type loop below then does nothing for this base
                                            // case.
                                            if (valuesMode != ValuesMode.Zero)
                                            {
                                                Dictionary<ForgeTypeId, ForgeTypeId> unitTypes = null;

                                                switch (unitsSystem)
                                                {
                                                    case UnitsSystem.Imperial:
                                                        {
                                                            unitTypes = GetDefaultImperialUnitsMap();
                                                            break;
                                                        }
                                                    case UnitsSystem.Metric:
                                                        {
                                                            unitTypes = GetDefaultMetricUnitsMap();
                                                            break;
                                                        }

                                                    case UnitsSystem.Unknown:
                                                        break;
                                                }

                                                if (unitTypes != null)
                                                {
                                                    if (unitTypes.ContainsKey(this.measurements[indexX].UnitType))
                                                    {
                                                        unitType = unitTypes[this.measurements[indexX].UnitType];
                                                    }
                                                }

                                                // Entity.Get with a unit returns the stored internal
                                                // values converted to that unit.
                                                dataX = entityData.Get<IList<double>>(fieldArray, unitType);
                                            }
                                        }



                                        // slot follows the iteration order of types, so sums and
                                        // sumTypes line up with the requested types by position.
                                        int slot = -1;
                                        foreach (LinearResultType tp in types)
                                        {
                                            ++slot;
                                            // Each requested type is matched by its enum name to a
                                            // VectorBar measurement. Names with no such
                                            // measurement leave their slot empty.
                                            int index = FindMeasurementIndex(tp.ToString(), MeasurementResultType.VectorBar);

                                            if (0 <= index && index < this.measurements.Count && dataX != null)
                                            {
                                                LinearResultType t = LinearResultType.Unknown;
                                                LinearResultType type;
                                                // The type reported in results is parsed from the
                                                // stored measurement name, not copied from the
                                                // request. A name that does not parse reports
                                                // LinearResultType.Unknown.
                                                if (Enum.TryParse(this.measurements[index].Name, out type))
                                                {
                                                    t = type;
                                                }


                                                // data is kept per requested type and holds the
                                                // weighted sum across all base cases of the combination.
                                                if (sums[slot] == null)
                                                    sums[slot] = new List<double>();
                                                IList<double> data = sums[slot];
                                                // Set before the data checks, so the slot keeps a
                                                // type and an empty list even when this base case
                                                // has nothing for it.
                                                sumTypes[slot] = t;
                                                IList<double> tmpData = null;
                                                // Here continue moves on to the next requested type.
                                                // Found data marks the result valid before its
                                                // length is checked.
                                                if (state == State.Provided)
                                                {
                                                    if (!resultsTreeStorage[el.Id.Value].ContainsKey(bl.Key.Value))
                                                        continue;

                                                    if (!resultsTreeStorage[el.Id.Value][bl.Key.Value].data.ContainsKey(index))
                                                        continue;

                                                    tmpData = resultsTreeStorage[el.Id.Value][bl.Key.Value].data[index];
                                                    validResult = true;
                                                }
                                                else
                                                {
                                                    if (!entityMap.ContainsKey(bl.Key))
                                                        continue;

                                                    Entity entityLoadCase = entityMap[bl.Key];
                                                    if (!entityLoadCase.IsValid())
                                                        continue;

                                                    Schema schemaValues = BuildSchemaForValues(index);

                                                    Field fieldMode = schemaValues.GetField(fieldNameValuesMode);
                                                    Field fieldArray = schemaValues.GetField(fieldNameValuesArray);

                                                    Entity entityData = entityLoadCase.Get<Entity>(MeasurementDescriptionFieldName(index));
                                                    if (!entityData.IsValid())
                                                        continue;

                                                    ForgeTypeId unitType = this.measurements[index].DisplayUnitType;
                                                    // validResult is set before the mode check, so a
                                                    // Zero-mode entry counts as found while adding
                                                    // nothing to the sum.
                                                    validResult = true;
                                                    ValuesMode valuesMode = (ValuesMode)entityData.Get<int>(fieldMode);
                                                    if (valuesMode != ValuesMode.Zero)
                                                    {
                                                        Dictionary<ForgeTypeId, ForgeTypeId> unitTypes = null;
                                                        switch (unitsSystem)
                                                        {
                                                            case UnitsSystem.Imperial:
                                                                {
                                                                    unitTypes = GetDefaultImperialUnitsMap();
                                                                    break;
                                                                }
                                                            case UnitsSystem.Metric:
                                                                {
                                                                    unitTypes = GetDefaultMetricUnitsMap();
                                                                    break;
                                                                }

                                                            case UnitsSystem.Unknown:
                                                                break;
                                                        }

                                                        if (unitTypes != null)
                                                        {
                                                            if (unitTypes.ContainsKey(this.measurements[index].UnitType))
                                                            {
                                                                unitType = unitTypes[this.measurements[index].UnitType];
                                                            }
                                                        }

                                                        tmpData = entityData.Get<IList<double>>(fieldArray, unitType);
                                                    }
                                                }

                                                // The sum list grows with zeros to the longest array
                                                // seen so far. Then each value is added, scaled by
                                                // the base case factor. With G at 1.35 giving [10,
                                                // 20] and Q at 1.5 giving [4, 0], the sum is [19.5,
                                                // 27].
                                                if (tmpData != null && tmpData.Count > 0)
                                                {
                                                    while (data.Count < tmpData.Count)
                                                    {
                                                        data.Add(0.0);
                                                    }

                                                    for (int i = 0; i < tmpData.Count; ++i)
                                                    {
                                                        data[i] += bl.Value * tmpData[i];
                                                    }
                                                }

                                                // Reached only with a non-null dataX, so sumX is
                                                // never set back to null once a station list exists.
                                                sumX = dataX;
                                            }
                                        }
                                    }
                                }

                                // Needs both found data and a station list, so a case whose XN
                                // data is missing emits nothing, even if type values were summed.
                                if (validResult && sumX != null)
                                {
                                    for (int s = 0; s < sums.Length; ++s)
                                    {
                                        IList<double> data = sums[s];
                                        // A slot is emitted only when its sum has exactly as many
                                        // values as there are stations. Slots left empty or with a
                                        // different length are dropped for this case.
                                        if (data != null && (sumX.Count == data.Count))
                                        {
                                            for (int i = 0; i < data.Count; ++i)
                                            {
                                                // Each result pairs station i with sum value i and
                                                // reports the requested id, so a combination's
                                                // results carry the combination id, not its base
                                                // cases.
                                                var blnr = new BarNodeResult(elementId, loadCaseOrCombinationId, sumX[i], data[i], sumTypes[s]);
                                                results.Add(blnr);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return results;
        }
        /// <summary>
        /// Returns at most one NodeResult per element and per requested case or combination. Each
        /// holds the factor-weighted sum of a three-value Vector measurement named by type. Element
        /// lookup, combination expansion and the storage paths follow the same rules as in
        /// GetBarNodeResults_.
        /// </summary>
        internal IList<NodeResult> GetNodeResults_(
            ICollection<ElementId> elementIds,
            ICollection<ElementId> loadCasesOrCombinations,
            String type,
            UnitsSystem unitsSystem)
        {
            Dictionary<String, ElementId> mapNameToLoadCaseId =
              new Dictionary<String, ElementId>();

            // normalize type name
            NodeResultType t = NodeResultType.Unknown;
            NodeResultType n;
            // The reported NodeResultType comes from parsing the given string. An unknown name
            // gives NodeResultType.Unknown, while the measurement lookup still uses the raw
            // string.
            if (Enum.TryParse(type, out n))
            {
                t = n;
            }

            // Sized for one result per element and case, the most this method can add.
            var results = new List<NodeResult>(elementIds.Count * loadCasesOrCombinations.Count);


            foreach (var elementId in elementIds)
            {
                Element el = resultsAccess.doc.GetElement(elementId);
                if (null != el)
                {
                    Entity entityElement;

                    if (state == State.Provided)
                    {
                        entityElement = null;
                        if (!resultsTreeStorage.ContainsKey(el.Id.Value))
                            continue;
                    }
                    else
                    {
                        Schema schemaElement = BuildSchemaForElement();
                        entityElement = el.GetEntity(schemaElement);
                        if (!entityElement.IsValid())
                            continue;
                    }

                    foreach (var loadCaseOrCombinationId in loadCasesOrCombinations)
                    {
                        if (loadCaseOrCombinationId != null)
                        {
                            Dictionary<ElementId, double> baseLoadCases = new Dictionary<ElementId, double>();

                            Element loadCaseOrCombination = resultsAccess.doc.GetElement(loadCaseOrCombinationId);
                            LoadCombination loadCombination = loadCaseOrCombination as LoadCombination;

                            // if combination is found expand it into set of simple load cases
                            if (loadCombination != null)
                            {
                                if (loadCombination.Type == LoadCombinationType.Linear)
                                {
                                    var items = loadCombination.GetComponents();
                                    int count = items.Count;

                                    for (int i = 0; i < count; ++i)
                                    {
                                        string name = (loadCombination).Document.GetElement(items[i].LoadCaseOrCombinationId).Name;

                                        ElementId id;
                                        if (mapNameToLoadCaseId.ContainsKey(name))
                                        {
                                            id = mapNameToLoadCaseId[name];
                                        }
                                        else
                                        {
                                            var loadCase = FindLoadCaseByName(name);
                                            if (loadCase != null)
                                            {
                                                id = loadCase.Id;
                                            }
                                            else
                                            {
                                                id = ElementId.InvalidElementId;
                                            }
                                            mapNameToLoadCaseId.Add(name, id);
                                        }

                                        if (id != ElementId.InvalidElementId)
                                        {
                                            if (baseLoadCases.ContainsKey(id))
                                            {
                                                baseLoadCases[id] += loadCombination.GetComponents()[i].Factor;
                                            }
                                            else
                                            {
                                                baseLoadCases.Add(id, loadCombination.GetComponents()[i].Factor);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                baseLoadCases.Add(loadCaseOrCombinationId, 1.0);
                            }

                            if (baseLoadCases.Count > 0)
                            {
                                IDictionary<ElementId, Entity> entityMap;
                                if (state == State.Provided)
                                {
                                    entityMap = null;
                                }
                                else
                                {
                                    entityMap = entityElement.Get<IDictionary<ElementId, Entity>>(fieldLoadCasesMap);
                                }

                                // Running weighted sums of the three components over all base
                                // cases, starting at zero. For a plain load case they are its
                                // stored values times 1.0.
                                double x = 0;
                                double y = 0;
                                double z = 0;

                                // Set when any base case has a stored entry for the measurement,
                                // including a Zero-mode one, which then reports (0, 0, 0).
                                bool validResult = false;

                                foreach (KeyValuePair<ElementId, double> bl in baseLoadCases)
                                {
                                    IList<double> tmpData = null;

                                    // A missing measurement gives an index outside the list, and
                                    // then this base case adds nothing.
                                    int index = FindMeasurementIndex(type.ToString(), MeasurementResultType.Vector);
                                    if (index < 0 || index >= this.measurements.Count)
                                        continue;

                                    // The continue statements below skip only the current base
                                    // case. The other cases of a combination still add their
                                    // shares.
                                    if (state == State.Provided)
                                    {
                                        if (!resultsTreeStorage[el.Id.Value].ContainsKey(bl.Key.Value))
                                            continue;

                                        if (!resultsTreeStorage[el.Id.Value][bl.Key.Value].data.ContainsKey(index))
                                            continue;

                                        tmpData = resultsTreeStorage[el.Id.Value][bl.Key.Value].data[index];
                                        validResult = true;
                                    }
                                    else
                                    {
                                        if (!entityMap.ContainsKey(bl.Key))
                                            continue;

                                        Entity entityLoadCase = entityMap[bl.Key];
                                        if (!entityLoadCase.IsValid())
                                            continue;

                                        Schema schemaValues = BuildSchemaForValues(index);

                                        Field fieldMode = schemaValues.GetField(fieldNameValuesMode);
                                        Field fieldArray = schemaValues.GetField(fieldNameValuesArray);

                                        Entity entityData = entityLoadCase.Get<Entity>(MeasurementDescriptionFieldName(index));
                                        if (!entityData.IsValid())
                                            continue;

                                        ForgeTypeId unitType = this.measurements[index].DisplayUnitType;
                                        // Marked valid before the mode check, so stored Zero-mode
                                        // data gives a result whose components are all zero.
                                        validResult = true;
                                        ValuesMode valuesMode = (ValuesMode)entityData.Get<int>(fieldMode);
                                        if (valuesMode != ValuesMode.Zero)
                                        {
                                            Dictionary<ForgeTypeId, ForgeTypeId> unitTypes = null;
                                            switch (unitsSystem)
                                            {
                                                case UnitsSystem.Imperial:
                                                    {
                                                        unitTypes = GetDefaultImperialUnitsMap();
                                                        break;
                                                    }
                                                case UnitsSystem.Metric:
                                                    {
                                                        unitTypes = GetDefaultMetricUnitsMap();
                                                        break;
                                                    }

                                                case UnitsSystem.Unknown:
                                                    break;
                                            }

                                            if (unitTypes != null)
                                            {
                                                if (unitTypes.ContainsKey(this.measurements[index].UnitType))
                                                {
                                                    unitType = unitTypes[this.measurements[index].UnitType];
                                                }
                                            }

                                            tmpData = entityData.Get<IList<double>>(fieldArray, unitType);
                                        }
                                    }

                                    // Only arrays of exactly three values count. Any other length
                                    // leaves the sums unchanged but still counts as valid when the
                                    // entry was found.
                                    if (tmpData != null && tmpData.Count == 3)
                                    {
                                        x += bl.Value * tmpData[0];
                                        y += bl.Value * tmpData[1];
                                        z += bl.Value * tmpData[2];
                                    }
                                }

                                // One result per element and case; its components are the sums x,
                                // y and z.
                                if (validResult)
                                {
                                    NodeResult sr = new NodeResult(elementId, loadCaseOrCombinationId, x, y, z, t);
                                    results.Add(sr);
                                }
                            }
                        }
                    }
                }
            }

            return results;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Check, is measurement description is a triple
        /// </summary>
        private static bool IsConvertableMeasurement3(string measurementName, out string nameXX, out string nameYY, out string nameXY)
        {
            // Scans each row of threes and matches the name against any of its three columns. The
            // first matching row gives all three names in column order.
            for (int i = 0; i < threes.GetLength(0); ++i)
            {
                if (measurementName == threes[i, 0] || measurementName == threes[i, 1] || measurementName == threes[i, 2])
                {
                    nameXX = threes[i, 0];
                    nameYY = threes[i, 1];
                    nameXY = threes[i, 2];
                    return true;
                }
            }
            // Without a match, every out name is an empty string and the method returns false.
            nameXX = "";
            nameYY = "";
            nameXY = "";
            return false;
        }

        /// <summary>
        /// Check, is measurement description is a four
        /// </summary>
        private static bool IsConvertableMeasurement4(string measurementName, out string nameX1, out string nameY1, out string nameX2, out string nameY2)
        {
            // Scans each row of fours and matches the name against any of its four columns. The
            // first matching row gives its four names in column order.
            for (int i = 0; i < fours.GetLength(0); ++i)
            {
                if (measurementName == fours[i, 0] || measurementName == fours[i, 1] || measurementName == fours[i, 2] || measurementName == fours[i, 3])
                {
                    nameX1 = fours[i, 0];
                    nameY1 = fours[i, 1];
                    nameX2 = fours[i, 2];
                    nameY2 = fours[i, 3];
                    return true;
                }
            }
            // Without a match, every out name is an empty string and the method returns false.
            nameX1 = "";
            nameY1 = "";
            nameX2 = "";
            nameY2 = "";
            return false;
        }

        /// <summary>
        /// Get index of associated measurement
        /// </summary>
        private List<int> GetAuxResultsIndexes(ICollection<int> resultsIndexes)
        {
            // Collects the indexes of the group members that go with requested surface
            // measurements but were not requested. Each index appears once, in the order found:
            // X1, X2, Y1, Y2 for a four-name group, then XX, YY, XY for a three-name group.
            var auxResultsIndexes = new List<int>();

            foreach (var index in resultsIndexes)
            {
                // Only Surface measurements are checked; requested indexes of other result types
                // add nothing.
                if (this.measurements[index].ResultType == MeasurementResultType.Surface)
                {
                    {
                        String x1, y1, x2, y2, xx, yy, xy;
                        // A name may be in both a four-name group and a three-name group. Both
                        // checks run, so both groups can add indexes.
                        if (IsConvertableMeasurement4(measurements[index].Name, out x1, out y1, out x2, out y2))
                        {
                            int indexX1 = FindMeasurementIndex(x1, MeasurementResultType.Surface);
                            int indexY1 = FindMeasurementIndex(y1, MeasurementResultType.Surface);
                            int indexX2 = FindMeasurementIndex(x2, MeasurementResultType.Surface);
                            int indexY2 = FindMeasurementIndex(y2, MeasurementResultType.Surface);

                            // An index is added only when it is neither requested nor already
                            // collected. This keeps resultsIndexes and the returned list disjoint
                            // and without repeats.
                            if (!resultsIndexes.Contains(indexX1))
                            {
                                if (!auxResultsIndexes.Contains(indexX1))
                                {
                                    auxResultsIndexes.Add(indexX1);
                                }
                            }
                            if (!resultsIndexes.Contains(indexX2))
                            {
                                if (!auxResultsIndexes.Contains(indexX2))
                                {
                                    auxResultsIndexes.Add(indexX2);
                                }
                            }
                            if (!resultsIndexes.Contains(indexY1))
                            {
                                if (!auxResultsIndexes.Contains(indexY1))
                                {
                                    auxResultsIndexes.Add(indexY1);
                                }
                            }
                            if (!resultsIndexes.Contains(indexY2))
                            {
                                if (!auxResultsIndexes.Contains(indexY2))
                                {
                                    auxResultsIndexes.Add(indexY2);
                                }
                            }
                        }
                        if (IsConvertableMeasurement3(measurements[index].Name, out xx, out yy, out xy))
                        {
                            // Group member names are looked up only among Surface measurements,
                            // like the requested one.
                            int indexXX = FindMeasurementIndex(xx, MeasurementResultType.Surface);
                            int indexYY = FindMeasurementIndex(yy, MeasurementResultType.Surface);
                            int indexXY = FindMeasurementIndex(xy, MeasurementResultType.Surface);

                            if (!resultsIndexes.Contains(indexXX))
                            {
                                if (!auxResultsIndexes.Contains(indexXX))
                                {
                                    auxResultsIndexes.Add(indexXX);
                                }
                            }
                            if (!resultsIndexes.Contains(indexYY))
                            {
                                if (!auxResultsIndexes.Contains(indexYY))
                                {
                                    auxResultsIndexes.Add(indexYY);
                                }
                            }
                            if (!resultsIndexes.Contains(indexXY))
                            {
                                if (!auxResultsIndexes.Contains(indexXY))
                                {
                                    auxResultsIndexes.Add(indexXY);
                                }
                            }
                        }
                    }
                }
            }
            // Empty when no requested surface measurement belongs to a group, or when every group
            // member was already requested.
            return auxResultsIndexes;
        }

        /// <summary>
        /// Adds the simple load cases used by linear load combinations
        /// </summary>
        private void FillLoadCombinations(IList<ElementId> simpleLoadCases, ICollection<ElementId> loadCasesOrCombinations, ref Dictionary<String, ElementId> mapNameToSimpleLoadCaseId, out List<ElementId> allLoadCases, out Dictionary<String, ElementId> mapNameToAllLoadCasesId)
        {
            // allLoadCases starts as a copy of simpleLoadCases, and mapNameToAllLoadCasesId as a
            // copy of the given map. The given list is left as it was, and the given map is only
            // read.
            allLoadCases = new List<ElementId>(simpleLoadCases);
            mapNameToAllLoadCasesId = new Dictionary<String, ElementId>(mapNameToSimpleLoadCaseId);

            foreach (var loadCaseOrCombinationId in loadCasesOrCombinations)
            {
                // Null ids are skipped, and ids that are not combinations add nothing.
                if (loadCaseOrCombinationId == null)
                    continue;
                LoadCombination loadCombination = resultsAccess.doc.GetElement(loadCaseOrCombinationId) as LoadCombination;
                if (loadCombination != null)
                {
                    // As in the readers above, only linear combinations are expanded. Other
                    // combination types contribute no load cases.
                    if (loadCombination.Type == LoadCombinationType.Linear)
                    {
                        var items = loadCombination.GetComponents();
                        int count = items.Count;

                        for (int i = 0; i < count; ++i)
                        {
                            var name = (loadCombination).Document.GetElement(items[i].LoadCaseOrCombinationId).Name;
                            // Components are matched by name. A name already in the simple map is
                            // taken as covered, and only unknown names are searched with
                            // FindLoadCaseByName.
                            if (!mapNameToSimpleLoadCaseId.ContainsKey(name))
                            {
                                var loadCase = FindLoadCaseByName(name);
                                if (loadCase != null)
                                {
                                    // The list gets an entry for every matching component whose
                                    // name is not in the simple map, so a case used by several
                                    // combinations is added each time. The name map keeps each
                                    // name only once.
                                    allLoadCases.Add(loadCase.Id);
                                    // Keyed by the found load case's own Name, which the lookup by
                                    // component name should make equal to that name.
                                    if (!mapNameToAllLoadCasesId.ContainsKey(loadCase.Name))
                                        mapNameToAllLoadCasesId.Add(loadCase.Name, loadCase.Id);
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion
    }
}

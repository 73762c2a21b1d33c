using System;
using System.Collections.Generic;
using System.Globalization;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    public partial class ResultsPackage
    {

    /// <summary>
    /// Removes EntityInstances from Extensible storage
    /// </summary>
    /// <param name="schema">Corresponding scheme</param>
    internal void EraseAllEntities(Schema schema)
    {
        // Every element in the document that carries an entity of this schema loses it, not only
        // the elements listed in this package.
        ExtensibleStorageFilter esf = new ExtensibleStorageFilter(schema.GUID);
        FilteredElementCollector sbCollector = new FilteredElementCollector(resultsAccess.doc);
        foreach (Element elem in sbCollector.WherePasses(esf))
        {
            elem.DeleteEntity(schema);
        }
    }
    /// <summary>
    /// Removes this results package from Revit file
    /// </summary>
    internal void RemoveFromES()
    {
        // The per-measurement value schemas are erased first, while the measurement list still
        // gives their indexes. The element, load case and measurement sub-schemas are erased after
        // them, and the DataStorage element is deleted last.
        for (int imeasurement = 0; imeasurement < measurements.Count; imeasurement++)
        {
            Schema schemaForValues = BuildSchemaForValues(imeasurement);
            EraseAllEntities(schemaForValues);
        }

        Schema schemaForElement = BuildSchemaForElement();
        EraseAllEntities(schemaForElement);

        Schema schemaForLoad = BuildSchemaForLoadCase();
        EraseAllEntities(schemaForLoad);

        Schema subSchema = BuildMesurementsSubSchema();
        EraseAllEntities(subSchema);

        if (resultsAccess != null)
        {
            Element dataStorage = resultsAccess.doc.GetElement(dataStorageId);
            // Only a DataStorage element is deleted. When the package lives on another element,
            // such as ProjectInfo, only its entities are removed.
            if (dataStorage is DataStorage)
            {
                resultsAccess.doc.Delete(dataStorageId);
            }
        }
    }

    /// <summary>
    /// Moves all field values from one entity to another
    /// </summary>
    /// <param name="oldEntity">Entity to be moved</param>
    /// <param name="newEntity">Entity newly created from the schema.</param>
internal void MoveFields(Entity oldEntity, Entity newEntity)
    {

        IList<Field> fields = oldEntity.Schema.ListFields();

        for (int iField = fields.Count, i = 0;  i < iField; i++)
        {
            Field field = fields[i];

            switch (field.ContainerType)
            {
                default:
                    // Any field kind other than int arrays, XYZ or Entity simples, and
                    // ElementId-to-Entity maps stops the migration. A schema that gains a new
                    // field kind needs a case here first.
                    throw new NotImplementedException("Unsupported container type while modifying package.");
                case ContainerType.Array:
                    if (field.ValueType == typeof(int))
                    {
                        newEntity.Set(field.FieldName, oldEntity.Get<IList<int>>(field));
                    }
                    else
                    {
                        throw new NotImplementedException("Unsupported field type while modifying package.");
                    }
                    break;
                case ContainerType.Simple:
                    if (field.ValueType == typeof(XYZ))
                    {
                        // XYZ fields are written with the custom unit on both get and set, so the
                        // coordinates carry over without unit conversion.
                        newEntity.Set(field.FieldName, oldEntity.Get<XYZ>(field, UnitTypeId.Custom), UnitTypeId.Custom);
                    }
                    else if (field.ValueType == typeof(Entity))
                    {
                        newEntity.Set(field.FieldName, oldEntity.Get<Entity>(field));
                    }
                    else
                    {
                        throw new NotImplementedException("Unsupported field type while modifying package.");
                    }
                    break;
                case ContainerType.Map:
                    var idtOld = oldEntity.Get<IDictionary<ElementId, Entity>>(field);
                    var idtNew = new Dictionary<ElementId, Entity>();
                    foreach (var kvp in idtOld)
                    {
                        var v = kvp.Value;
                        Entity dest = v;

                        //if v.SchemaGUID != newEntity.Schema.ListFields()[i].SubSchemaGUID => v are instances of old schema
                        if (v.SchemaGUID != newEntity.Schema.ListFields()[i].SubSchemaGUID)
                        {
                            // Map values built on an older sub-schema are copied field by field
                            // into a new entity of the sub-schema the new field expects. This
                            // recurses through nested maps, so the old and new schemas must list
                            // their fields in the same order for index i to match.
                            dest = new Entity(newEntity.Schema.ListFields()[i].SubSchemaGUID);
                            MoveFields(v, dest);
                        }
                        idtNew.Add(kvp.Key, dest);
                    }
                    newEntity.Set<IDictionary<ElementId, Entity>>(field.FieldName, idtNew);
                    break;
            } //switch
            // The old field is cleared only after its value has been copied, which frees the old
            // entity's data once it has moved to the new entity.
            oldEntity.Clear(field);
        }
    }


    /// <summary>
    /// Recreates schemas for elements in the passed list.
    /// </summary>
    /// <param name="allElements">A list of element Ids to recreate schemas for.</param>
    internal void RecreateSchemas(Dictionary<long, long> allElements)
    {
        var ebSchemaOld = BuildSchemaForElement();
        var lbSchemaOld = BuildSchemaForLoadCase();
        // Clearing both schema GUIDs makes the next BuildSchemaForElement build a fresh element
        // schema instead of returning the old one, so ebSchemaOld and ebSchemaNew differ. The old
        // schemas must be built before this point or they can no longer be reached.
        ElementPackageSchemaGuid = null;
        LoadsMapSchemaGuid = null;
        var ebSchemaNew = BuildSchemaForElement();

        foreach (KeyValuePair<long, long> kvp in allElements)
        {
            var el = resultsAccess.doc.GetElement(new ElementId(kvp.Key));
            if (el is null)
                continue;

            var entityOld = el.GetEntity(ebSchemaOld);
            if (entityOld != null && entityOld.IsValid())
            {
                Entity entityNew = new Entity(ebSchemaNew);
                MoveFields(entityOld, entityNew);
                el.SetEntity(entityNew);
            }
        }
    }

    /// <summary>
    /// Transfers the package to the Revit file for saving
    /// </summary>
    /// <param name="resultsTree">Calculated results</param>
    /// <param name="creationMode">Create/Modify/Unknown(if Unknown the mode is guessed)</param>
    /// <param name="resultsStatus">Status of the results, or null if not specified</param>
    internal void FlushToESStorage(Dictionary<long, Dictionary<long, ESData>> resultsTree, CreationMode creationMode, ResultsStatus? resultsStatus)
    {
        // Every target element is checked before anything is written, so a missing element throws
        // while the document is still untouched instead of leaving a package half saved.
        foreach (KeyValuePair<long, Dictionary<long, ESData>> kvp in resultsTree)
        {
            var element = resultsAccess.doc.GetElement(new ElementId(kvp.Key));

            if (element is null)
                throw new ArgumentException("Element of Id=" + kvp.Key.ToString(CultureInfo.InvariantCulture) + " does not longer exist in the structure.Probably it has been removed after the analysis was performed.");
        }

        // Handling for saving data in Extensible Storage
        // 1. Open existing or create new Data storage object - always single one
        // 2. Check if result package schema exists, create if not
        // 3. Check if schema for measurement exists
        // 4. Create new instance of result package schema
        // 5. Store all results in it and one entity for each measurement
        // 6. Check if schema for element entity exist - repeat 2.
        // 7. For each element
        // 8.      Create new instance of element entity entity
        // 9.      Create new instnce for each load case entity
        //10.      Store all results in it referencing corresponding measurement
        //11.      Write it to element extensible storage

        RevitDocumentsManager.EnableSave(resultsAccess.doc, true);
        Schema schemaForPackage = BuildAnalysisSchema();
        Element dataStorage = resultsAccess.doc.GetElement(dataStorageId);
        Entity entityPackage = null;
        // Both dictionaries are used as sets keyed by element id value, and the zero values mean
        // nothing. In update mode they start from the ids already stored, so elements and loads
        // from earlier flushes stay listed.
        var mapLoadIds = new Dictionary<long, long>();      //used for GetMap, ElementDependents, LoadCaseDependents
        var setElementIds = new Dictionary<long, long>();   //used for GetMap, GetLoads, ElementDependents
        switch (creationMode)
        {
            case CreationMode.modeCreate:
            case CreationMode.modeUnknown:
                {
                    entityPackage = new Entity(schemaForPackage);
                    break;
                }
            case CreationMode.modeUpdate:
                entityPackage = dataStorage.GetEntity(schemaForPackage);
                if ((entityPackage == null) || !entityPackage.IsValid())
                {
                    throw new ArgumentException("Package with GUID=" + guid.ToString() + " is not valid and cannot be updated.");
                }
                var oldElementsIds = entityPackage.Get<IList<ElementId>>(fieldElementsId);
                foreach (ElementId elemId in oldElementsIds)
                {
                    if (elemId != ElementId.InvalidElementId)
                    {
                        if (!setElementIds.ContainsKey(elemId.Value))
                        {
                            setElementIds.Add(elemId.Value, 0);
                        }
                    }
                }

                // also remember loads to check which of them are no longer used and delete its schemas,
                // however, this may be optional and implemented as a separated command, possibly when flushing package to the file
                var oldLoadIds = entityPackage.Get<IList<ElementId>>(fieldLoadsId);
                foreach (ElementId loadId in oldLoadIds)
                {
                    if (loadId != ElementId.InvalidElementId)
                    {
                        if (!mapLoadIds.ContainsKey(loadId.Value))
                        {
                            mapLoadIds.Add(loadId.Value, 0);
                        }
                    }
                }
                break;
        }

        // check - if dataStorageId no longer points to a valid DataStorage, create a new one,
        // this occurs when a different element from the previous one is selected in UI
        // select another package or element - if results hold by this package is
        // attached to a different element than results, create a new element
        if ((dataStorageId == ElementId.InvalidElementId) || dataStorage == null || dataStorage is ProjectInfo)
        {
            dataStorage = resultsAccess.CreateDataStorage(schemaForPackage);
            dataStorageId = dataStorage.Id;
        }
        // create entries for all structural elements

        foreach (KeyValuePair<long, Dictionary<long, ESData>> kvpElement in resultsTree)
        {
            if (!setElementIds.ContainsKey(kvpElement.Key))
            {
                setElementIds.Add(kvpElement.Key, 0);
            }
        }

        //The updating mode schema may be out of date from previous versions, in such a case new storage has to be created 
        if (creationMode == CreationMode.modeUpdate)
        {
            if (entityPackage != null && entityPackage.IsValid())
            {
                // A different measurement count means the stored element schema is out of date,
                // because a measurement was added, for example. In that case the element entities
                // are moved to a rebuilt schema before they are read through ebSchema below.
                var existingMeasures = entityPackage.Get<IList<Entity>>(fieldMeasurements);
                if (existingMeasures.Count != measurements.Count)
                    this.RecreateSchemas(setElementIds);
            }
        }

        Schema subSchemaMesurement = BuildMesurementsSubSchema();
        List<Entity> measurementEntities = new List<Entity>(measurements.Count);

        long estimatedAllocatedMemorySize = 0;
        // These schemas are built after RecreateSchemas, so in update mode they are the new ones
        // and the GetEntity calls below find the migrated entities.
        Schema ebSchema = BuildSchemaForElement();
        Schema lgSchema = BuildSchemaForLoadCase();

        foreach (KeyValuePair<long, Dictionary<long, ESData>> kvpElement in resultsTree)
        {
            estimatedAllocatedMemorySize += sizeof(int);
            var element = resultsAccess.doc.GetElement(new ElementId(kvpElement.Key));
            Entity elementEntity = null;
            if (creationMode == CreationMode.modeUpdate)
            {
                elementEntity = element.GetEntity(ebSchema);
            }

            //aux dictionary mapping LoadId to Entity
            var mapLgEntities = new Dictionary<ElementId, Entity>();
            if ((elementEntity == null) || !elementEntity.IsValid())
            {
                elementEntity = new Entity(ebSchema);
            }
            else if (creationMode == CreationMode.modeUpdate)
            {
                var map = elementEntity.Get<IDictionary<ElementId, Entity>>(fieldLoadCasesMap);
                if (map != null)
                {
                    mapLgEntities = new Dictionary<ElementId, Entity>(map);
                }
            }

            foreach (KeyValuePair<long, ESData> kvpLoadCase in kvpElement.Value)
            {
                estimatedAllocatedMemorySize += sizeof(int);

                var loadId = kvpLoadCase.Key;
                Entity lgEntity = null;
                // In update mode an existing load case entity is reused, so measurements not
                // present in resultsTree keep their earlier values on it.
                if (creationMode == CreationMode.modeUpdate && mapLgEntities.ContainsKey(new ElementId(kvpLoadCase.Key)))
                {
                    lgEntity = mapLgEntities[new ElementId(kvpLoadCase.Key)];
                }
                if ((lgEntity == null) || !lgEntity.IsValid())
                {
                    lgEntity = new Entity(lgSchema);
                }

                foreach (KeyValuePair<int, List<double>> kvpMeasure in kvpLoadCase.Value.data)
                {
                    // Each key is an index into measurements, so every measurement index in the
                    // data must already be defined. An index outside the list throws.
                    measurements[kvpMeasure.Key].HasResults = true;

                    Schema schemaForValues = BuildSchemaForValues(kvpMeasure.Key);
                    Field fieldMode = schemaForValues.GetField(fieldNameValuesMode);
                    Field fieldValues = schemaForValues.GetField(fieldNameValuesArray);

                    Entity valuesEntity = new Entity(schemaForValues);
                    estimatedAllocatedMemorySize += sizeof(int);

                    // if all values are 0.0, set flag mForceZero rather than storing big array of zeros
                    if (AllZeros(kvpMeasure.Value) && measurements[kvpMeasure.Key].ResultType != MeasurementResultType.Domain)
                    {
                        valuesEntity.Set<int>(fieldMode, (int)ResultsAccess.MeasurementValuesMode.mForceZero);
                    }
                    else
                    {
                        // The size estimate counts 8 bytes per double and 4 bytes per entity. For
                        // example, 1000 values add 8000 bytes, which is about 7 KB after the
                        // division by 1024 below.
                        estimatedAllocatedMemorySize += kvpMeasure.Value.Count * 8;
                        valuesEntity.Set<IList<double>>(fieldValues, kvpMeasure.Value, measurements[kvpMeasure.Key].DisplayUnitType);
                        valuesEntity.Set(fieldMode, (int)ResultsAccess.MeasurementValuesMode.mValues);
                    }
                    lgEntity.Set<Entity>(MeasurementDescriptionFieldName(kvpMeasure.Key), valuesEntity);
                } //result kvp

                lgEntity.Set<XYZ>(fieldNameDirectionX, kvpLoadCase.Value.directionX, UnitTypeId.Custom);
                lgEntity.Set<XYZ>(fieldNameDirectionZ, kvpLoadCase.Value.directionZ, UnitTypeId.Custom);

                // Static packages use the legacy layout, which has no line or reaction length
                // arrays. Writing those fields to that layout is skipped.
                var versionType = resultsPackageTypes == ResultsPackageTypes.Static ? ResultsAccess.StorageVersionType.LegacyStaticVersion : ResultsAccess.StorageVersionType.LatestVersion;

                //this is to keep backward compatibility with the legacy static result package version
                if (versionType == ResultsAccess.StorageVersionType.LatestVersion)
                {
                    lgEntity.Set<IList<int>>(fieldNameLinesLengths, kvpLoadCase.Value.loadsLengths);
                    lgEntity.Set<IList<int>>(fieldNameReacsLengths, kvpLoadCase.Value.reacsLengths);
                }
                //link load case information to element entity
                if (loadId != loadCaseIndependentId && !mapLoadIds.ContainsKey(kvpLoadCase.Key))
                {
                    mapLoadIds.Add(kvpLoadCase.Key, 0);
                }
                //check for in-updating LgEntity exist
                if (mapLgEntities.ContainsKey(new ElementId(kvpLoadCase.Key)))
                {
                    // The entry is removed and then added again, so it can be replaced without Add
                    // throwing on a duplicate key.
                    mapLgEntities.Remove(new ElementId(kvpLoadCase.Key));
                }
                if (loadId != loadCaseIndependentId)
                {
                    mapLgEntities.Add(new ElementId(kvpLoadCase.Key), lgEntity);
                }
                else
                { //this is load case independent results
                    elementEntity.Set<Entity>(fieldLoadCase, lgEntity);
                }
            }

            elementEntity.Set<IDictionary<ElementId, Entity>>(fieldLoadCasesMap, mapLgEntities);
            element.SetEntity(elementEntity);
        }

        // Converting bytes to KB truncates, and the +1 below makes each flush add at least 1 KB to
        // packageSize.
        estimatedAllocatedMemorySize /= 1024;

        packageSize += (Int32)estimatedAllocatedMemorySize + 1;

        //prepare list of MeasurementDescription to be passed into the package entity
        for (int iDescription = 0; iDescription < measurements.Count; ++iDescription)
        {
            Entity measurementEntity = new Entity(subSchemaMesurement);
            measurementEntity.Set<string>(fieldNameMeasurementName, measurements[iDescription].Name);
            measurementEntity.Set<string>(fieldNameUnitType, measurements[iDescription].DisplayUnitType.TypeId);
            measurementEntity.Set<string>(fieldNameUnit, measurements[iDescription].UnitType.TypeId);
            measurementEntity.Set<Guid>(fieldNameMeasurementGuid, new Guid(measurements[iDescription].GetSchemaGuid()));
            measurementEntity.Set<int>(fieldNameResultType, (int)measurements[iDescription].ResultType);
            measurementEntity.Set<int>(fieldNameDependencyType, (int)measurements[iDescription].DependencyType);
            measurementEntity.Set<bool>(fieldNameHasResults, measurements[iDescription].hasResults);
            measurementEntities.Add(measurementEntity);
        }

        elements.Clear();
        foreach (KeyValuePair<long, long> kvpElementId in setElementIds)
        {
            elements.Add(new ElementId(kvpElementId.Key));
        }
        loads.Clear();
        foreach (KeyValuePair<long, long> kvpLoadId in mapLoadIds)
        {
            loads.Add(new ElementId(kvpLoadId.Key));
        }

        // Identity fields such as the name, GUIDs, password and type are written only when a
        // package is created. An update keeps the values already stored on the entity.
        if (creationMode != CreationMode.modeUpdate)
        {
            entityPackage.Set<String>(fieldGuid, ResultsPackageSchemaGuid);
            entityPackage.Set<string>(fieldNameName, name is null ? "" : name);
            entityPackage.Set<string>(fieldNameCreationTime, creationTime.ToString(CultureInfo.InvariantCulture));
            entityPackage.Set<ElementId>(fieldNamePhaseId, phaseId);
            entityPackage.Set<ElementId>(fieldNameDesignOptionId, designOptionId);
            entityPackage.Set<Guid>(fieldNameMeasurementsGuid, new Guid(MeasurementDescriptionSchemaGuid));
            entityPackage.Set<Guid>(fieldNamePackageGuid, guid);
            entityPackage.Set<String>(fieldNamePass, password is null ? "" : password);
            entityPackage.Set<Int32>(fieldNameResultsPackageType, (Int32)resultsPackageTypes);

            //a new package without a given result status is set to interim
            if (null == resultsStatus)
            {
                entityPackage.Set<Int32>(fieldNameResultsStatus, (Int32)ResultsStatus.Interim);
            }
        }

        entityPackage.Set<Guid>(fieldNameModelId, modelId);
        entityPackage.Set<string>(fieldNameVendorId, vendorId is null ? "" : vendorId);
        entityPackage.Set<string>(fieldNameVendorDescription, vendorDescription is null ? "" : vendorDescription);
        entityPackage.Set<string>(fieldNameModelName, modelName is null ? "" : modelName);
        entityPackage.Set<string>(fieldNameModelInfo, modelInfo is null ? "" : modelInfo);
        entityPackage.Set<string>(fieldNameAnalysisInfo, analysisInfo is null ? "" : analysisInfo);
        entityPackage.Set<string>(fieldNameProviderName, providerName is null ? "" : providerName);
        entityPackage.Set<string>(fieldNameAnalysisName, analysisName is null ? "" : analysisName);
        entityPackage.Set<string>(fieldNameDescription, description is null ? "" : description);

        //giving preference to the passed resultsStatus in case its not null, meaning not unknown
        if (null != resultsStatus)
        {
            entityPackage.Set<Int32>(fieldNameResultsStatus, (Int32)resultsStatus.Value);

            // The storage id is recorded so the status set here is not changed again elsewhere.
            // The check on ContainsKey keeps Add from throwing on a repeated flush.
            if (null != ResultsBuilderApplication.theResultsBuilderApplication && !ResultsBuilderApplication.skipModificationOfStatus.ContainsKey(dataStorageId))
            {
                ResultsBuilderApplication.skipModificationOfStatus.Add(dataStorageId, true);
            }
        }
        entityPackage.Set<Guid>(fieldNameResultsGuid, new Guid(ElementPackageSchemaGuid));
        entityPackage.Set<Guid>(fieldNameLoadsGuid, new Guid(LoadsMapSchemaGuid));
        entityPackage.Set<IList<ElementId>>(fieldElementsId, elements);
        entityPackage.Set<IList<ElementId>>(fieldLoadsId, loads);
        entityPackage.Set<IList<Entity>>(fieldMeasurements, measurementEntities);
        entityPackage.Set<Int32>(fieldNamePackageSize, packageSize);
        dataStorage.SetEntity(entityPackage);

        // reset measurement descriptions and their helper bool flags hasResults
        measurements = new List<MeasurementDescription>();

        // modeUnknown raises neither the added event nor the modified event.
        if (creationMode == CreationMode.modeCreate)
        {
            resultsAccess.RaisePackagesAdded(new List<Guid> { this.guid });
        }
        if (creationMode == CreationMode.modeUpdate)
        {
            resultsAccess.RaisePackagesModified(new List<Guid> { this.guid });
        }
        this.state = State.NotLoaded;
    }



    internal int FindMeasurementIndex(string name, MeasurementResultType measurementResultType)
    {
        // A package that has not been loaded yet is read from storage first, so the lookups below
        // see the stored measurements.
        if (this.state == State.NotLoaded)
        {
            this.LoadFromESStorage();
        }
        for (int index = 0; index < measurements.Count; index++)
        {
            var md = measurements[index];
            if (md.Name == name && md.ResultType == measurementResultType)
                return index;
        }
        return -1;
    }

    /// <summary>
    /// Find measurement index and throw exception if not exists.
    /// </summary>
    internal int GetMeasurementIndex(string name, MeasurementResultType measurementResultType)
    {
        int index = FindMeasurementIndex(name, measurementResultType);
        if (index < 0)
            throw new System.ArgumentException("Mesurement of name '" + name + "' and type '" + measurementResultType.ToString() + "' is not defined.");
        return index;
    }

    /// <summary>
    /// Find measurement index for measurement of any result type
    /// </summary>
    /// <remarks>
    /// We cannot know result type from the name of the measurement, 
    /// only from the <c>MeasurementDescription</c> record, where
    /// both are stored.
    /// </remarks>
    internal int FindMeasurementIndex(string name)
    {
        if (this.state == State.NotLoaded)
        {
            this.LoadFromESStorage();
        }
        for (int index = 0; index < measurements.Count; index++)
        {
            var md = measurements[index];
            if (md.Name == name)
                return index;
        }
        return -1;
    }

    /// <summary>
    /// Sets result status to <c>null</c> to unspecified (0), <c>interim</c> (1) or <c>final</c> (2)
    /// </summary>
    /// <param name="value"></param>
    internal void SetResultsStatus(ResultsStatus value)
    {
        if (state == State.NotLoaded)
            LoadFromESStorage();
        if (dataStorageId != ElementId.InvalidElementId)
        {
            Element dataStorage = resultsAccess.doc.GetElement(dataStorageId);
            if (dataStorage != null)
            {
                Schema analysisSchema = BuildAnalysisSchema();
                int version = ResultsAccess.ParseExtensibleStorageVersion(analysisSchema);
                // Storage versions below 5 have no results status field, so for them this call
                // does nothing.
                if (version >= 5)
                {
                    Entity entityPackage = dataStorage.GetEntity(analysisSchema);
                    // entityPackage is used without a null check, so the package must already hold
                    // an entity of this schema.
                    if (entityPackage.IsValid())
                    {
                        entityPackage.Set<Int32>(fieldNameResultsStatus, (Int32)value);
                        dataStorage.SetEntity(entityPackage);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Create <c>LineGraphParameters</c> with default values and call GetLineGraphs for it.
    /// </summary>
    /// <param name="elementIds">List of Ids of elements</param>
    /// <param name="loadCases">List of Ids of load cases</param>
    /// <param name="resultsTypes">List of result types</param>
    /// <returns>List of built line graphs</returns>
    public IList<LineGraph> GetLineGraphs(ICollection<ElementId> elementIds, ICollection<ElementId> loadCases, ICollection<LinearResultType> resultsTypes)
    {
        return GetLineGraphs(elementIds, loadCases, resultsTypes, new LineGraphParameters());
    }

    /// <summary>
    /// Get Min and Max values of line graph envelopes of results for elements.
    /// </summary>
    /// <param name="loadCases">List of Ids of load cases</param>
    /// <param name="resultsTypes_">List of result types, matched to the measurement descriptions by name</param>
    /// <param name="min">Minimum envelope result value</param>
    /// <param name="max">Maximum envelope result value</param>
    /// <returns>Indication if results are ok</returns>
    public bool GetLineGraphsExtremes(ICollection<ElementId> loadCases, ICollection<LinearResultType> resultsTypes_, out double min, out double max)
    {
        // select those LinearResultTypes, that have result type measurement type "Bar"
        // and separately those of type "VectorBar"
        List<LinearResultType> resultsTypesBar = new List<LinearResultType>();
        List<LinearResultType> resultTypesVectorBar = new List<LinearResultType>();
        foreach (var resultsType in resultsTypes_)
        {
            // Result types are matched to measurements by their enum name. Types without a
            // matching Bar or VectorBar measurement are left out.
            var i = FindMeasurementIndex(resultsType.ToString());
            if (i >= 0 && i < measurements.Count)
            {
                if (measurements[i].ResultType == MeasurementResultType.Bar)
                {
                    resultsTypesBar.Add(resultsType);
                }
                else if (measurements[i].ResultType == MeasurementResultType.VectorBar)
                {
                    resultTypesVectorBar.Add(resultsType);
                }
            }
        }
        min = 0;
        max = 0;

        bool is_any_found_at_all = false;

        // Envelopes are always taken over all elements of the package.
        var envelopes = GetLineGraphsEnvelopes(elements, loadCases, resultsTypesBar);
        var nEnvelopes = envelopes.Count;
        if (nEnvelopes > 0)
        {
            max = envelopes[0].GetTopMaxValue();
            min = envelopes[0].GetBottomMinValue();
            for (int i = 1; i < nEnvelopes; i++)
            {
                max = Math.Max(max, envelopes[i].GetTopMaxValue());
                min = Math.Min(min, envelopes[i].GetBottomMinValue());
            }
            is_any_found_at_all = true;
        }

        // The extremes for vector bar results are merged with those for bar results. When only
        // vector bar results exist, the first envelope sets the start values.
        var envelopesVB = GetBarNodeResultsEnvelopes(elements, loadCases, resultTypesVectorBar);
        nEnvelopes = envelopesVB.Count;
        if (nEnvelopes > 0)
        {
            max = is_any_found_at_all ? Math.Max(max, envelopesVB[0].MaxValue) : envelopesVB[0].MaxValue;
            min = is_any_found_at_all ? Math.Min(min, envelopesVB[0].MinValue) : envelopesVB[0].MinValue;
            is_any_found_at_all = true;
            for (int i = 1; i < nEnvelopes; i++)
            {
                max = Math.Max(max, envelopesVB[i].MaxValue);
                min = Math.Min(min, envelopesVB[i].MinValue);
            }

        }

        return is_any_found_at_all;
    }

    public bool GetBarNodeResultsExtremes(ICollection<ElementId> loadCases, ICollection<LinearResultType> resultsTypes, out double min, out double max)
    {
        IList<BarNodeResultEnvelope> envelopes = GetBarNodeResultsEnvelopes(elements, loadCases, resultsTypes);
        // When there are no envelopes, min and max are 0 and the method returns false.
        min = 0;
        max = 0;
        int nEnvelopes = envelopes.Count;
        if (nEnvelopes > 0)
        {
            max = envelopes[0].MaxValue;
            min = envelopes[0].MinValue;
            for (int i = 1; i < nEnvelopes; i++)
            {
                max = Math.Max(max, envelopes[i].MaxValue);
                min = Math.Min(min, envelopes[i].MinValue);
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// Combine over load cases
    /// </summary>
    /// <param name="loadCases">Not used; results are read for all elements of the package</param>
    /// <param name="resultsReactionTypes">List of load cases and combinations to combine</param>
    /// <param name="resultsTypes">List of result types</param>
    /// <returns>Node results envelopes</returns>
    public IList<BarNodeResultEnvelope> GetBarNodeResultsEnvelopes(ICollection<ElementId> loadCases, ICollection<ElementId> resultsReactionTypes, ICollection<LinearResultType> resultsTypes)
    {
        Dictionary<ElementId, ResultsPackage.EnvelopeCoefficients> map;
        // DecompositeListOfLoadCasesForEnvelopes gives each case a min and a max coefficient. Only
        // the cases in that map are queried, so the lookup of map[nodeResult.LoadId] finds every
        // result.
        this.DecompositeListOfLoadCasesForEnvelopes(resultsReactionTypes, out map);

        Dictionary<ElementId, Dictionary<double, BarNodeResultEnvelope>> mapEnvelopes = new Dictionary<ElementId, Dictionary<double, BarNodeResultEnvelope>>();
        var nodeResults = GetBarNodeResults(elements, map.Keys, resultsTypes);

        foreach (var nodeResult in nodeResults)
        {
            EnvelopeCoefficients coef = map[nodeResult.LoadId];
            if (!mapEnvelopes.ContainsKey(nodeResult.ElementId))
            {   // new entry in the map
                // The first result for an element starts its envelope with min as both bounds. The
                // max product is added only when the two coefficients differ. For example, a value
                // of 10 with coefficients 1 and 1.5 gives a range of 10 to 15.
                double min = nodeResult.Value * coef.min;
                mapEnvelopes.Add(nodeResult.ElementId, new Dictionary<double, BarNodeResultEnvelope>());
                BarNodeResultEnvelope m = new BarNodeResultEnvelope(nodeResult.ElementId, nodeResult.LoadId, nodeResult.X, min, min,nodeResult.ResultType);
                if (coef.max != coef.min)
                {
                    double max = nodeResult.Value * coef.max;
                    m.AddComponenet(max);
                }
                mapEnvelopes[nodeResult.ElementId].Add(nodeResult.X, m);
            }
            else
            {
                double value = nodeResult.Value * coef.min;
                // Envelopes are keyed by element and by position X along the bar, so results at
                // the same X from different load cases are merged into one envelope.
                double key = nodeResult.X;
                BarNodeResultEnvelope envelope;
                bool alreadyInMap = mapEnvelopes[nodeResult.ElementId].ContainsKey(key);
                if (alreadyInMap)
                {
                    envelope = mapEnvelopes[nodeResult.ElementId][key];
                }
                else
                {
                    envelope = new BarNodeResultEnvelope(nodeResult.ElementId, nodeResult.LoadId, nodeResult.X, value, value,nodeResult.ResultType);
                }

                envelope.AddComponenet(value);
                if (coef.max != coef.min)
                {
                    double max = nodeResult.Value * coef.max;
                    envelope.AddComponenet(max);
                }
                if (!alreadyInMap)
                {
                    mapEnvelopes[nodeResult.ElementId].Add(key, envelope);
                }
            }

        }

        List<BarNodeResultEnvelope> result = new List<BarNodeResultEnvelope>();
        foreach (var item in mapEnvelopes.Values)
        {
            result.AddRange(item.Values);
        }
        return result;
    }

    /// <summary>
    /// Find case of given name and returns its ElementId. 
    /// </summary>
    private ElementId FindCaseByName(String name, Dictionary<string, ElementId> mapCaseName2ElementId)
    {
        // Names are cached in the caller's dictionary, so later lookups of the same name skip
        // scanning the document.
        if (mapCaseName2ElementId.ContainsKey(name))
        {
            return mapCaseName2ElementId[name];
        }

        // Load cases are searched before load combinations, so when both have the same name the
        // load case is returned.
        FilteredElementCollector collector = new FilteredElementCollector(resultsAccess.doc);
        collector = collector.OfClass(typeof(LoadCase));
        foreach (Element element in collector)
        {
            if ((element as LoadCase).Name == name)
            {
                mapCaseName2ElementId[name] = element.Id;
                return element.Id;
            }
        }

        collector = new FilteredElementCollector(resultsAccess.doc);
        collector = collector.OfClass(typeof(LoadCombination));
        foreach (Element element in collector)
        {
            if ((element as LoadCombination).Name == name)
            {
                mapCaseName2ElementId[name] = element.Id;
                return element.Id;
            }
        }
        // When no case or combination has this name, InvalidElementId is returned and nothing is
        // cached for the name.
        return ElementId.InvalidElementId;
    }

    }
}

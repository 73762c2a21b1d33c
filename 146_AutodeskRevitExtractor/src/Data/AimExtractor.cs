/*
 * Exports a Revit document into an AIM model. Export sets up an AimExporter, gets or creates the
 * model container, builds an AimParameterManager, preloads its parameter type ids, passes the
 * document to ExportRevitDocumentToAimModel and commits the result as a snapshot. Each element
 * becomes an AimEntity whose id combines the model id with the hexadecimal element id.
 * ExportToAimEntity fills the entity from exported parameters, and AddAimEntityProperties adds
 * fixed built-in keys. Existing entity ids are updated, new ones are created, and ids left
 * unmatched are deleted; errContext is rewritten before each stage so a caller catching an
 * exception can see where the export stopped.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Web;
using Newtonsoft.Json;
using log4net;
using Autodesk.ExtractorUtility;
using Autodesk.Revit.DB;
using RevitExtractor.Interop;
using RevitExtractor.Utility;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.ComponentModel.Composition.Primitives;
using System;

namespace Autodesk.RevitExtractor.Data
{

    // There is a dependency on AECDataSDK_shared.dll, which is located in the folder of the entry assembly.
    // Its file version is reported together with the version of the entry assembly.
    internal partial class AimExtractor
    {
        /// <summary>
        /// The hub, project, model, permission context, version and user ids are passed unchanged
        /// to the AIM exporter calls in Export, and _modelId also prefixes every generated entity
        /// id.
        /// </summary>
        private readonly string _hubId;
        private readonly string _projectId;
        private readonly string _modelId;
        private readonly string _permissionContext;
        private readonly string _versionId;
        private readonly string _userId;
        private readonly ComposablePartCatalog _catalog;
        private readonly CompositionContainer _container;
        private readonly ISplunkLogger _logger;
        /// <summary>
        /// Selects the AIM environment for the AimExporter built in Export.
        /// </summary>
        private readonly EnvironmentCode _envCode;
        private readonly ILog _log;

        /// <summary>
        /// Assigned partway through Export and then read by ExportToAimEntity for every element, so
        /// the element-level methods depend on Export having reached that step.
        /// </summary>
        private AimParameterManager _parameterManager;
        /// <summary>
        /// LogFailedParamInfo appends an element id here once for each built-in property that
        /// fails, so the same id can appear several times.
        /// </summary>
        private List<long> _failedElementInfo;

        // Keep this consistent with the native module name
        private static readonly string AimSdkAssemblyName = "AECDataSDK_shared.dll";

        // Data source reference ids as constants
        public static readonly string RevitCategoryTypeId = "autodesk.revit.parameter:parameter.category-1.0.0";
        public static readonly string RevitFamilyNameTypeId = "autodesk.revit.parameter:parameter.elemFamilyName-1.0.0";
        public static readonly string RevitElementNameTypeId = "autodesk.revit.parameter:parameter.elemName-1.0.0";
        public static readonly string RevitElementContextTypeId = "autodesk.revit.parameter:parameter.elementContext-1.0.0";

        // Aim Element built-in Parameters
        public static readonly string RevitExternalIdTypeId = "autodesk.revit.parameter:externalId-1.0.0";
        /// <summary>
        /// Key for the numeric Revit element id, stored as a long, unlike the entity id, which
        /// holds the same value in hexadecimal.
        /// </summary>
        public static readonly string RevitElementId = "autodesk.revit.parameter:revitElementId-1.0.0";

        public List<long> FailedElementInfo
        {
            // Returns the list object itself, so callers see entries added later during the
            // export.
            get { return _failedElementInfo; }
        }

        public String HubId { get { return _hubId; } }
        public String ModelId { get { return _modelId; } }

        /// <summary>
        /// Occurs when progress is changed
        /// </summary>
        public event EventHandler<ProgressEventArgs> ProgressChanged;

        /// <summary>
        /// Occurs when model is created
        /// </summary>
        public event EventHandler ModelCreated;

        /// <summary>
        /// Occurs when parameters are registered
        /// </summary>
        public event EventHandler<RvtModelParamMetrics> ParameterRegistered;

        /// <summary>
        /// Runs the chained constructor first and then validates and stores the logger, which
        /// Export hands to the AimExporter and which the token provider options carry.
        /// </summary>
        public AimExtractor(ISplunkLogger logger, string hubId, string projectId, string modelId, EnvironmentCode envCode, string permissionContext, string versionId, string userId) : this(hubId, projectId, modelId, envCode, permissionContext, versionId, userId)
        {
            Check.IsNotNull(logger, "logger");
            _logger = logger;
        }

        /// <summary>
        /// MEF export: every read builds a new options object from the current worker environment
        /// credentials, OAuth base URL and the AIM token scope.
        /// </summary>
        [Export]
        public ForgeOAuth2TokenProviderOptions TokenProviderOptions
        {
            get
            {
                return new ForgeOAuth2TokenProviderOptions
                {
                    BaseUrl = Config.ForgeOAuthBaseUrl(WorkerEnvironment.CurrentEnvironmentCode),
                    ClientId = WorkerEnvironment.CredentialKey,
                    ClientSecret = WorkerEnvironment.CredentialSecret,
                    ClientSecretFallback = WorkerEnvironment.CredentialSecretFallback,
                    Scope = ExtractorConstants.AimTokenScope,
                    SplunkLogger = _logger,
                };
            }
        }

        /// <summary>
        /// Filled by _container.ComposeParts(this) in Export; Export checks it afterwards because
        /// the AimExporter needs it.
        /// </summary>
        [Import]
        public IForgeOAuth2TokenProvider TokenProvider { get; set; }

        public AimReport Export(Document document, ref string errContext)
        {
            // Also validated again when ExportRevitDocumentToAimModel receives it.
            Check.IsNotNull(document, "document");

            // Make this.TokenProvider valid if this class is not created in widget
            _container.ComposeParts(this);
            // Fails the export before any report or AIM call is made if composition produced no
            // token provider.
            Check.IsNotNull(this.TokenProvider, nameof(this.TokenProvider));

            // Success stays false unless every stage up to the commit completes; ModelId is later
            // replaced with the model's ContainerId.
            var report = new AimReport
            {
                Success = false,
                ProjectId = _projectId,
                ModelId = _modelId
            };

            var rptMetrics = new AimExportMetrics();
            report.AimExportMetrics = rptMetrics;

            // Starting
            var entryAssembly = System.Reflection.Assembly.GetEntryAssembly();
            var entryAssemblyName = entryAssembly.GetName();
            // The SDK file is looked up beside the entry assembly, so a missing entry assembly or
            // SDK file affects this step before any AIM work starts.
            var aimAssemblyPath = Path.Combine(Path.GetDirectoryName(entryAssembly.Location), AimSdkAssemblyName);
            var aimAssemblyInfo = FileVersionInfo.GetVersionInfo(aimAssemblyPath);
            // Produces "EntryName EntryVersion/SdkFileName SdkFileVersion", which appears in the
            // start message and is passed to Commit.
            var aimSdkVerison = $"{entryAssemblyName.Name} {entryAssemblyName.Version}/{Path.GetFileName(aimAssemblyInfo.FileName)} {aimAssemblyInfo.FileVersion}";

            // Progress rises 0, 5, 15, 20, 70 and is then set to 100 after the commit.
            var progress = 0;
            ProgressChanged?.Invoke(this, new ProgressEventArgs
            {
                Message = $"Start AIM Exporting with {aimSdkVerison}",
                Progress = progress
            });

            // Stopwatch is used to report how long each stage takes to handle.
            var sw = Stopwatch.StartNew();

            AimExporter exporter = new AimExporter(_envCode, TokenProvider, _logger, Config.AimLogLevel);
            // The using block disposes the exporter even when a stage throws and the exception
            // reaches the caller.
            using (exporter)
            {
                #region Initialize AIM exporter

                sw.Restart();

                // errContext is a ref parameter, so the caller still holds the last stage label if
                // an exception escapes.
                errContext = "Initializing exporter";

                exporter.Initialize(_hubId, _versionId, _userId);

                sw.Stop();

                rptMetrics.InitializeTime = sw.Elapsed;
                // CollectionId is read only after Initialize has run.
                report.CollectionId = exporter.CollectionId;

                progress = progress + 5;
                ProgressChanged?.Invoke(this, new ProgressEventArgs
                {
                    Message = $"Initialized AIM exporter for hub {_hubId} and with version {_versionId} in {rptMetrics.InitializeTime}.",
                    Progress = progress
                });

                #endregion

                #region Connect to AIM Model service and Parameter service.
                sw.Restart();
                // Chooses between creating the container and fetching it; ModelCreated is raised
                // only in the creating case.
                bool modelExist = exporter.ModelExists(_modelId);
                rptMetrics.IsNewModel = !modelExist;
                AimModel model = null;
                if (!modelExist)
                {
                    model = exporter.CreateModel(_projectId, _modelId, _permissionContext);
                    ModelCreated?.Invoke(this, null);
                }
                else
                {
                    model = exporter.GetModel(_modelId);
                }
                // The report carries the container id returned by the service rather than the
                // requested _modelId.
                report.ModelId = model.ContainerId;

                errContext = "Model is ready.";
                sw.Stop();

                rptMetrics.ConnectToModelTime = sw.Elapsed;
                progress = progress + 10;
                ProgressChanged?.Invoke(this, new ProgressEventArgs
                {
                    Message = $"{(modelExist ? "Retrieved" : "Created")} AIM model container {_modelId} for project {_projectId} in {rptMetrics.ConnectToModelTime} with permission context: {_permissionContext}.",
                    Progress = progress
                });

                errContext = "Creating AimParameterManager";

                // The parameter manager needs the exporter's parameter service wrapper, so it can
                // only be built after Initialize; its counts feed the progress message and the
                // metrics below.
                _parameterManager = new AimParameterManager(exporter.GetParameterServiceAimWrapper(_userId, _hubId), document, _modelId);

                errContext = "Created AimParameterManager";

                // prepare parameters that will use in this report
                var typeIds = _parameterManager.GetAllParameterTypeIds();

                // Preload previously declared schemes in order to check against newly registered RVT parameters.
                errContext = nameof(exporter.Preload);
                // A false result leaves errContext as "Preload" and the export continues.
                if (exporter.Preload(typeIds))
                {
                    errContext = $"{nameof(exporter.Preload)}: preloadedSchemeCount = {typeIds.Count}";
                }

                #endregion

                sw.Stop();

                progress = progress + 5;
                ProgressChanged?.Invoke(this, new ProgressEventArgs
                {
                    Message = $"Initailized AIM model with {_parameterManager.CountUniqueBuiltin} unique built-in, {_parameterManager.CountForge} user created in Forge Parameter, and {_parameterManager.CountLocal} user created in local RVT parameter, and newly registered {_parameterManager.CountRegistered} parameters in Revit model in {sw.Elapsed}, parameter typeIds: {typeIds.Count}",
                    Progress = progress
                });

                // Copies the parameter manager's counters and registration time so
                // ParameterRegistered listeners and the report get the same snapshot.
                rptMetrics.RvtParamMetrics = new RvtModelParamMetrics
                {
                    UniqueBuiltinParamsCount = _parameterManager.CountUniqueBuiltin,
                    CustomLocalParamsCount = _parameterManager.CountLocal,
                    CustomForgeParamsCount = _parameterManager.CountForge,
                    NewlyRegisteredParamsCount = _parameterManager.CountRegistered,
                    ErrorRegisteredParamsCount = _parameterManager.CountErrorRegistered,
                    DuplicatedInHubParamsCount = _parameterManager.CountDuplicated,
                    RegisterParamTime = _parameterManager.TimeToRegisterNewParams
                };

                ParameterRegistered?.Invoke(this, rptMetrics.RvtParamMetrics);


                #region Export data to AIM model service.
                sw.Restart();

                try
                {
                    // ExportRevitDocumentToAimModel keeps updating errContext for each element, so
                    // on failure it names the element being handled.
                    rptMetrics.RvtMetrics = ExportRevitDocumentToAimModel(document, model, ref errContext);
                }
                catch (System.Exception)
                {
                    // If the model has error messages, then the exception is likely thrown by aecmodeldata :)
                    errContext = $"{errContext} Last Message from model:{model.LastMessage}";
                    // The model's last message is appended to errContext and the original
                    // exception is rethrown unchanged.
                    throw;
                }

                sw.Stop();

                rptMetrics.ExtractDataTime = sw.Elapsed;
                progress = progress + 50;
                ProgressChanged?.Invoke(this, new ProgressEventArgs
                {
                    Message = $"Exported {rptMetrics.RvtMetrics.ExportedElemCount} elements (with {rptMetrics.RvtMetrics.CreatedElemCount} created, {rptMetrics.RvtMetrics.UpdatedElemCount} updated and {rptMetrics.RvtMetrics.DeletedElemCount} deleted),  {rptMetrics.RvtMetrics.ExportedParamCount} parameters, {rptMetrics.RvtMetrics.ExportedPropertyCount} properties and  {rptMetrics.RvtMetrics.ExportedReferenceCount} references in {rptMetrics.ExtractDataTime}.",
                    Progress = progress
                });
                #endregion

                #region Commit changes to AIM service.
                sw.Restart();
                // The snapshot id is stored before Success is set, so a throwing Commit leaves
                // Success false.
                report.SnapshotId = exporter.Commit(aimSdkVerison);
                sw.Stop();
                rptMetrics.UploadToAimTime = sw.Elapsed;

                report.Success = true;

                var result = $"Committed {rptMetrics.RvtMetrics.ExportedElemCount} elements successfully into AIM snapshot {report.SnapshotId} in {rptMetrics.UploadToAimTime}.";
                _log.Info(result);
                // The final progress event carries this second message, not the commit summary
                // logged just before it.
                result = $"The model has {_parameterManager.CountToRegister} user locally defined parameters, while {_parameterManager.CountRegistered} of them are registered.";
                _log.Info(result);

                progress = 100;
                ProgressChanged?.Invoke(this, new ProgressEventArgs
                {
                    Message = result,
                    Progress = progress
                });
                #endregion
            }

            return report;
        }

        // Retrieve parameters from either the parameters list or the properties list or the reference list for debug purpose
        // Parameters are sorted in non-deterministic order. Reorder them to match with the order in Parameter service
        private List<Parameter> GetRealExportedParameter(List<Parameter> parameterList, Dictionary<string, object> properties, Dictionary<string, AimReference> reference)
        {
            // Keeps a parameter if its type id is a property key, or if the id rewritten by
            // AimHelper.OverrideReferenceParameterSchemaId is a reference key; all other
            // parameters are dropped and input order is kept.
            List<Parameter> realParameterList = new List<Parameter>();
            foreach (Parameter parameter in parameterList)
            {
                // Parameter in the properties list
                if (properties.ContainsKey(parameter.GetTypeId().TypeId))
                {
                    realParameterList.Add(parameter);
                    continue;
                }
                // Parameter in the references, the Id needs to be overridden
                else
                {
                    // Reference entries are stored under the rewritten schema id, so the raw type
                    // id alone would not match them.
                    var oldId = parameter.GetTypeId().TypeId;
                    var newId = AimHelper.OverrideReferenceParameterSchemaId(oldId);
                    if (reference.ContainsKey(newId))
                    {
                        realParameterList.Add(parameter);
                        continue;
                    }
                }
            }

            return realParameterList;
        }

        /// <summary>
        /// Walks every element that passes the category-exclusion filter, turns each into an
        /// entity, creates or updates it in the model, then deletes model entities with no matching
        /// element and returns the counts.
        /// </summary>
        private RvtModelExportMetrics ExportRevitDocumentToAimModel(Document doc, AimModel model, ref string errContext)
        {
            Check.IsNotNull(doc, nameof(doc));
            Check.IsNotNull(model, nameof(model));

            // Starts as the ids already in the model; each exported entity id is removed, so what
            // remains at the end belongs to elements no longer present.
            var entityIds = model.EntityIds;

            long createdElemCount = 0, updatedElemCount = 0, exportedElemCount = 0, exportedPropCount = 0, exportedParamCount = 0, exportedRefCount = 0;

            // Get all elements except those of the excluded categories
            var allElements = new FilteredElementCollector(doc).WherePasses(RevitExtractorElementFilter.FilterForElementsExcludingCategories).Cast<Element>().ToList();
            // Used only to decide whether a JSON dump gets a trailing comma, so the last element's
            // record closes the array cleanly.
            var lastElement = allElements.Last();

            // When Config.AimDataToLocalJson is false the dumper writes nothing, and Dump and
            // Dispose do nothing.
            using (var jsonData = new JsonDataDumper(Config.AimDataToLocalJson, "EntityDump"))
            {
                foreach (var element in allElements)
                {
                    if (element is null)
                    {
                        continue;
                    }

                    var entity = new AimEntity
                    {
                        Id = GenerateAimEntityId(_modelId, element.Id.Value),
                        Properties = new Dictionary<string, object>(),
                        References = new Dictionary<string, AimReference>()
                    };

                    errContext = $"Start exporting element: {element.Id}.";
                    // A separate dumper is opened for each element; it writes only when dumping is
                    // enabled and the element had failed custom parameters.
                    using (JsonDataDumper jsonDataCustomParam = new JsonDataDumper(Config.AimDataToLocalJson, "FailedCustomParameterDump"))
                    {
                        FailedCustomParameterDump dump = new FailedCustomParameterDump();
                        ExportToAimEntity(doc, element, entity, dump);

                        if (Config.AimDataToLocalJson && dump.CustomParameterIds.Count != 0)
                        {
                            jsonDataCustomParam.Dump(dump, element != lastElement);
                        }
                    }

                    errContext = $"Exported parameters in palette for element: {element.Id}.";

                    // Taken after ExportToAimEntity and before AddAimEntityProperties, so it
                    // counts palette-parameter properties only; references are not included.
                    var paramCount = entity.Properties.Count;

                    AddAimEntityProperties(element, entity);

                    errContext = $"Exported special properties for element: {element.Id}.";

                    jsonData.Dump(entity, element != lastElement);

                    // Matching relies on ids being deterministic, so an element exported again
                    // yields the same id and is updated instead of duplicated.
                    if (entityIds.Contains(entity.Id))
                    {
                        errContext = $"Updating entity for element: {element.Id}.";
                        model.UpdateEntity(entity);
                        updatedElemCount = updatedElemCount + 1;
                    }
                    else
                    {
                        errContext = $"Creating entity for element: {element.Id}.";
                        model.CreateEntity(entity);
                        createdElemCount = createdElemCount + 1;
                    }

                    entityIds.Remove(entity.Id);
                    exportedElemCount = exportedElemCount + 1;

                    exportedParamCount = exportedParamCount + paramCount;
                    // Counts only the keys added by AddAimEntityProperties: with 12 palette
                    // properties and 18 after the built-in keys, 6 are added.
                    exportedPropCount = exportedPropCount + entity.Properties.Count - paramCount;
                    exportedRefCount = exportedRefCount + entity.References.Count;

                    // Writes a log line every 1000 elements, at 1000, 2000 and so on.
                    if (exportedElemCount % 1000 == 0)
                    {
                        _log.InfoFormat("Exported {0} elements to AIM", exportedElemCount);
                    }
                }
                // Runs after the loop, so only entities unmatched by every element are deleted.
                if (entityIds.Count > 0)
                {
                    errContext = $"Deleting {entityIds.Count} entities.";
                    model.DeleteEntities(entityIds);
                }

                // DeletedElemCount is the number of ids left in entityIds after the loop.
                return new RvtModelExportMetrics
                {
                    ExportedElemCount = exportedElemCount,
                    CreatedElemCount = createdElemCount,
                    UpdatedElemCount = updatedElemCount,
                    DeletedElemCount = entityIds.Count,
                    ExportedParamCount = exportedParamCount,
                    ExportedPropertyCount = exportedPropCount,
                    ExportedReferenceCount = exportedRefCount
                };
            }
        }

        /// <summary>
        /// This function exports all parameters and the element information to AimEntity.
        /// </summary>
        /// <param name="doc">The Revit document.</param>
        /// <param name="element">The Revit element which is being exported.</param>
        /// <param name="entity">The exported AIM entity.</param>
        private void ExportToAimEntity(Document doc, Element element, AimEntity entity, FailedCustomParameterDump dump)
        {
            // Export exported parameters (in parameter palette) of the original element and that of the element type
            var parameters = _parameterManager.GetExportedParameters(element);
            // The entity id is recorded even when no parameter fails; the caller dumps it only if
            // CustomParameterIds is non-empty.
            dump.EntityId = entity.Id;

            foreach (var parameter in parameters)
            {
                try
                {
                    // Skips parameters with no storage before any manager lookup or value read.
                    if (parameter.StorageType == StorageType.None)
                    {
                        // Sometimes it is possible that there are parameters without any value
                        continue;
                    }

                    // Local user parameters whose registration failed have no usable schema; their
                    // ids are collected only when JSON dumping is on.
                    if (_parameterManager.IsUserDefinedLocalParameter(parameter) && _parameterManager.IsFailedRegisteredCustomParameter(parameter))
                    {
                        _log.DebugFormat("Skip failed registered custom parameter {0} for element {1}", parameter.Id.Value, element.Id.Value);
                        // Dump Custom Parameter Ids for the element with any failed parameters
                        if (Config.AimDataToLocalJson)
                        {
                            dump.CustomParameterIds.Add(parameter.Id.Value);
                        }
                        continue;
                    }

                    // Forge user parameters holding element ids are skipped before a schema id is
                    // looked up, so no reference is produced for them.
                    if (_parameterManager.IsUserDefinedForgeParameter(parameter) && parameter.StorageType == StorageType.ElementId)
                    {
                        // External entity/element/asset is not ready yet. Skip them for now.
                        _log.DebugFormat("Skip legacy reference parameter {0} created in Forge Parameter service by user for element {1}", parameter.Id.Value, element.Id.Value);
                        continue;
                    }

                    // schemaId used in AIM Property is consistent with that of a custom parameter in AIM Hub
                    var schemaId = _parameterManager.GetForgeParameterTypeId(parameter);
                    // A parameter without a Forge type id is skipped, since the id is the
                    // dictionary key.
                    if (string.IsNullOrEmpty(schemaId))
                    {
                        _log.DebugFormat("Cannot get schemaId for parameter {0}, skip", parameter.Id.Value);
                        continue;
                    }

                    // A parameter without a value still produces a key, set to null, so the entity
                    // lists the parameter as empty.
                    if (parameter.HasValue)
                    {
                        switch (parameter.StorageType)
                        {
                            case StorageType.Integer:
                                // Yes/No parameters are stored as booleans: 0 becomes false and
                                // any other integer becomes true; other integers are widened to
                                // long.
                                if (parameter.Definition.GetDataType().Equals(SpecTypeId.Boolean.YesNo))
                                {
                                    bool val = parameter.AsInteger() != 0;
                                    entity.Properties[schemaId] = val;
                                }
                                else
                                {
                                    long val = parameter.AsInteger();
                                    entity.Properties[schemaId] = val;
                                }

                                break;

                            case StorageType.Double:
                                // Plain numbers keep their raw double; any other double spec is
                                // wrapped in AimMeasurable with its value in Forge storage units.
                                if (parameter.Definition.GetDataType().Equals(SpecTypeId.Number))
                                {
                                    var val = parameter.AsDouble();
                                    entity.Properties[schemaId] = val;
                                }
                                else
                                {
                                    var val = parameter.AsDoubleInForgeStorageUnit();
                                    entity.Properties[schemaId] = new AimMeasurable() { ValueInForgeStorageUnit = val };
                                }

                                break;

                            case StorageType.String:
                                entity.Properties[schemaId] = parameter.AsString();
                                break;

                            // The target id is built with GenerateAimEntityId, so it equals the id
                            // the referenced element gets when it is exported from the same model.
                            case StorageType.ElementId:
                                var referenceId = parameter.AsElementId();
                                // Values are set through the indexer, so if two parameters give
                                // the same schemaId the later one replaces the earlier.
                                entity.References[schemaId] = new AimReference() { RefName = schemaId, TargetEntityId = GenerateAimEntityId(_modelId, referenceId.Value) };
                                break;

                            default:
                                _log.DebugFormat("Unexpected StorageType {0} for parameter {1} for element {2}, skip", parameter.StorageType, parameter.Id.Value, element.Id.Value);
                                break;
                        }
                    }
                    else
                    {
                        // For undefined parameter
                        entity.Properties[schemaId] = null;
                    }
                }
                catch (System.Exception ex)
                {
                    // The catch is per parameter, so one failing parameter is logged and the rest
                    // of the element is still exported.
                    _log.WarnFormat("Error getting parameterId {0} from elementId {1}: {2}", parameter.Id.Value, element.Id.Value, ex.Message);
                }
            }
        }

        /// <summary>
        /// Logs the failure with its exception and records the element id in _failedElementInfo,
        /// which FailedElementInfo exposes.
        /// </summary>
        private void LogFailedParamInfo(long elementId, string schemaId, Exception ex)
        {
            string errorMsg = $"The param named {schemaId} in element with id {elementId} export failed.";
            _log.Error(errorMsg, ex);
            _failedElementInfo.Add(elementId);
        }

        // Add category, familyname, elementName, externalGUID, elementId properties
        private void AddAimEntityProperties(Element element, AimEntity entity)
        {
            // Null when the element has no Category; together with INVALID this skips the category
            // key.
            var catId = element.Category?.BuiltInCategory;
            // To-be-compatible with base Element type which cannot API Category.
            var elId = element.Id.Value;

            // Each built-in key below has its own try block, so one failure skips only that key.
            if (catId != null && catId != BuiltInCategory.INVALID)
            {
                try
                {
                    entity.Properties[RevitCategoryTypeId] = Category.GetBuiltInCategoryTypeId(catId.Value).TypeId;
                }
                catch (Exception ex)
                {
                    LogFailedParamInfo(elId, RevitCategoryTypeId, ex);
                }
            }

            try
            {
                // Element types and instances are told apart by whether the element is an
                // ElementType, and the enum is stored as a long.
                entity.Properties[RevitElementContextTypeId] = Convert.ToInt64(element is ElementType ? AimElementContext.Type : AimElementContext.Instance);
            }
            catch (Exception ex)
            {
                LogFailedParamInfo(elId, RevitElementContextTypeId, ex);
            }

            //BuiltInParameter.FAMILY_NAME is an obsolete one. Use SYMBOL_FAMILY_NAME_PARAM instead.
            try
            {
                // This will access parameter values such as text suffix type.
                string familyName = element.get_Parameter(BuiltInParameter.SYMBOL_FAMILY_NAME_PARAM)?.AsValueString();
                // Falls back to the element name when the family name parameter is missing or
                // gives a null or empty string.
                if (string.IsNullOrEmpty(familyName))
                {
                    familyName = element.Name;
                }
                entity.Properties[RevitFamilyNameTypeId] = familyName;
            }
            catch (Exception ex)
            {
                LogFailedParamInfo(elId, RevitFamilyNameTypeId, ex);
            }

            try
            {
                entity.Properties[RevitElementNameTypeId] = element.Name;
            }
            catch (Exception ex)
            {
                LogFailedParamInfo(elId, RevitElementNameTypeId, ex);
            }

            try
            {
                entity.Properties[RevitExternalIdTypeId] = element.UniqueId;
            }
            catch (Exception ex)
            {
                LogFailedParamInfo(elId, RevitExternalIdTypeId, ex);
            }

            try
            {
                entity.Properties[RevitElementId] = elId;
            }
            catch (Exception ex)
            {
                LogFailedParamInfo(elId, RevitElementId, ex);
            }
        }

        /// <summary>
        /// Joins the model id (empty if null) and the element id in lowercase hex: model "m1" with
        /// element 255 gives "m1_ff", and a null model id gives "_ff".
        /// </summary>
        private static string GenerateAimEntityId(string modelId, long rvtElemId)
        {
            return (modelId ?? string.Empty) + "_" + rvtElemId.ToString("x");
        }
    }
}

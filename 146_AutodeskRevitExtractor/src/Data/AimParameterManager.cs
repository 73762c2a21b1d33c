using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.ExtractorUtility;
using Autodesk.Revit.DB;
using log4net;
using Newtonsoft.Json.Linq;
using RevitExtractor;
using RevitExtractor.Interop;

namespace Autodesk.RevitExtractor.Data
{
    /// <summary>
    /// Registers user defined (Revit Shared) parameters in the AIM registrar service and returns the new, AIM specific type ID
    /// </summary>
    internal partial class AimParameterManager
    {
        // Revit internal spec ID for family type parameter
        const string FamilyTypeParamSpecIdInRevit = "autodesk.revit.spec:familyType-1.0.0";

        // string prefix for ID of the user defined (Revit Shared) parameters registered within Revit locally
        public const string UserDefinedLocalParamTypeIdPrefix = "revit.local.";

        // string prefix for ID of the user defined (Revit Shared) parameters registered within Forge
        public const string UserDefinedForgeParameterParamTypeIdPrefix = "parameters.";

        // builtin parameter types to export
        static readonly List<BuiltInParameter> AdditionalBuiltinParameterTypes = new List<BuiltInParameter>
        {
            BuiltInParameter.VIEWER_ANNOTATION_CROP_ACTIVE, // annotation crop
            BuiltInParameter.VIEWER_ANNOTATION_CROP_VISIBLE, // show annotation crop
            BuiltInParameter.VIEWER_CROP_REGION_ANNOTATION_MODEL_OUTLINE_USING_3D_TEXT, // use 3D model in the annotation crop
            BuiltInParameter.EDITABLE_SCHEDULE_ASSOCIATED_FAMILY_PARAM, // BaseFamilyType
            };

        /// <summary>
        /// Maps version 1.0.0 reference spec IDs to 2.0.0 for local parameters; specs not listed
        /// here are sent unchanged.
        /// </summary>
        static readonly Dictionary<string, string> UserDefinedLocalRefParamSpecIdOverrideMap = new Dictionary<string, string>
        {
            {"autodesk.revit.spec:familyType-1.0.0", "autodesk.revit.spec:familyType-2.0.0"},
            {"autodesk.spec.aec:fillPattern-1.0.0", "autodesk.spec.aec:fillPattern-2.0.0"},
            {"autodesk.spec.aec:material-1.0.0", "autodesk.spec.aec:material-2.0.0"},
            {"autodesk.spec.reference:image-1.0.0", "autodesk.spec.reference:image-2.0.0"},
            {"autodesk.spec.aec.electrical:loadClassification-1.0.0", "autodesk.spec.aec.electrical:loadClassification-2.0.0"},
        };

        /// <summary>
        /// This counts every local parameter resolved through GetForgeParameterTypeId, including
        /// those whose cached value is null.
        /// </summary>
        public int CountToRegister => _cache.Count;
        public int CountRegistered { get; private set; }
        public int CountDuplicated { get; private set; }
        public int CountErrorRegistered { get; private set; }
        public int CountUniqueBuiltin { get; private set; }
        public int CountLocal { get; private set; }
        public int CountForge { get; private set; }
        public TimeSpan TimeToRegisterNewParams { get; private set; }

        private readonly ILog _log = LogManager.GetLogger(typeof(AimParameterManager));

        private readonly AimParameterService _service;
        /// <summary>
        /// Holds element IDs that received a synthesized fallback type ID because the service
        /// returned no ID for them.
        /// </summary>
        private readonly HashSet<ElementId> _failedToRegisterCustomParameterIds = new HashSet<ElementId>();
        private readonly Document _document;
        private readonly string _modelId;
        private readonly string _collectionId;

        /// <summary>
        /// Caches ElementId of parameter and the AIM parameter type ID created and registered by the service
        /// </summary>
        private readonly Dictionary<ElementId, string> _cache;
        /// <summary>
        /// Maps the definition ID extracted from the schema typeid to the type ID known to the
        /// service; it is loaded once in the constructor and extended by Register.
        /// </summary>
        private readonly Dictionary<string, string> _mapping;

        private Dictionary<string, List<string>> _parameterCategories;

        /// <summary>
        /// Aim parameter generator constructor
        /// </summary>
        /// <param name="service">AIM ParameterService object which used to register parameters via parameter service API</param>
        /// <param name="document">Revit.Document whose elements are traversed</param>
        /// <param name="modelId">Host ID to which the parameters are registered</param>
        public AimParameterManager(AimParameterService service, Document document, string modelId)
        {
            Check.IsNotNull(service, nameof(service));
            Check.IsNotNull(document, nameof(document));
            Check.IsNotNullOrWhitespace(modelId, nameof(modelId));

            _service = service;
            _document = document;
            _modelId = modelId;
            _collectionId = AimHelper.GetParameterCollectionId(_modelId);

            _cache = new Dictionary<ElementId, string>();
            // Loading already-registered parameters up front lets Register skip them and avoids
            // re-registering on repeated extractions of the same model.
            _mapping = _service.GetParameters(_collectionId, _modelId);
            var count = _mapping.Count;
            _log.InfoFormat("Got {0} already registered parameters for collection {1} (model {2})", count, _collectionId, _modelId);
        }

        /// <summary>
        /// To register parameters in AIM parameter service and construct dictionary of custom(user defined) parameters
        /// </summary>
        /// <returns>
        /// All unique built-in parameter type IDs and the dynamically registered parameters from service
        /// </returns>
        public List<string> GetAllParameterTypeIds()
        {
            var collector = new FilteredElementCollector(_document);
            var builtinParamTypeIds = new HashSet<string>(); // unique set of all builtin parameter type IDs
            var customParams = new Dictionary<ElementId, Parameter>(); // user defined local parameters
            var uniqueGroupTypeIds = new HashSet<string>(); // unique group type IDs
            var uniqueBuiltinParamIds = new HashSet<ElementId>(); // unique built-in parameter IDs
            var localParamIds = new HashSet<ElementId>(); // local parameter IDs
            var forgeParamIds = new HashSet<ElementId>(); // user defined forge parameter IDs which are in "parameters." namespace

            foreach (var elem in collector.WherePasses(RevitExtractorElementFilter.FilterForElementsExcludingCategories).Cast<Element>().Where(elem => elem != null))
            {
                foreach (var parameter in GetExportedParameters(elem))
                {
                    // Local parameters are kept by ID, so a parameter shared by many elements is
                    // registered once; the last Parameter instance seen for an ID wins.
                    if (IsUserDefinedLocalParameter(parameter))
                    {
                        customParams[parameter.Id] = parameter;
                        localParamIds.Add(parameter.Id);
                    }
                    else
                    {
                        // For non-local parameters this never touches the cache and returns the
                        // parameter's own type ID, overridden for built-in ElementId references.
                        var typeId = GetForgeParameterTypeId(parameter);
                        if (!string.IsNullOrEmpty(typeId))
                        {
                            builtinParamTypeIds.Add(typeId);
                        }

                        if (IsUserDefinedForgeParameter(parameter))
                        {
                            forgeParamIds.Add(parameter.Id);
                        }
                        else
                        {
                            uniqueBuiltinParamIds.Add(parameter.Id);
                        }
                    }

                    var groupId = parameter.Definition?.GetGroupTypeId()?.TypeId;
                    if (!string.IsNullOrEmpty(groupId))
                    {
                        uniqueGroupTypeIds.Add(groupId);
                    }
                }
            }
            // These counts are distinct parameter IDs across all elements, not occurrences per
            // element.
            CountLocal = localParamIds.Count;
            CountForge = forgeParamIds.Count;
            CountUniqueBuiltin = uniqueBuiltinParamIds.Count;

            //
            // Preload group/category bindings in a bulk for better performance,
            // so that we don't have to call API GetGroupBinding again and again
            //
            _service.PreloadGroupBindings(uniqueGroupTypeIds);
            var uniqueCategoryIds = new HashSet<string>();
            // Category bindings are preloaded for every built-in category in the document, not
            // only those used by exported elements.
            foreach (Category cate in _document.Settings.Categories)
            {
                if (cate?.BuiltInCategory != null && cate.BuiltInCategory != BuiltInCategory.INVALID)
                {
                    var id = Category.GetBuiltInCategoryTypeId(cate.BuiltInCategory)?.TypeId;
                    if (id != null)
                    {
                        uniqueCategoryIds.Add(id);
                    }
                }
            }
            _service.PreloadCategoryBindings(uniqueCategoryIds);

            // This runs before Register, so only local parameters that already had a mapping
            // contribute an ID here; the null entries cached for the rest are filtered out and
            // replaced in the cache only after registration.
            builtinParamTypeIds.UnionWith(customParams.Values.Select(p => GetForgeParameterTypeId(p)).Where(typeid => typeid != null));

            //
            // Register local parameters with AIM service and get back new AIM parameter type Ids for all local parameters
            //
            var startTimeToRegisterNewParams = DateTime.UtcNow;
            // Registration must come after both preload calls, because
            // CreateAimParameterDefinition reads _service.GroupBindings and the category bindings
            // they fill.
            Register(customParams.Values);
            TimeToRegisterNewParams = DateTime.UtcNow - startTimeToRegisterNewParams;
            builtinParamTypeIds.UnionWith(customParams.Values.Select(p => GetForgeParameterTypeId(p)).Where(typeid => typeid != null));

            return builtinParamTypeIds.ToList();
        }

        /// <summary>
        /// Gets the parameters of element which are visible in Revit property palette
        /// </summary>
        /// <param name="element">Revit element</param>
        /// <returns>A list of visible parameters of the element</returns>
        public List<Parameter> GetPropertyPaletteParameters(Element element)
        {
            var results = new List<Parameter>();
            foreach (Parameter param in element.GetOrderedParameters())
            {
                if (param == null)
                {
                    continue;
                }

                InternalDefinition definition = param.Definition as InternalDefinition;
                if (definition != null && definition.Visible)
                {
                    results.Add(param);
                }
            }

            return results;
        }

        /// <summary>
        /// Get parameters to be exported.
        /// This includes all parameters that is visible in Revit property palette plus some builtin parameters.
        /// </summary>
        /// <param name="element">Revit element</param>
        /// <returns>A list of parameters to be exported</returns>
        public List<Parameter> GetExportedParameters(Element element)
        {
            // Palette parameters come first; the extra built-ins are appended after them even if
            // one is already in the list, so a parameter can appear twice.
            var results = GetPropertyPaletteParameters(element);

            foreach(BuiltInParameter bltin in AdditionalBuiltinParameterTypes)
            {
                Parameter param = element.get_Parameter(bltin);
                if (param != null)
                {
                    results.Add(param);
                }
            }

            return results;
        }

        /// <summary>
        /// Gets the AIM parameter type ID from the dictionory cache for a user defined local parameter.
        /// Or build it from the type ID of builtin parameter.
        /// </summary>
        /// <param name="parameter">Parameter</param>
        /// <returns>AIM parameter type ID</returns>
        public string GetForgeParameterTypeId(Parameter parameter)
        {
            Check.IsNotNull(parameter, nameof(parameter));

            if (!IsUserDefinedLocalParameter(parameter))
            {
                // this's a builtin parameter
                var builtinId = parameter.GetTypeId().TypeId;

                // To override reference parameter schema ID of builtin parameters
                if (
                    parameter.StorageType == StorageType.ElementId
                    && parameter.isBuiltInParameter()
                    )
                {
                    return AimHelper.OverrideReferenceParameterSchemaId(builtinId);
                }
                return builtinId;
            }

            // A null result is cached too, so a parameter with no definition or no mapping is
            // looked up once and then returns null on every later call.
            if (!_cache.ContainsKey(parameter.Id))
            {
                var parameterDefinition = CreateAimParameterDefinition(parameter);

                if (parameterDefinition == null || !_mapping.ContainsKey(parameterDefinition.Id))
                {
                    // Before Register has run, local parameters not yet registered resolve to null
                    // here; Register later overwrites these entries with the new IDs.
                    _cache[parameter.Id] = null;
                }
                else
                {
                    _cache[parameter.Id] = _mapping[parameterDefinition.Id];
                }
            }

            return _cache[parameter.Id];
        }

        /// <summary>
        /// Register user custom parameters with AIM parameter service
        /// </summary>
        /// <param name="parameters">user defined (Revit shared) paameters to register</param>
        private void Register(IEnumerable<Parameter> parameters)
        {
            if (parameters == null || !parameters.Any())
            {
                return;
            }

            // Only local parameters whose definition can be built and whose ID is not already in
            // _mapping are sent, so parameters registered in earlier runs are never registered
            // again. ToDictionary on ElementId cannot see duplicates because the input comes from
            // a dictionary keyed by the same ID.
            var paramDefinitions = parameters.Where(p => IsUserDefinedLocalParameter(p))
                .ToDictionary(p => p.Id, p => CreateAimParameterDefinition(p)).Where(entry => entry.Value != null && !_mapping.ContainsKey(entry.Value.Id)).ToDictionary(entry => entry.Key, entry => entry.Value);
            if (paramDefinitions == null || !paramDefinitions.Any())
            {
                return;
            }

            //
            // Dump parameter definitions into the local JSON data folder
            //
            using (var dumper = new JsonDataDumper(Config.AimDataToLocalJson, "ParameterDump"))
            {
                foreach (var entry in paramDefinitions)
                {
                    // The second argument is false only for the last entry, which lets the dumper
                    // tell whether more entries follow; Last() is re-evaluated on every pass, so
                    // this is quadratic in the number of definitions.
                    dumper.Dump(entry.Value, !entry.Equals(paramDefinitions.Last()));
                }
            }

            var newParamTypeIds = _service.RegisterParameters(_collectionId, paramDefinitions.Values.ToList(), _modelId,
                out int countRegistered, out int countDuplicated, out int countError);
            // A null result is treated as nothing returned, so the counts are still stored and no
            // cache entries change.
            if (newParamTypeIds == null)
            {
                newParamTypeIds = new Dictionary<string, string>();
            }
            this.CountRegistered = countRegistered;
            this.CountDuplicated = countDuplicated;
            this.CountErrorRegistered = countError;

            foreach (KeyValuePair<string, string> oldNewPairs in newParamTypeIds)
            {
                var isOverrided = false;
                var oldPid = oldNewPairs.Key;
                var newPid = oldNewPairs.Value;
                // A null new ID marks a failed registration; a fallback ID is synthesized from the
                // old ID so every sent parameter still ends up with a type ID, and the element is
                // remembered as failed.
                if (newPid == null)
                { // The param might fail to be registered because of wrong definition or lack of mandatory schema data like readOnly or name
                    newPid = AimParameterManager.UserDefinedForgeParameterParamTypeIdPrefix + "aimsdkrevitprivatebeta:" + oldPid + "-1.0.0";
                    isOverrided = true;
                }
                // Writing into _mapping lets later GetForgeParameterTypeId calls for the same
                // definition resolve without calling the service again.
                _mapping[oldPid] = newPid;
                // Several element IDs can share one definition ID, so every matching element gets
                // the same cached value.
                foreach (var elementId in paramDefinitions.Where(kv => kv.Value.Id == oldPid).Select(kv => kv.Key))
                {
                    _cache[elementId] = newPid;
                    if (isOverrided)
                    {
                        _failedToRegisterCustomParameterIds.Add(elementId);
                    }
                }
            }

            // The set is never cleared, so if Register runs more than once this also lists
            // failures from earlier calls.
            if (_failedToRegisterCustomParameterIds.Any())
            {
                _log.WarnFormat("Failed to register custom parameter(s): {0}", string.Join(", ", _failedToRegisterCustomParameterIds.Select(id => id.Value.ToString())));
            }
        }

        /// <summary>
        /// Check if parameter is user defined and which failed to be registered with AIM forge parameter service
        /// </summary>
        /// <param name="parameter">User defined parameter</param>
        /// <returns>yes or no</returns>
        public bool IsFailedRegisteredCustomParameter(Parameter parameter)
        {
            return _failedToRegisterCustomParameterIds.Contains(parameter.Id);
        }

        public bool IsUserDefinedLocalParameter(Parameter parameter)
        {
            return parameter != null
                && !ParameterUtils.IsBuiltInParameter(parameter.Id)
                && parameter.Definition is InternalDefinition
                && (parameter.Definition as InternalDefinition).GetTypeId() != null
                && !string.IsNullOrEmpty((parameter.Definition as InternalDefinition).GetTypeId().TypeId)
                && (parameter.Definition as InternalDefinition).GetTypeId().TypeId.StartsWith(UserDefinedLocalParamTypeIdPrefix);
        }

        public bool IsUserDefinedForgeParameter(Parameter parameter)
        {
            return parameter != null
                && !ParameterUtils.IsBuiltInParameter(parameter.Id)
                && parameter.Definition is InternalDefinition
                && (parameter.Definition as InternalDefinition).GetTypeId() != null
                && !string.IsNullOrEmpty((parameter.Definition as InternalDefinition).GetTypeId().TypeId)
                && (parameter.Definition as InternalDefinition).GetTypeId().TypeId.StartsWith(UserDefinedForgeParameterParamTypeIdPrefix);
        }

        private AimParameterDefinition CreateAimParameterDefinition(Parameter parameter)
        {
            Check.IsNotNull(parameter, nameof(parameter));

            InternalDefinition def = parameter.Definition as InternalDefinition;

            var result = CreateAimParameterDefinitionCore(def);
            if (result != null)
            {
                result.ReadOnly = parameter.IsReadOnly;
                result.IsHidden = !def.Visible;

                var groupid = def.GetGroupTypeId()?.TypeId;
                if (groupid != null && _service.GroupBindings.TryGetValue(groupid, out var val))
                {
                    result.GroupBindingId = val;
                }

                var typeid = def.GetTypeId()?.TypeId;
                var ret = GetCategoryBindingIdList(typeid);
                // An empty list is not assigned, so CategoryBindingIds keeps its default when no
                // bindings are found.
                if (ret != null && ret.Count() > 0)
                {
                    result.CategoryBindingIds = ret;
                }
            }

            return result;
        }

        private AimParameterDefinition CreateAimParameterDefinitionCore(InternalDefinition def)
        {
            JObject paramJsonDef = GetParamSchema(def.Id);
            if (paramJsonDef == null)
            {
                _log.WarnFormat("Cannot get parameter schema JSON definition from Revit API ParameterUtils.GetParameterSchema for parameter ID {0}", def.Id.Value);
                return null;
            }

            string schemaTypeId = paramJsonDef.SelectToken("typeid")?.ToString();
            if (string.IsNullOrEmpty(schemaTypeId))
            {
                throw new InvalidOperationException($"Cannot get the typeid from the parameter JSON definition for parameter ID {def.Id.Value}: {paramJsonDef.ToString()}");
            }

            // Despite the name, this is the last colon, so the suffix between it and the last
            // hyphen is taken; e.g. "revit.local.x:abc-1.0.0" gives firstColon before "abc",
            // lastHyphen before "1.0.0", and oldPuid "abc".
            int firstColon = schemaTypeId.LastIndexOf(':');
            int lastHyphen = schemaTypeId.LastIndexOf('-');
            // Requires both separators and at least one character between them; a hyphen before
            // the colon or directly after it is rejected as well.
            if (firstColon < 0 || lastHyphen < 0 || lastHyphen - firstColon <= 1)
            {
                throw new InvalidOperationException($"Invalid typeid {schemaTypeId} for parameter ID {def.Id.Value}");
            }

            // The extracted suffix is the key looked up in _mapping and the key returned by
            // RegisterParameters, so both sides must derive it the same way.
            var oldPuid = schemaTypeId.Substring(firstColon + 1, lastHyphen - firstColon - 1);

            //
            // For a family type parameter, take the category type ID from its spec
            //
            string category = null;
            // The spec's typeid is read from the "spec" constant of the schema; the category is
            // taken only for family type parameters.
            string specTypeId = paramJsonDef.SelectToken("$.constants[?(@.id=='spec')].typedValue.typeid")?.ToString();
            if (specTypeId == AimParameterManager.FamilyTypeParamSpecIdInRevit)
            {
                category = paramJsonDef.SelectToken("$.constants[?(@.id=='spec')].typedValue.typedValue.category.typeid")?.ToString();
            }

            // When the schema has no spec constant, the definition's data type ID is used instead,
            // before the version override is applied.
            if (string.IsNullOrEmpty(specTypeId))
            {
                specTypeId = def.GetDataType().TypeId;
            }

            // overide reference parameter schema Id for Autodesk.Revit.DB.InternalDefinition
            if (AimParameterManager.UserDefinedLocalRefParamSpecIdOverrideMap.ContainsKey(specTypeId))
            {
                specTypeId = AimParameterManager.UserDefinedLocalRefParamSpecIdOverrideMap[specTypeId];
            }

            string desc = paramJsonDef.SelectToken("$.constants[?(@.id=='description')].value")?.ToString();
            // A missing readOnly constant is treated as false; CreateAimParameterDefinition then
            // overwrites ReadOnly with the live parameter's value.
            bool isReadOnly = paramJsonDef.SelectToken("$.constants[?(@.id=='readOnly')].value")?.Value<bool>() ?? false;

            return new AimParameterDefinition(oldPuid, def.Name, specTypeId, isReadOnly)
            {
                Description = desc,
                RevitCategoryId = category
            };
        }

        private JObject GetParamSchema(ElementId paramId)
        {
            Check.IsNotNull(paramId, nameof(paramId));
            Check.IsFalse(paramId.IsInvalid(), nameof(paramId));

            // GetParameterSchema is non-public and reached through reflection; if the Revit API
            // does not expose it, every local parameter gets a null definition and none are
            // registered.
            var dbMethod = typeof(ParameterUtils).GetMethod("GetParameterSchema", BindingFlags.NonPublic | BindingFlags.Static);
            if (dbMethod == default(MethodInfo))
            {
                _log.Warn("Cannot find method ParameterUtils.GetParameterSchema in Revit API");
                return default(JObject);
            }

            // The method is static, so the target is null; a null return from Invoke throws here
            // at ToString before the empty check.
            string paramSchemaJson = dbMethod.Invoke(null, new object[]{ paramId, _document }).ToString();
            if (string.IsNullOrEmpty(paramSchemaJson))
            {
                _log.WarnFormat("Cannot get parameter schema from Revit API ParameterUtils.GetParameterSchema for parameter ID {0}", paramId.Value);
                return null;
            }

            return JObject.Parse(paramSchemaJson);
        }
    }
}

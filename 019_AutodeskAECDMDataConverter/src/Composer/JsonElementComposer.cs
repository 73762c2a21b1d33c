using System;

using Microsoft.Extensions.Logging;

using Newtonsoft.Json.Linq;

using Autodesk.AECDM.ApsJsonSerializer;
using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.DataConverter.Abstractions;
using Autodesk.AECDM.TraversalAPI.Abstractions;

using static Autodesk.AECDM.DataConverter.Utility;

namespace Autodesk.AECDM.DataConverter.Composer
{
    /// <summary>
    /// Encapsulates converting an Element to Json.
    /// </summary>
    public class JsonElementComposer : IJsonComposer
    {
        /// <summary>
        /// Before a Compose operation is complete, it is going to log a
        /// warning (as well as a stack trace) if the operation takes longer
        /// than this threshold (in ms).
        /// <para>Note that threshold is the upper bound for expected compose duration: A compose operation
        /// may very well finish even longer than this threshold, in which case we will just disable the progress log
        /// and keep monitoring the thread's duration.</para>
        /// </summary>
        public int LongComposeThreshold { get; set; } = 2000;

        private readonly ILogger _logger;
        private readonly IExportMetrics _exportMetrics;

        public IJsonComponentComposerFactory ComponentComposerFactory { get; set; }



        private BinaryDataStore _binaryStore = new BinaryDataStore();

        public BinaryDataStore BinaryStore
        {
            get { return _binaryStore; }
            set
            {
                if (value == null)
                    throw new ArgumentNullException(nameof(BinaryStore), "BinaryDataStore cannot be null.");
                // The store may only be swapped while the current one holds no blobs, so blobs
                // already written are not orphaned.
                if (_binaryStore.GetBlobCount() > 0)
                    throw new InvalidOperationException("BinaryDataStore must be empty before setting it in JsonElementComposer.");
                _binaryStore = value;
            }
        }

        public JsonElementComposer(ILogger logger, IExportMetrics exportMetrics)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _exportMetrics = exportMetrics ?? throw new ArgumentNullException(nameof(exportMetrics));
        }

        #region IJsonCompose
        /// <summary>
        /// Inherited from IJsonCompose.
        /// </summary>
        /// <param name="element">An Element.</param>
        /// <returns>A JSObject.</returns>
        public JObject Compose(IEntity element)
        {
            return ComposeInternal(element, _binaryStore);
        }

        /// <summary>
        /// Inherited from IJsonCompose.
        /// </summary>
        /// <param name="element">An Element.</param>
        /// <param name="mode">Composing json for transmission or for determining version equality(i.e. no data)</param>
        /// <returns>A JSObject.</returns>
        public JObject Compose(IEntity element, JsonComposition.Mode mode)
        {
            // Hash mode hashes binary data instead of storing it, so comparing versions adds
            // no blobs to the shared store.
            IBinaryDataStore store = mode == JsonComposition.Mode.Hash ? new BinaryHasher() : _binaryStore;
            //binaryStore will be BinaryDataStore is using this.BinaryStore which has data in it
            //or BinaryHasher if simply computing values

            return ComposeInternal(element, store);
        }

        /// <summary>
        /// Implements IJsonCompose.
        /// </summary>
        /// <param name="element">An Element.</param>
        /// <param name="binaryStore">binary blobs storage interface.</param>
        /// <returns>A JSObject.</returns>
        private JObject ComposeInternal(IEntity element, IBinaryDataStore binaryStore)
        {
            bool hasActualComponent = false;
            var jsonObject = new JObject();
            var jsonArray = new JArray();

            // Times the whole compose and reports it through the metrics callback, warning once it
            // passes LongComposeThreshold.
            using (new DiagnosticSession("Composing " + element.GetId(),
                                         LongComposeThreshold,
                                         _logger,
                                         _exportMetrics.LogComposerDuration))
            {
                var componentKeys = element.GetComponentKeys();

                foreach (var componentKey in componentKeys)
                {
                    // find the current component via its .NET Proxy (interface)
                    var complexSingleBase = element.GetComponent(componentKey);

                    if (complexSingleBase != null)
                    {
                        // With no factory set, every component is skipped with a warning and the
                        // element yields null.
                        var jsonComponentComposer = this.ComponentComposerFactory?.Create(componentKey);

                        if (jsonComponentComposer == null)
                        {
                            // The code assumes that all components are ramen, but they may not if we are only loading geometry
                            // So this means we skipped the serialization for such none-ramen components
                            _logger.LogWarning("Warning: No Json Composer found for component type '" + componentKey + "', skip APS.Json serialization for this component.");
                            continue;
                        }

                        JToken jsonObjectComponent = jsonComponentComposer.Compose(complexSingleBase, binaryStore);

                        // A composer returning null means the component has nothing to export; it
                        // does not count toward hasActualComponent.
                        if (jsonObjectComponent == null)
                        {
                            continue;
                        }

                        // assemble the component Json object into the element Json object
                        AssembleComponent(componentKey, jsonArray, jsonObjectComponent, jsonObject);

                        // Set only after a component is actually assembled, so an element whose
                        // components all skip produces null.
                        hasActualComponent = true;
                    }
                }

                if (hasActualComponent)
                {
                    // assemble the id and data Json objects
                    return AssembleIDAndData(element.GetId(), element.GetTypeId(), jsonObject);
                }

                // Callers must handle null: an element with no exported components emits no
                // payload.
                return null;
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Components whose type ids map to the same payload key overwrite each other; the last one
        /// composed wins.
        /// </summary>
        private static void AssembleComponent(String componentKey, JArray jsonArray, JToken jsonComponent, JObject jsonObject)
        {
            // Retrieve the schema name of the component provider, examples are:
            // Component key: autodesk.revit.parameter:identity.type-1.0.0. The key for the jsonComponent is: type
            var jsonComponentKey = GenerateComponentKeyForTypeidInPayloadFile(componentKey);

            // add jsonComponent with key "jsonComponentKey" into jsonObject:
            // jsonObject ["type": t]
            jsonObject[jsonComponentKey] = jsonComponent;
        }

        private static JObject AssembleIDAndData(String jsonId, String entityTypeId, JToken jsonComponents)
        {
            // The id goes into a one-item array under "elementIds".
            var id = new JArray(jsonId);

            // Convert JSON into Data
            var data = new JObject
            {
                ["typeId"] = entityTypeId,   // Make the exported node typeId be the proxied entity type id, to avoid passing down custom type id.

                ["components"] = new JObject
                {
                    ["apsJson"] = new JObject // And for now, wrap the REAL components (map json) by apsJson, to avoid the view to have issue
                    {
                        ["$APS.JSON"] = APS_JSON_VERSION,
                        ["$typeid"] = "map<>",
                        ["$value"] = jsonComponents
                    }
                }
            };

            // assemble the id and data Json objects
            // jsonObject {id: id, data: data}
            return new JObject
            {
                ["elementIds"] = id,
                ["data"] = data
            };
        }
        #endregion

        #region Json Integration methods

        private const string APS_JSON_VERSION = "1.0.0";

        #endregion
    }
}

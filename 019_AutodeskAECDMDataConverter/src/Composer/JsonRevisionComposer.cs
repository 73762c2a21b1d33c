using Autodesk.AECDM.ApsJsonSerializer;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Newtonsoft.Json.Linq;
using System;
using static Autodesk.AECDM.DataConverter.Utility;
//The JsonRevisionComposer class is designed to convert the metadata of a Revit element revision into a JSON object,It is useful for
//converting Revit element data into a structured format for further processing or storage.
namespace Autodesk.AECDM.DataConverter.Composer
{
    /// <summary>
    /// Convert a Revision to Json.
    /// </summary>
    internal class JsonRevisionComposer : IJsonComposer
    {
        //<summary>
        //Implements IJsonCompose.
        //referring to metadata of a Revit element revision.
        //Input: IEntity: An interface representing a Revit element or revision.
        //</summary>
        //<returns>A JSObject.</returns>
        public JObject Compose(IEntity revisionEntity)
        {
            return ComposeInternal(revisionEntity);
        }
        /// <summary>
        /// The mode is ignored because revision components are serialized without any binary store.
        /// </summary>
        public JObject Compose(IEntity revisionEntity, JsonComposition.Mode mode)
        {
            return ComposeInternal(revisionEntity);
        }

        //<summary>
        //Private method that constructs the JSON object by iterating over the entity's component keys and adding their values to the JSON object.
        //Input: IEntity: An interface representing a Revit element or revision.
        //</summary>
        //<returns>A JSObject.</returns>
        private static JObject ComposeInternal(IEntity revisionEntity)
        {
            var components = new JObject();

        //The method iterates over the component keys of the revision entity
            foreach (var revisionComponentKey in revisionEntity.GetComponentKeys())
            {
                // find the current component via its .NET Proxy (interface)
                var metadataProxy = revisionEntity.GetComponent(revisionComponentKey);

                // Components with no proxy are skipped silently.
                if (metadataProxy != null)
                {
                    // serialize the component pointed to by the current dotnet proxy into a JSON object, without a binary store
                    JToken jsonComponent = ComponentSerializer.Serialize(metadataProxy, null);
                    // Components that cannot be serialized are dropped, so the map may be empty,
                    // but unlike elements a revision always returns an object.
                    if (jsonComponent == null)
                    {
                        // such component could not be serialized to APS.Json. e.g. Ramen.Notimplemented. So skip this component
                        continue;
                    }

                    // Retrieve the schema name of the component provider
                    var jsonComponentKey = GenerateComponentKeyForTypeidInPayloadFile(revisionComponentKey);

                    // add jsonComponent with key "jsonComponentKey" into jsonObject:
                    // jsonObject ["jsonComponentKey": jsonObject]
                    components[jsonComponentKey] = jsonComponent;
                }
            }

        //Constructs a JSON object with the following structure:
        return new JObject
            {

                ["components"] = new JObject
                {
                    ["apsJson"] = new JObject {
                        ["$APS.JSON"] = "1.0.0",
                        ["$typeid"] = "map<>",
                        ["$value"] = components,
                    }

                }
            };
        }
    }
}

using System.Runtime.Serialization;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    /// <summary>
    /// Provides the resource info for different versions of current models.
    /// </summary>
    [JsonArray]
    [CollectionDataContract(Name = "ModelDataResourceMap", KeyName = "VersionNumberCheckSum", ValueName = "ModelDataResourceInfoAndMetaData", ItemName = "ModelDataResourceInfoAndMetaData", Namespace = CommonConstants.WcfNamespace)]
    public class ModelDataResourceMap : SortedDictionary<ModelVersion, ICollection<KeyValuePair<ModelDataResourceInfo, ModelDataResourceMetadata>>>
    {
        #region Public Methods

        public ModelDataResourceMap()
        {
        }

        /// <summary>
        /// CompatibilityData: to allow the map to be converted to a list of ModelDataResourceInfo.
        /// </summary>
        public IList<KeyValuePair<ModelDataResourceInfo, ModelDataResourceMetadata>> convertToModelDataResourceList()
        {
            List<KeyValuePair<ModelDataResourceInfo, ModelDataResourceMetadata>> resourceList
                = new List<KeyValuePair<ModelDataResourceInfo, ModelDataResourceMetadata>>();

            foreach (var resInfoAndSizes in this.Values)
            {
                resourceList.AddRange(resInfoAndSizes);
            }

            return resourceList;
        }
        #endregion
    }
}

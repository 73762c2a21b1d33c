// Stand-in for the host's cloud worksharing model-data layer: ModelDataWriteService. No credential service is reachable here, so it hands out
// local credentials for the model's own key prefix (what a local storage service accepts).
using System;
using Autodesk.Revit.CloudWorksharing.ModelData.DataContracts;

namespace Autodesk.Revit.CloudWorksharing.ModelData
{
    public class ModelDataWriteService : IModelDataWriteService
    {
        public WriteDataCredentials GetWriteDataCredentials(ILocalDocumentMetadataAccessor metadata)
        {
            if (metadata == null) throw new ArgumentNullException(nameof(metadata));
            return new WriteDataCredentials
            {
                Path = $"projects/{metadata.ProjectGuid}/models/{metadata.CentralModelGuid}/".ToLowerInvariant() + "{0}",
                AccessKey = "local",
                SecretAccessKey = "local",
                SessionToken = "local"
            };
        }
    }
}

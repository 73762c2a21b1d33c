// Stand-in for the host's cloud worksharing model-data layer: IModelDataWriteService, which hands out credentials to write a model's data.
using Autodesk.Revit.CloudWorksharing.ModelData.DataContracts;

namespace Autodesk.Revit.CloudWorksharing.ModelData
{
    public interface IModelDataWriteService
    {
        WriteDataCredentials GetWriteDataCredentials(ILocalDocumentMetadataAccessor metadata);
    }
}

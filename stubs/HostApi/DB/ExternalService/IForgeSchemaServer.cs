// Stand-in for the CAD host's external services: IForgeSchemaServer, the server that downloads shared parameter definitions from the parameters service.
namespace Autodesk.Revit.DB.ExternalService
{
    public interface IForgeSchemaServer : IExternalServer
    {
        SchemaDownloadResult GetSchema(ForgeTypeId typeId, string region);

        BindingsDownloadResult GetBindings(ForgeTypeId typeId, string region);

        AccountDownloadResult GetAccountDetails(ForgeTypeId typeId, string region);

        SymbolsDownloadResult GetSymbolIds(ForgeTypeId typeId, string region);
    }
}

using Autodesk.Http;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Microsoft.Extensions.DependencyInjection;
using System.Runtime.InteropServices;
namespace ParametersServiceDB
{
    using ParametersServiceDB.Administration;
    using ParametersServiceDB.Parameters;
    using ApiCredentials = Autodesk.Revit.AdWebServicesBase;

    /// <summary>
    /// <c>This class exposes the functions needed by Autodesk Revit to download Forge Parameter data.
    /// Revit calls the "Get*" variants below when SharedParameters data needs to be downloaded from Forge.</c>
    /// </summary>
    /// <remarks><para>This class currently returns synchronously to meet the required Revit external service interface,
    /// even though some of the called Forge APIs are asynchronous internally.</para></remarks>
    internal class ForgeSchemaServer : IForgeSchemaServer, IExternalServer
    {
        /// <summary>
        /// Downloads Forge Parameter schema from Parameters Service
        /// </summary>
        /// <param name="typeId">Id of requested schema</param>
        /// <param name="region">Autodesk ACC service data center location, one of neighbouring values: US, EMEA, AUS, CAN, JPN, IND, GBR, USDEV</param>
        /// <returns>The schema itself and any download error codes the caller may use to inform the user</returns>
        SchemaDownloadResult IForgeSchemaServer.GetSchema(ForgeTypeId typeId, string region)
        {
            // A new client and service provider are built on every call, and the client is
            // disposed in the finally block.
            var paramsClient = MakeParametersClient();
            try
            {
#pragma warning disable VSTHRD002 // Flags calls to Task.Result and Task.Wait
                // Runs the async download on the thread pool and blocks on it, because the host
                // interface is synchronous. Awaiting directly on the calling thread could deadlock
                // on its context.
                var getSchemaTask = Task.Run<SchemaDownloadResult>(async () =>
                {
                    var downloadResult = await Download.GetSchema(paramsClient, typeId.TypeId, region);
                    if (downloadResult.Status != DownloadStatus.Success)
                    {
                        // Only the status is passed on for schema failures; the message is
                        // dropped.
                        return new SchemaDownloadResult(ConvertStatus(downloadResult.Status));
                    }
                    else
                    {
                        return new SchemaDownloadResult(downloadResult.Result);
                    }
                });
                getSchemaTask.Wait();
#pragma warning restore VSTHRD002 // Flags calls to Task.Result and Task.Wait
                return getSchemaTask.Result;
            }
            finally
            {
                if (paramsClient != null)
                {
                    paramsClient.Dispose();
                }
            }
        }

        /// <summary>
        /// Downloads Forge Parameter bindings from Parameters Service
        /// </summary>
        /// <param name="typeId">Identifier of the parameter to download details for</param>
        /// <param name="region">Autodesk ACC service data center location, one of neighbouring values: US, EMEA, AUS, CAN, JPN, IND, GBR, USDEV</param>
        /// <returns>Details of the parameter including compatible categories and instance/type binding, and any download error codes the caller may use to inform the user</returns>
        BindingsDownloadResult IForgeSchemaServer.GetBindings(ForgeTypeId typeId, string region)
        {
            var paramsClient = MakeParametersClient();
            try
            {
#pragma warning disable VSTHRD002 // Flags calls to Task.Result and Task.Wait
                var getSchemaTask = Task.Run<BindingsDownloadResult>(async () =>
                {
                    var downloadResult = await Download.GetBindings(paramsClient, typeId.TypeId, region);
                    if (downloadResult.Status != DownloadStatus.Success)
                    {
                        return new BindingsDownloadResult(ConvertStatus(downloadResult.Status), downloadResult.Message);
                    }
                    else
                    {
                        // Categories that are not built-in are dropped, and a group that is not
                        // built-in becomes an empty ForgeTypeId.
                        ParameterDownloadOptions options = new ParameterDownloadOptions(
                            ConvertCategoryTypeIds(downloadResult.Result.CategoryTypeIds),
                            downloadResult.Result.IsInstance,
                            downloadResult.Result.Visible,
                            ConvertGroupTypeId(downloadResult.Result.GroupTypeId));
                        return new BindingsDownloadResult(options);
                    }
                });
                getSchemaTask.Wait();
#pragma warning restore VSTHRD002 // Flags calls to Task.Result and Task.Wait
                return getSchemaTask.Result;
            }
            finally
            {
                if (paramsClient != null)
                {
                    paramsClient.Dispose();
                }
            }
        }

        /// <summary>
        /// Downloads account details from Parameters Service Administration API
        /// </summary>
        /// <param name="typeId">account id to request the account name for user-friendly display in parameter ui</param>
        /// <param name="region">Autodesk ACC service data center location, one of neighbouring values: US, EMEA, AUS, CAN, JPN, IND, GBR, USDEV</param>
        AccountDownloadResult IForgeSchemaServer.GetAccountDetails(ForgeTypeId typeId, string region)
        {
            var administrationClient = MakeAdministrationClient();
            try
            {
#pragma warning disable VSTHRD002 // Flags calls to Task.Result and Task.Wait
                var getTask = Task.Run<AccountDownloadResult>(async () =>
                {
                    var downloadResult = await Download.GetAccountDetails(administrationClient, typeId.TypeId, region);
                    if (downloadResult.Status != DownloadStatus.Success)
                    {
                        return new AccountDownloadResult(ConvertStatus(downloadResult.Status), downloadResult.Message);
                    }
                    else
                    {
                        return new AccountDownloadResult(downloadResult.Result);
                    }
                });
                getTask.Wait();
#pragma warning restore VSTHRD002 // Flags calls to Task.Result and Task.Wait
                return getTask.Result;
            }
            finally
            {
                if (administrationClient != null)
                {
                    administrationClient.Dispose();
                }
            }
        }

        /// <summary>
        /// Downloads Forge Parameter symbol Ids from Parameters Service
        /// </summary>
        /// <param name="typeId">Requested parameter type id for which symbols are required. One symbol type is expected to be between 0 and 5 symbols.</param>
        /// <param name="region">Autodesk ACC service data center location, one of neighbouring values: US, EMEA, AUS, CAN, JPN, IND, GBR, USDEV</param>
        SymbolsDownloadResult IForgeSchemaServer.GetSymbolIds(ForgeTypeId typeId, string region)
        {
            var paramsClient = MakeParametersClient();
            try
            {
#pragma warning disable VSTHRD002 // Flags calls to Task.Result and Task.Wait
                var getTask = Task.Run<SymbolsDownloadResult>(async () =>
                {
                    var downloadResult = await Download.GetSymbolIds(paramsClient, typeId.TypeId, region);
                    if (downloadResult.Status != DownloadStatus.Success)
                    {
                        return new SymbolsDownloadResult(ConvertStatus(downloadResult.Status), downloadResult.Message);
                    }
                    else
                    {
                        // Each symbol string is wrapped as a ForgeTypeId without validation.
                        return new SymbolsDownloadResult(downloadResult.Result.ConvertAll(symbolId => new ForgeTypeId(symbolId)));
                    }
                });
                getTask.Wait();
#pragma warning restore VSTHRD002 // Flags calls to Task.Result and Task.Wait
                return getTask.Result;
            }
            finally
            {
                if (paramsClient != null)
                {
                    paramsClient.Dispose();
                }
            }
        }
        string IExternalServer.GetDescription()
        {
            return "Interact with the Forge Schema Service.";
        }

        string IExternalServer.GetName()
        {
            return "ForgeSchemaServer";
        }

        Guid IExternalServer.GetServerId()
        {
            // A fixed identity; changing it would register a different server with the host.
            return new Guid("298E3F16-2CA1-42EE-AF77-07503E80046F");
        }
        ExternalServiceId IExternalServer.GetServiceId()
        {
            return ExternalServices.BuiltInExternalServices.ForgeSchemaService;
        }

        string IExternalServer.GetVendorId()
        {
            return "ADSK";
        }

        /// <summary>
        /// The host is chosen on every client creation, following the staging setting of the
        /// credentials.
        /// </summary>
        static string AutodeskApiHost() {
            if(ApiCredentials.GetInstance().IsUsingStagingServer()){
                return "developer-stg.api.autodesk.com";
            }
            return "developer.api.autodesk.com";
        }

        /// <summary>
        /// The cancellation token is ignored because the token is fetched synchronously.
        /// </summary>
        static Task<string> GetToken(CancellationToken cancel) { 
            return Task.FromResult(ApiCredentials.GetInstance().GetOAuth2AccessToken());
        }

        static void RefreshToken() {
            // Called by the signer to invalidate the token, which forces a refresh of the OAuth2
            // token.
            ApiCredentials.GetInstance().RefreshOAuth2Token(true);
        }

        Parameters.IParametersClient MakeParametersClient()
        {
            var sc = new ServiceCollection();
            string host = AutodeskApiHost();
            sc.Configure<Parameters.ParametersThreeLeggedOptions>(opt =>
            {
                opt.RestClientOptions.Host = new()
                {
                    Host = host,
                    Path = "parameters/v1",
                    Scheme = "https"
                };
                opt.DesktopTokenProvider = GetToken;
                opt.DesktopTokenInvalidate = RefreshToken;
            });
            Parameters.IServiceCollectionExtension.AddParametersClientThreeLegged(sc);
            var sp = sc.BuildServiceProvider();

            // Resolution runs the option checks, so it throws if the token callbacks were not set.
            return sp.GetService<Parameters.IParametersClient>()!;
        }

        Administration.IAdministrationClient MakeAdministrationClient()
        {
            var sc = new ServiceCollection();
            string host = AutodeskApiHost();

            sc.Configure<ParametersServiceDB.Administration.AdministrationThreeLeggedOptions>(opt =>
            {
                opt.RestClientOptions.Host = new()
                {
                    Host = host,
                    Path = "bim360/admin/v1",
                    Scheme = "https"
                };
                opt.DesktopTokenProvider = GetToken;
                opt.DesktopTokenInvalidate = RefreshToken;
            });
            ParametersServiceDB.Administration.IServiceCollectionExtension.AddAdministrationClientThreeLegged(sc);
            var provider = sc.BuildServiceProvider();

            return provider.GetService<Administration.IAdministrationClient>()!;
        }

        /// <summary>
        /// NotFound maps to ParameterNotFound; unknown values fall back to NetworkError.
        /// </summary>
        static ParameterDownloadStatus ConvertStatus(DownloadStatus status)
        {
            switch (status)
            {
                case DownloadStatus.AccessDenied:
                    return ParameterDownloadStatus.AccessDenied;
                case DownloadStatus.BadRequest:
                    return ParameterDownloadStatus.BadRequest;
                case DownloadStatus.NetworkError:
                    return ParameterDownloadStatus.NetworkError;
                case DownloadStatus.NotFound:
                    return ParameterDownloadStatus.ParameterNotFound;
                case DownloadStatus.ServerError:
                    return ParameterDownloadStatus.ServerError;
                case DownloadStatus.Success:
                    return ParameterDownloadStatus.Succeeded;
                case DownloadStatus.Unauthenticated:
                    return ParameterDownloadStatus.Unauthenticated;
                default:
                    // We shouldn't get here. It depends on the server response
                    return ParameterDownloadStatus.NetworkError;
            }
        }

        /// <summary>
        /// Ids that are not built-in categories are silently skipped, and duplicates collapse in
        /// the set.
        /// </summary>
        static ISet<ElementId> ConvertCategoryTypeIds(List<string> categoryTypeIds)
        {
            HashSet<ElementId> revitIds = new HashSet<ElementId>();
            foreach (var id in categoryTypeIds)
            {
                ForgeTypeId forgeId = new ForgeTypeId(id);
                if (Category.IsBuiltInCategory(forgeId))
                {
                    revitIds.Add(new ElementId(Category.GetBuiltInCategory(forgeId)));
                }
            }
            return revitIds;
        }

        static ForgeTypeId ConvertGroupTypeId(string groupTypeId)
        {
            ForgeTypeId revitGroupTypeId = new ForgeTypeId(groupTypeId);
            if (ParameterUtils.IsBuiltInGroup(revitGroupTypeId))
            {
                return revitGroupTypeId;
            }
            else
            {
                return new ForgeTypeId();
            }
        }

    }
}

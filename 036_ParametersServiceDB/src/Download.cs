/*
 * Calls the Parameters and Administration REST clients and turns each response or exception into a
 * DownloadResult that holds either a value or a DownloadStatus, in most paths with the exception
 * message. GetSchema, GetBindings and GetSymbolIds query the parameters client by type id.
 * GetAccountDetails takes the owner account id from the type id and asks the administration client
 * for that account. GetBindings picks named metadata entries from the returned parameter and reads
 * each one through a small helper that falls back to empty, false or an empty list when the entry
 * is missing or has the wrong JSON type. Every public method ends in a catch for Exception, so
 * failures come back as a status rather than a throw.
 */
using Autodesk.Http;
using Autodesk.Http.OAuth;
using ParametersServiceDB.Administration;
using ParametersServiceDB.Parameters;
using ParametersServiceDB.Parameters.Entities;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json.Linq;
using System.Net;

namespace ParametersServiceDB
{
    public class Download
    {
        /// <summary>
        /// Returns the schema body as JSON text. Unlike the other methods here, a
        /// BadRequestException gives BadRequest rather than NotFound, and no exception message is
        /// copied into Message.
        /// </summary>
        public static async Task<DownloadResult<string>> GetSchema(Parameters.IParametersClient client, string typeId, string region)
        {
            try
            {
                string schema;
                Autodesk.Http.Fluent.JsonResponse<Newtonsoft.Json.Linq.JObject> schemaResponse = await client.GetSchema(typeId, region);
                schema = schemaResponse.Body.ToString();
                return new DownloadResult<string> { Result = schema };
            }
            catch (ArgumentException)
            {
                return new DownloadResult<string> { Status = DownloadStatus.NotFound };
            }
            catch (Parameters.BadRequestException)
            {
                return new DownloadResult<string> { Status = DownloadStatus.BadRequest };
            }
            catch (Parameters.ResourceNotFoundException)
            {
                // ResourceNotFoundException is caught before the general handler below. Any other
                // failure, including ones that are not HTTP errors, is reported as NetworkError.
                return new DownloadResult<string> { Status = DownloadStatus.NotFound };
            }
            catch (Exception)
            {
                return new DownloadResult<string> { Status = DownloadStatus.NetworkError };
            }
        }

        /// <summary>
        /// Worked example: "a.b.0123456789abcdef0123456789abcdef:x" becomes
        /// "01234567-89ab-cdef-0123-456789abcdef". A last segment of any other length is returned
        /// unchanged.
        /// </summary>
        private static string GetOwnerAccountId(string typeId)
        {
            // The account id is extracted from the namespace.
            // The namespace consists of period '.' separated segments [domain].[pathSegment1].[pathSegment2].....[pathSegmentN]
            // The last segment is the account id.
            // Account ids in the namespace are formatted as UUIDs without dashes. To format correctly they need dashes inserted.

            int colonPos = typeId.IndexOf(':');
            // Anything after the first colon is ignored. A prefix with no periods becomes its own
            // single segment.
            string[] segments = (colonPos >= 0 ? typeId.Substring(0, colonPos) : typeId).Split('.');
            string ownerAccountId = segments[segments.Length - 1];

            // The dashes split the 32 characters into groups of 8, 4, 4, 4 and 12, the usual UUID
            // layout.
            if (ownerAccountId.Length == 32)
            {
                ownerAccountId =
                    String.Join("-", [
                        ownerAccountId.Substring(0, 8),
                        ownerAccountId.Substring(8, 4),
                        ownerAccountId.Substring(12, 4),
                        ownerAccountId.Substring(16, 4),
                        ownerAccountId.Substring(20, 12)]);
            }

            return ownerAccountId;
        }

        private static string FindTypeIdMemberInJSON(JToken token)
        {
            // Dynamically typed JSON objects for version metadata are in the form of:
            //   {
            //      "id": <forge typeId string>
            //   }
            // where other extraneous members may also be specified.
            // This method expects the passed in token to be a JSON Object token, else it returns empty.
            if (token.Type == JTokenType.Object)
            {
                JToken id = token["id"];
                // A missing id member gives null, and a number or object id is ignored. In both
                // cases the method returns empty.
                if (id != null && id.Type == JTokenType.String)
                {
                    return id.ToString();
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Absent metadata, or a value that is not an object with a string id, gives an empty group
        /// id. ForgeSchemaServer then turns that into an empty ForgeTypeId through
        /// ConvertGroupTypeId.
        /// </summary>
        private static string ReadGroup(Metadata? metadata)
        {
            if (metadata == null)
            {
                return string.Empty;
            }
            return FindTypeIdMemberInJSON(metadata.Value);
        }

        /// <summary>
        /// Never returns null. For example [{"id":"a"},{"x":1},"b"] yields only "a", because the
        /// other two entries have no string id.
        /// </summary>
        private static List<string> ReadCategories(Metadata? metadata)
        {
            List<string> categories = new List<string>();
            // Categories in the metadata are in the form of:
            //   [
            //      {
            //          "id": <forge typeId string>
            //      }
            //   ]
            // where other extraneous members may also be specified.
            if (metadata != null)
            {
                if (metadata.Value.Type == JTokenType.Array)
                {
                    foreach (JToken category in metadata.Value)
                    {
                        string id = FindTypeIdMemberInJSON(category);
                        // Entries whose id is empty or whitespace are skipped rather than added.
                        if (!string.IsNullOrWhiteSpace(id))
                        {
                            categories.Add(id);
                        }
                    }
                }
            }
            return categories;
        }

        /// <summary>
        /// Only a JSON string is returned. GetBindings compares it case-insensitively with
        /// INSTANCE, so a missing, non-string or other value makes IsInstance false.
        /// </summary>
        private static string ReadInstanceTypeAssociation(Metadata? metadata)
        {
            if (metadata != null && metadata.Value.Type == JTokenType.String)
            {
                return metadata.Value.ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Only a JSON boolean true hides the parameter. A missing entry, or the string "true",
        /// reads as false, so Visible defaults to true.
        /// </summary>
        private static bool ReadIsHidden(Metadata? metadata)
        {
            if (metadata != null && metadata.Value.Type == JTokenType.Boolean)
            {
                return (bool)metadata.Value;
            }
            return false;
        }

        /// <summary>
        /// Returns the first entry whose Id equals id, so later duplicates are ignored. When
        /// nothing matches, the readers above get the default value and fall back.
        /// </summary>
        private static Metadata? FindMetadata(List<Metadata> metadata, string id)
        {
            return metadata.Find(md => md.Id == id);
        }

        /// <summary>
        /// Lists the owner account's parameters with a filter of just this type id. It then maps
        /// the categories, instanceTypeAssociation, isHidden and group metadata entries into
        /// DownloadOptions.
        /// </summary>
        public static async Task<DownloadResult<DownloadOptions>> GetBindings(IParametersClient client, string typeId, string region)
        {
            try
            {
                // The same owner account id is passed as both of the first two ListParameters
                // arguments.
                string oxId = GetOwnerAccountId(typeId);

                string[] ids = [typeId];
                Autodesk.Http.Fluent.JsonResponse<ParametersPage> bindingsPageResponse = await client.ListParameters(oxId, oxId, region, default(int?), default(int?), ids.ToList());
                ParametersPage bindingsPage = bindingsPageResponse.Body;

                // Only the first result is read, because the request filters on one type id. An
                // empty page throws here and ends in the final catch as NetworkError.
                Parameter binding = bindingsPage.Results[0];

                return new DownloadResult<DownloadOptions> {
                    Result = new DownloadOptions
                    {
                        CategoryTypeIds = ReadCategories(FindMetadata(binding.Metadata, "categories")),
                        IsInstance = string.Equals(
                            ReadInstanceTypeAssociation(FindMetadata(binding.Metadata, "instanceTypeAssociation")),
                            "INSTANCE",
                            StringComparison.OrdinalIgnoreCase),
                        Visible = !ReadIsHidden(FindMetadata(binding.Metadata, "isHidden")),
                        GroupTypeId = ReadGroup(FindMetadata(binding.Metadata, "group"))
                    }
                };
            }
            catch (Autodesk.Http.OAuth.OAuthTokenInvalidException ex)
            {
                // An OAuth token exception is reported the same way as the service's own
                // UnauthenticatedException below.
                return new DownloadResult<DownloadOptions>
                {
                    Status = DownloadStatus.Unauthenticated,
                    Message = ex.Message
                };
            }
            catch (Parameters.UnauthenticatedException ex)
            {
                return new DownloadResult<DownloadOptions>
                {
                    Status = DownloadStatus.Unauthenticated,
                    Message = ex.Message
                };
            }
            catch (Parameters.AccessDeniedException ex)
            {
                // AccessDeniedException and BadRequestException derive from ParametersException,
                // so their catches must stay above the ParametersException catch. C# rejects a
                // catch for a derived type that comes after the catch for its base.
                return new DownloadResult<DownloadOptions>
                {
                    Status = DownloadStatus.AccessDenied,
                    Message = ex.Message
                };
            }
            catch (Parameters.BadRequestException ex)
            {
                // Here a bad request is treated as a missing parameter, so callers see NotFound,
                // not BadRequest.
                return new DownloadResult<DownloadOptions>
                {
                    Status = DownloadStatus.NotFound,
                    Message = ex.Message
                };
            }
            catch (Parameters.ResourceNotFoundException ex)
            {
                return new DownloadResult<DownloadOptions>
                {
                    Status = DownloadStatus.NotFound,
                    Message = ex.Message
                };
            }
            catch (Parameters.ParametersException ex)
            {
                // Any other ParametersException is split by HTTP status: 500 becomes ServerError,
                // and every other code, such as 429 or 503, becomes NetworkError.
                if (ex.Response.StatusCode == System.Net.HttpStatusCode.InternalServerError)
                {
                    return new DownloadResult<DownloadOptions>
                    {
                        Status = DownloadStatus.ServerError,
                        Message = ex.Message
                    };
                }
                else
                {
                    return new DownloadResult<DownloadOptions>
                    {
                        Status = DownloadStatus.NetworkError,
                        Message = ex.Message
                    };
                }
            }
            catch (Exception ex)
            {
                // Anything not matched above, such as a failed index on an empty page, is reported
                // as NetworkError.
                return new DownloadResult<DownloadOptions>
                {
                    Status = DownloadStatus.NetworkError,
                    Message = ex.Message
                };
            }
        }

        /// <summary>
        /// Looks up the account for the type id's owner segment and returns its Name.
        /// GetOwnerAccountId inserts the dashes first, so the request uses the dashed form.
        /// </summary>
        public static async Task<DownloadResult<string>> GetAccountDetails(IAdministrationClient client, string typeId, string region)
        {
            try
            {
                string oxId = GetOwnerAccountId(typeId);

                return new DownloadResult<string>
                {
                    Result = (await client.GetAccount(oxId, region)).Body.Name
                };
            }
            catch (Autodesk.Http.OAuth.OAuthTokenInvalidException ex)
            {
                return new DownloadResult<string>
                {
                    Status = DownloadStatus.Unauthenticated,
                    Message = ex.Message
                };
            }
            catch (Administration.AdministrationException ex)
            {
                // The status comes from the HTTP code: 401 gives Unauthenticated, 403
                // AccessDenied, 404 NotFound and 500 ServerError. Any other code, such as 400,
                // stays NetworkError.
                DownloadStatus status = DownloadStatus.NetworkError;
                if (ex.Response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    status = DownloadStatus.Unauthenticated;
                }
                else if (ex.Response.StatusCode == System.Net.HttpStatusCode.Forbidden)
                {
                    status = DownloadStatus.AccessDenied;
                }
                else if (ex.Response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    status = DownloadStatus.NotFound;
                }
                else if (ex.Response.StatusCode == System.Net.HttpStatusCode.InternalServerError)
                {
                    status = DownloadStatus.ServerError;
                }
                return new DownloadResult<string>
                {
                    Status = status,
                    Message = ex.Message
                };
            }
            catch (Exception ex)
            {
                return new DownloadResult<string>
                {
                    Status = DownloadStatus.NetworkError,
                    Message = ex.Message
                };
            }

        }
        
        /// <summary>
        /// Returns the symbol id strings of the first result only.
        /// </summary>
        public static async Task<DownloadResult<List<string>>> GetSymbolIds(IParametersClient client, string typeId, string region)
        {
            try
            {
                Autodesk.Http.Fluent.JsonResponse<SymbolIdsPage> symbolIdsResponse = await client.GetSymbolIds(typeId, region);
                SymbolIdsPage symbolIdsPage = symbolIdsResponse.Body;
                List<SymbolIdsResult>  results = symbolIdsPage.Results;
                // A null or empty results list, or a first result with null SymbolIds, is turned
                // into a BadRequestException. It then goes through the same catch as a server 400
                // and comes back as NotFound, with this message.
                if (results is null || results.Count == 0 || results[0].SymbolIds is null)
                {
                    throw new BadRequestException("Unrecognized unit id");
                }


                // An empty SymbolIds list still counts as success, since only a null list is
                // rejected above.
                return new DownloadResult<List<string>>() { Result = results[0].SymbolIds };
            }
            catch (OAuthTokenInvalidException ex)
            {
                return new DownloadResult<List<string>>
                {
                    Status = DownloadStatus.Unauthenticated,
                    Message = ex.Message
                };
            }
            catch (UnauthenticatedException ex)
            {
                return new DownloadResult<List<string>>
                {
                    Status = DownloadStatus.Unauthenticated,
                    Message = ex.Message
                };
            }
            catch (AccessDeniedException ex)
            {
                return new DownloadResult<List<string>>
                {
                    Status = DownloadStatus.AccessDenied,
                    Message = ex.Message
                };
            }
            catch (BadRequestException ex)
            {
                return new DownloadResult<List<string>>
                {
                    Status = DownloadStatus.NotFound,
                    Message = ex.Message
                };
            }
            catch (ResourceNotFoundException ex)
            {
                return new DownloadResult<List<string>>
                {
                    Status = DownloadStatus.NotFound,
                    Message = ex.Message
                };
            }
            catch (ParametersException ex)
            {
                // Same split as in GetBindings: only 500 is a ServerError, and any other status is
                // treated as NetworkError.
                if (ex.Response.StatusCode == HttpStatusCode.InternalServerError)
                {
                    return new DownloadResult<List<string>>
                    {
                        Status = DownloadStatus.ServerError,
                        Message = ex.Message
                    };
                }

                return new DownloadResult<List<string>>
                {
                    Status = DownloadStatus.NetworkError,
                    Message = ex.Message
                };
            }
            catch (Exception ex)
            {
                return new DownloadResult<List<string>>
                {
                    Status = DownloadStatus.NetworkError,
                    Message = ex.Message
                };
            }
        }
    }

    /// <summary>
    /// Carries data from GetBindings to ForgeSchemaServer. CategoryTypeIds holds raw type id
    /// strings that ForgeSchemaServer later filters to built-in categories, and GroupTypeId is
    /// empty when no group was found.
    /// </summary>
    public class DownloadOptions
    {
        public List<string> CategoryTypeIds { get; set; }
        public bool IsInstance { get; set; }
        public bool Visible { get; set; }
        public string GroupTypeId { get; set; }
    }

    /// <summary>
    /// Success paths set only Result and leave Status at its default, which ForgeSchemaServer
    /// compares with DownloadStatus.Success. Failure paths set Status and leave Result null.
    /// </summary>
    public class DownloadResult<ResultType> where ResultType : class
    {
        public DownloadStatus Status { get; set; }
        public ResultType Result { get; set; }
        /// <summary>
        /// Stays empty unless an exception message is copied in. GetSchema never sets it.
        /// </summary>
        public string Message { get; set; } = string.Empty;
    }
}

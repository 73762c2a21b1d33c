/*
 * Fetches a model's last-modified time and last editor from the management service and returns
 * them as an SWCStatus. The constructor assigns SignRequest as the factory's static signing
 * callback before creating the model client from a shared static factory. getModelSWCStatusAsync
 * builds a Get request, waits for it to finish, lets Utility.CheckRequestSuccess judge and journal
 * the outcome, and returns null on any failure. SignRequest rebuilds the request URI with its
 * query re-appended in escaped form and turns the URL signed by ManageSSO into an authorization
 * header.
 */
using Autodesk.Bcg;
using Autodesk.Bcg.Net.Http;
using Autodesk.Revit.DB.Collaborate;
using Autodesk.RevitServer.Management.Client;
using Autodesk.RevitServer.Management.Client.ObjectModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace ModelBrowserDB.C4R
{
    public class ManagementServiceClient
    {
        private readonly IModelClient modelClient;

        public ManagementServiceClient()
        {
            // SignRequest is a static member of the factory, so constructing any instance
            // reassigns it for the whole process; it is set before CreateModelClient runs.
            ManagementClientFactory.SignRequest = new SignRequestMethod(SignRequest);
            this.modelClient = s_factory.CreateModelClient();
        }

        public async Task<SWCStatus> getModelSWCStatusAsync(System.Guid projectGuid, System.Guid modelGuid)
        {
            ModelBrowserDB.Utility.JournalCollaborationStatus("ModelBrowserDB.C4R.ManagementServiceClient.getModelAsync", string.Format("get model '{0}' in project '{1}'", modelGuid, projectGuid));
            var request = new ModelRequest
            {
                Action = Autodesk.RevitServer.Management.Client.ModelAction.Get,
                Project = new Project { Id = projectGuid },
                Model = new Model { Id = modelGuid },
            };
            var task = modelClient.Get(request);
            // WhenAny finishes without rethrowing a fault or cancellation, so the task's state
            // reaches CheckRequestSuccess instead of an exception escaping here.
            await Task.WhenAny(task).ConfigureAwait(false);

            if (!ModelBrowserDB.Utility.CheckRequestSuccess("ModelBrowserDB.C4R.ManagementServiceClient.getModelAsync", string.Format("get model '{0}' in project '{1}'", modelGuid, projectGuid), task))
            {
                // Null is the only failure signal to callers; the reason has already been
                // journaled.
                return null;
            }
            var model = task.Result;
            // Unspecified-kind times are relabelled as UTC, not converted: 10:00 Unspecified
            // becomes 10:00 UTC, while Local or UTC values pass through unchanged.
            DateTime time = model.LastTimeModified.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(model.LastTimeModified, DateTimeKind.Utc) : model.LastTimeModified;
            string user = model.LastUserEdited;
            var item = new SWCStatus
            {
                ModifiedDate = time,
                ModifiedBy = user
            };

            return item;
        }

        private static AuthenticationHeaderValue SignRequest(IRequest request)
        {
            UriStringBuilder uriBuilder = new UriStringBuilder(request.UnsignedUri);

            // The parsed parameters are copied out first, because the query is cleared next and
            // then rebuilt from this copy.
            Dictionary<string, HashSet<string>> queryParameters = uriBuilder.QueryComponents.ToDictionary(x => x.Key, x => x.Value);
            // WARNING: we must remove query string before signature, otherwise x-ads-param must encode all query string. Check SDK sample for details.
            uriBuilder.Query = "";

            StringBuilder urlToBeSigned = new StringBuilder(uriBuilder.ToUri().ToString());
            if (queryParameters.Any())
            {
                urlToBeSigned.Append("?");
            }
            bool firstParameter = true;
            foreach (var keyValue in queryParameters)
            {
                if (!firstParameter)
                {
                    urlToBeSigned.Append("&");
                }
                firstParameter = false;
                // Values are escaped with EscapeDataString and a key's several values are joined
                // by commas, so key a with values "x y" and "z" gives a=x%20y,z; keys are not
                // escaped.
                urlToBeSigned.Append(string.Format("{0}={1}", keyValue.Key, string.Join(",", keyValue.Value.Select(Uri.EscapeDataString))));
            }

            // Call ManageSSO to convert the URI to a signed URI
            var signedUrl = ManageSSO.getSignedUrl(urlToBeSigned.ToString(), request.Action);

            // Parse throws FormatException if the signed string is not a valid header value.
            return AuthenticationHeaderValue.Parse(signedUrl);
        }

        private static ManagementClientFactory s_factory = new ManagementClientFactory();
    }

    public class SWCStatus
    {
        /// <summary>
        /// Serialized names are camelCase for Newtonsoft consumers.
        /// </summary>
        [JsonProperty("modifiedDate")]
        public System.DateTime ModifiedDate { get; set; }

        [JsonProperty("modifiedBy")]
        public string ModifiedBy { get; set; }
    }
}

/*
 * Issues scenario and data-management HTTP requests through an injected fluent REST client, which
 * each instance owns and disposes. Each method checks its arguments, builds the request path from
 * fragments and, where a region is taken, sends it in an x-ads-region header. Through
 * WithExceptionOnFailure, failed replies surface as ScenarioRequestException carrying the status
 * code and reason phrase. GetScenario and GetScenariosOfRCM read the body as a string and parse it
 * themselves, reporting a missing body or a parse failure as a status code, while the other
 * methods let the fluent client deserialize the body.
 */
using Autodesk.Extensions;
using Autodesk.Http.Fluent;
using Autodesk.Http.Fluent.Implementation;
using System;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace Autodesk.ScenarioClient
{
    public class ScenarioClient : IScenarioClient
    {
        /// <summary>
        /// Owned by this instance: Dispose(true) disposes it, so it must not be shared with other
        /// users.
        /// </summary>
        private readonly IFluentRestClient _client;
        
        public ScenarioClient(IFluentRestClient client)
        {
            Check.IsNotNull(client, nameof(client));
            _client = client;
        }

        #region IDisposable Support
        /// <summary>
        /// Guards Dispose so that a second call does not dispose the fluent client again.
        /// </summary>
        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    _client.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
        
        public async Task<JsonResponse<ScenarioSchema>> GetScenario(string region, string projectId, string scenarioFileUrn)
        {
            Check.IsNotNullOrWhitespace(projectId, nameof(projectId));
            Check.IsNotNullOrWhitespace(scenarioFileUrn, nameof(scenarioFileUrn));
            Check.IsNotNullOrWhitespace(region, nameof(region));

            // The path is projects/{projectId}/scenarios/{scenarioFileUrn}, relative to the host
            // set in the REST options.
            var response = await _client.BuildRequest("GetScenario").GET
                .AddPathFragment("projects")
                .AddPathFragment(projectId)
                .AddPathFragment("scenarios")
                .AddPathFragment(scenarioFileUrn)
                .SendingNoBody
                .WithHeader("x-ads-region", region)
                .WithExceptionOnFailure(msg => new ScenarioRequestException(msg.StatusCode, msg.ReasonPhrase))
                .GetResponseAsStringAsync()
                .ConfigureAwait(false);

            // A null response or a null body produces a result with no Body. Its status is the
            // response's own when there is one, otherwise 500.
            if (response?.Body == null)
            {
                return new JsonResponse<ScenarioSchema>() { StatusCode = response?.StatusCode ?? HttpStatusCode.InternalServerError };
            }

            try
            {
                // The using disposes the document when the method returns, so FromJsonDocument
                // must copy what it needs out of the JsonElement rather than hold on to it. Any
                // parse or mapping exception falls to the catch below and becomes a bodiless 500.
                using var jsonDoc = JsonDocument.Parse(response.Body);

                var scenario = ScenarioSchema.FromJsonDocument(jsonDoc.RootElement);

                return new JsonResponse<ScenarioSchema>()
                {
                    Body = scenario,
                    StatusCode = response.StatusCode
                };
            }
            catch (Exception)
            {
                return new JsonResponse<ScenarioSchema>() { StatusCode = HttpStatusCode.InternalServerError };
            }
        }

        /// <summary>
        /// Sends GET projects/{projectId}/files/{rcmFileUrn}/scenarios and lets the fluent client
        /// deserialize the reply straight into RCMScenariosSchema, with no null-body handling of
        /// its own.
        /// </summary>
        public async Task<JsonResponse<RCMScenariosSchema>> GetScenariosOfRCMOld(string region, string projectId, string rcmFileUrn)
        {
            Check.IsNotNullOrWhitespace(projectId, nameof(projectId));
            Check.IsNotNullOrWhitespace(rcmFileUrn, nameof(rcmFileUrn));
            Check.IsNotNullOrWhitespace(region, nameof(region));

            var response = await _client.BuildRequest("GetScenario").GET
                .AddPathFragment("projects")
                .AddPathFragment(projectId)
                .AddPathFragment("files")
                .AddPathFragment(rcmFileUrn)
                .AddPathFragment("scenarios")
                .SendingNoBody
                .WithHeader("x-ads-region", region)
                .WithExceptionOnFailure(msg => new ScenarioRequestException(msg.StatusCode, msg.ReasonPhrase))
                .GetResponseAsync<RCMScenariosSchema>()
                .ConfigureAwait(false);

            return response;
        }

        public async Task<JsonResponse<RCMScenariosSchema>> GetScenariosOfRCM(string region, string projectId, string rcmFileUrn)
        {
            Check.IsNotNullOrWhitespace(projectId, nameof(projectId));
            Check.IsNotNullOrWhitespace(rcmFileUrn, nameof(rcmFileUrn));
            Check.IsNotNullOrWhitespace(region, nameof(region));

            // Builds a JSON array holding one object whose sourceFileUrns property is the single
            // URN. For example, rcmFileUrn "u1" gives one element with sourceFileUrns = "u1".
            var sorceFileUrns = new[]
            {
                new { sourceFileUrns = rcmFileUrn }
            };

            // Sends POST projects/{projectId}/files/{rcmFileUrn}/sourceReferences. Null-body and
            // parse-failure handling below matches GetScenario.
            var response = await _client.BuildRequest("GetScenariosOfRCM").POST
                .AddPathFragment("projects")
                .AddPathFragment(projectId)
                .AddPathFragment("files")
                .AddPathFragment(rcmFileUrn)
                .AddPathFragment("sourceReferences")
                .SendingJsonBody(sorceFileUrns)
                .WithHeader("x-ads-region", region)
                .WithExceptionOnFailure(msg => new ScenarioRequestException(msg.StatusCode, msg.ReasonPhrase))
                .GetResponseAsStringAsync()
                .ConfigureAwait(false);

            if (response?.Body == null)
            {
                return new JsonResponse<RCMScenariosSchema>() { StatusCode = response?.StatusCode ?? HttpStatusCode.InternalServerError };
            }

            try
            {
                using var jsonDoc = JsonDocument.Parse(response.Body);

                // The requested URN is passed along with the root element when the schema is
                // built.
                var scenarios = RCMScenariosSchema.GetRCMScenariosFromResponse(jsonDoc.RootElement, rcmFileUrn);

                return new JsonResponse<RCMScenariosSchema>()
                {
                    Body = scenarios,
                    StatusCode = response.StatusCode
                };
            }
            catch (Exception)
            {
                return new JsonResponse<RCMScenariosSchema>() { StatusCode = HttpStatusCode.InternalServerError };
            }
        }

        public async Task<JsonResponse<ScenarioModelForgeDMSchema>> GetRCMModelInfo(string projectId, string fileUrn)
        {
            Check.IsNotNullOrWhitespace(projectId, nameof(projectId));
            Check.IsNotNullOrWhitespace(fileUrn, nameof(fileUrn));

            // The ID is prefixed only when it lacks "b.": "1234" becomes "b.1234", while "b.1234"
            // is left as is. Callers may therefore pass either form.
            if (!projectId.StartsWith("b."))
            {
                projectId = "b." + projectId;
            }

            // Sends GET projects/{projectId}/items/{fileUrn} without a region header.
            var response = await _client.BuildRequest("GetRCMModelInfo").GET
                .AddPathFragment("projects")
                .AddPathFragment(projectId)
                .AddPathFragment("items")
                .AddPathFragment(fileUrn)
                .SendingNoBody
                .WithExceptionOnFailure(msg => new ScenarioRequestException(msg.StatusCode, msg.ReasonPhrase))
                .GetResponseAsync<ScenarioModelForgeDMSchema>()
                .ConfigureAwait(false);

            return response;
        }

        public async Task<JsonResponse<HubForgeDMSchema>> GetHubInfo(string hubId)
        {
            Check.IsNotNullOrWhitespace(hubId, nameof(hubId));

            // The same "b." prefix rule applies. The request goes to hubs/{hubId}.
            if (!hubId.StartsWith("b."))
            {
                hubId = "b." + hubId;
            }

            var response = await _client.BuildRequest("GetHubInfo").GET
                .AddPathFragment("hubs")
                .AddPathFragment(hubId)
                .SendingNoBody
                .WithExceptionOnFailure(msg => new ScenarioRequestException(msg.StatusCode, msg.ReasonPhrase))
                .GetResponseAsync<HubForgeDMSchema>()
                .ConfigureAwait(false);

            return response;
        }
    }
}

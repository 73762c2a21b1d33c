using Autodesk.Http.Fluent;

namespace Autodesk.ScenarioClient;

/// <summary>
/// The status of a message request
/// </summary>
public enum RequestStatus
{
    /// <summary>
    /// The request was sent and received successfully
    /// </summary>
    Success,

    /// <summary>
    /// The request failed due to insufficient permissions on the account to access the resource (403),
    /// or the reason could not be determined based on the status code returned
    /// </summary>
    AccessDenied,

    /// <summary>
    /// The hub ID, file URN, or other identifier was not found (404). This could indicate that the ID or URN points
    /// to a deleted or non-existent resource
    /// </summary>
    NotFound,

    /// <summary>
    /// The request failed to reach the target, likely due to a network disconnect (408)
    /// </summary>
    NetworkError,

    /// <summary>
    /// The server encountered an error while processing the request (5xx)
    /// </summary>
    ServerError,

    /// <summary>
    /// The request was unauthenticated (401)
    /// </summary>
    Unauthenticated,

    /// <summary>
    /// The request wasn't formatted correctly, and the server returned a HTTP response code 400
    /// </summary>
    BadRequest
}

/// <summary>
/// Disposing the client ends its use; callers should dispose it when done with all requests.
/// </summary>
public interface IScenarioClient : IDisposable
{
    Task<JsonResponse<ScenarioSchema>> GetScenario(string region, string projectId, string scenarioFileUrn);

    Task<JsonResponse<RCMScenariosSchema>> GetScenariosOfRCM(string region, string projectId, string rcmFileUrn);

    /// <summary>
    /// Older form of GetScenariosOfRCM, kept beside it and returning the same schema.
    /// </summary>
    Task<JsonResponse<RCMScenariosSchema>>
        GetScenariosOfRCMOld(string region, string projectId, string rcmFileUrn);

    /// <summary>
    /// Unlike the scenario calls, this and GetHubInfo take no region argument.
    /// </summary>
    Task<JsonResponse<ScenarioModelForgeDMSchema>> GetRCMModelInfo(string projectId, string fileUrn);

    Task<JsonResponse<HubForgeDMSchema>> GetHubInfo(string hubId);
}

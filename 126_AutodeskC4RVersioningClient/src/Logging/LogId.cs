/*
 * Names each client operation for logging. Every member carries a LoggingId attribute whose string
 * equals the member name, so renaming a member without also changing its attribute string makes
 * the two differ. Eleven members match the IVersioningClient methods one to one, and two more name
 * signed URL lookups.
 */
namespace Autodesk.C4R.Versioning.Client.Logging
{
    public enum LogId
    {
        [LoggingId("GetAllPublishedModelsStatus")] GetAllPublishedModelsStatus,
        [LoggingId("GetModelVersions")] GetModelVersions,
        [LoggingId("GetSpecificPublishedModelVersionInfo")] GetSpecificPublishedModelVersionInfo,
        [LoggingId("PublishModelLatestVersion")] PublishModelLatestVersion,
        [LoggingId("RestoreModelVersion")] RestoreModelVersion,
        [LoggingId("GetJobStatus")] GetJobStatus,
        [LoggingId("PublishModelLatestVersionWithoutLinks")] PublishModelLatestVersionWithoutLinks,
        [LoggingId("PublishModelLatestVersionWithSpecifiedPublishType")] PublishModelLatestVersionWithSpecifiedPublishType,
        [LoggingId("BatchGetSignedUrlsForS3ModelsRvts")] BatchGetSignedUrlsForS3ModelsRvts,
        [LoggingId("GetSignedUrlForModelVersionLinksFile")] GetSignedUrlForModelVersionLinksFile,
        [LoggingId("GetSignedUrls")] GetSignedUrls,
        [LoggingId("PublishLatestModelVersionToAecdm")] PublishLatestModelVersionToAecdm,
        [LoggingId("PublishAllModelsToAecdmInProject")] PublishAllModelsToAecdmInProject,
    }
}

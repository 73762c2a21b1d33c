/*
 * Holds string constants for URI parts, such as projects, models, history, versions, publish, jobs
 * and signed URLs, and for names such as offset, limit and orderBy. Because they are const, their
 * values are copied into each calling assembly at compile time, so changing one requires
 * rebuilding the callers.
 */
using Autodesk.C4R.Versioning.Client.Entities;
using Autodesk.C4R.Versioning.Client.Logging;
using Autodesk.C4R.Versioning.Client.Requests;
using Autodesk.Http;
using Autodesk.Http.Fluent;
using Autodesk.Http.Logging;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace Autodesk.C4R.Versioning.Client
{
    public static class UriNames
    {
        public const string ProjectsPath = "projects";
        public const string ModelsPath = "models";
        public const string History = "history";
        public const string Submitters = "submitters";
        public const string StartTime = "startTime";
        public const string EndTime = "endTime";
        public const string OrderBy = "orderBy";
        public const string Offset = "offset";
        public const string Limit = "limit";
        public const string Versions = "versions";
        /// <summary>
        /// This is the only value that starts with a hyphen, and that character is part of the
        /// text, so keep it when editing.
        /// </summary>
        public const string ToLatest = "-latest";
        public const string Publish = "publish";
        public const string Jobs = "jobs";
        public const string Latest = "latest";
        public const string Public = "public";
        public const string All = "all";

        public const string SignedUrls = "signedUrls";
        public const string S3 = "s3";
        public const string IncludeHost = "includeHost";
        public const string LinkedFiles = "linked-files";

        public const string PublishToAecdm = "publishToAecdm";
    }
}

namespace Autodesk.C4R.Versioning.Client.Requests
{
    using System;
    using System.Collections.Generic;
    using Entities;

    /// <summary>
    /// Request to get signed urls for all files linked to a revit model.
    /// </summary>
    public class GetSignedUrlsRequest : BaseRequest
    {
        /// <summary>
        /// C4R project Id.
        /// </summary>
        public Guid ProjectId { get; set; }

        /// <summary>
        /// C4R Model Id.
        /// </summary>
        public Guid ModelId { get; set; }

        /// <summary>
        /// Model version id, defaults to latest
        /// </summary>
        public int ModelVersion { get; set; }

        /// <summary>
        /// Pagination used for the linked files.
        /// </summary>
        public PaginationInfo PaginationInfo { get; set; }

        /// <summary>
        /// Pairs of strings used to filter the linked files; null applies no filter.
        /// </summary>
        public List<(string, string)> Filter { get; set; }

        /// <summary>
        /// Defaults to true, so the host file is included unless a caller turns it off.
        /// </summary>
        public bool IncludeHost { get; set; } = true;
    }
}

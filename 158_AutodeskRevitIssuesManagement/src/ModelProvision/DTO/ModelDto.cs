using System;

namespace Autodesk.Revit.Issues.Management.ModelProvision.DTO
{
    /// <summary>
    /// The empty constructor is kept for deserialization and callers filling fields by hand.
    /// </summary>
    public class ModelDto // this naming matches Model Load API requests and responses
    {
        public ModelDto()
        {
        }

        /// <summary>
        /// Copies identity from PermanentId (ModelUrn becomes ItemId) plus file, time and region
        /// fields; a null argument throws.
        /// </summary>
        public ModelDto(IssueModelProps issueModelProps)
        {
            if (issueModelProps == null)
                throw new ArgumentNullException(nameof(issueModelProps));

            AccountId = issueModelProps.PermanentId.AccountId;
            ItemId = issueModelProps.PermanentId.ModelUrn;
            ProjectId = issueModelProps.PermanentId.ProjectId;

            FileName = issueModelProps.FileName;
            FilePath = issueModelProps.FilePath;
            FolderPath = issueModelProps.FolderPath;

            LastModifiedTime = issueModelProps.LastModifiedTime;
            LastModifiedTimeDisplayText = issueModelProps.LastModifiedTimeDisplayText;

            IsLoaded = issueModelProps.IsLoaded;
            ModelType = issueModelProps.ModelType;
            ParentId = issueModelProps.ParentId;
            VersionId = issueModelProps.VersionId;

            Region = issueModelProps.Region;
        }


        public string? AccountId { get; set; }
        public string? ItemId { get; set; }
        public string? ProjectId { get; set; }

        /// <summary>
        /// e.g. 002-Architecture-Design Development v0002 - WIP - Current.rvt
        /// </summary>
        public string? FileName { get; set; }

        /// <summary>
        /// e.g. C:\Temp\GUID.TMP.rvt<br/>
        /// Must not be empty or whitespace if fully populated for a model, otherwise model load in RIA would fail
        /// </summary>
        public string? FilePath { get; set; }

        /// <summary>
        /// This is used to display Model details at full if given
        /// </summary>
        public string? FolderPath { get; set; }

        public DateTime LastModifiedTime { get; set; }

        public string? LastModifiedTimeDisplayText { get; set; }

        public bool IsLoaded { get; set; }

        public ModelType ModelType { get; set; }

        public string? ParentId { get; set; }

        public string? VersionId { get; set; }

        public string? Region { get; set; }
    }
}

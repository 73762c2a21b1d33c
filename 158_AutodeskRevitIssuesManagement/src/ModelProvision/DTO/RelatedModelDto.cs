/*
 * Flat, settable copy of RelatedModelProps. The constructor copies the props' fields and unpacks
 * their PermanentId into AccountId, ProjectId and ItemId. ToRelatedModelProps builds a new
 * RelatedModelProps from the DTO's current values.
 */
using System;

namespace Autodesk.Revit.Issues.Management.ModelProvision.DTO
{
    public class RelatedModelDto
    {
        public RelatedModelDto(RelatedModelProps relatedModelProps)
        {
            if (relatedModelProps == null)
                throw new ArgumentNullException(nameof(relatedModelProps));

            IsSelected = relatedModelProps.IsSelected;

            IsLoaded = relatedModelProps.IsLoaded;
            FileName = relatedModelProps.FileName;
            FilePath = relatedModelProps.FilePath;
            AccountId = relatedModelProps.PermanentId.AccountId;
            ProjectId = relatedModelProps.PermanentId.ProjectId;
            ParentId = relatedModelProps.ParentId;
            // ItemId holds the PermanentId's ModelUrn, and ToRelatedModelProps passes it back as
            // the middle PermanentId argument.
            ItemId = relatedModelProps.PermanentId.ModelUrn;
            VersionNumber = relatedModelProps.VersionNumber;
            FolderPath = relatedModelProps.FolderPath;

            LastModifiedTime = relatedModelProps.LastModifiedTime;
            LastModifiedTimeDisplayText = relatedModelProps.LastModifiedTimeDisplayText;
        }

        public bool IsSelected { get; set; }

        public bool IsLoaded { get; set; }

        public string? FileName { get; set; }

        public string? FilePath { get; set; }

        public string? AccountId { get; set; }
        public string? ProjectId { get; set; }

        public string? ParentId { get; set; }

        public string? ItemId { get; set; }
        public string? VersionId { get; set; }
        public string? VersionNumber { get; set; }

        public string? FolderPath { get; set; }

        public DateTime LastModifiedTime { get; set; }

        public string? LastModifiedTimeDisplayText { get; set; }

        public RelatedModelProps ToRelatedModelProps()
        {
            // A new PermanentId is built from AccountId, ItemId and ProjectId in that order.
            // Values edited on this DTO after construction are therefore what the props receive.
            var permanentId = new PermanentId(AccountId, ItemId, ProjectId);

            // The object initializer runs after the RelatedModelProps constructor, so these values
            // replace whatever that constructor set for the same properties.
            var props = new RelatedModelProps(permanentId)
            {
                IsSelected = IsSelected,
                IsLoaded = IsLoaded,
                FileName = FileName,
                FilePath = FilePath,
                ParentId = ParentId,
                VersionNumber = VersionNumber,
                FolderPath = FolderPath,
                LastModifiedTime = LastModifiedTime,
                LastModifiedTimeDisplayText = LastModifiedTimeDisplayText
            };

            return props;
        }
    }
}

/*
 * Mutable description of a model used by the issues code: its PermanentId identity, file and
 * folder details, version data, region and deletion flag. Instances come from a PermanentId alone,
 * from a ModelVersion with its fields copied, or from the internal parameterless constructor;
 * callers such as PropsProvider fill in properties like Region afterwards.
 */
using Autodesk.Revit.Issues.Management.Forge.Entities;

namespace Autodesk.Revit.Issues.Management.ModelProvision
{
    public class IssueModelProps
    {
        /// <summary>
        /// Starts empty rather than null; PropsProvider.GetProps overwrites it with the region
        /// looked up for the account.
        /// </summary>
        public string Region { get; set; } = string.Empty;

        internal IssueModelProps () {}
        
        public IssueModelProps (PermanentId permanentId)
        {
            PermanentId = Ensure.IsNotNull(permanentId, nameof(permanentId));
        }

        /// <summary>
        /// Builds the identity from the version's AccountId, ItemId and ProjectId, the ItemId
        /// becoming the model URN; IsLoaded, ModelType and LastModifiedTime keep their defaults.
        /// </summary>
        public IssueModelProps(ModelVersion relatedModel)
        {
            Ensure.IsNotNull(relatedModel, nameof(relatedModel));
            PermanentId =
                new PermanentId(relatedModel.AccountId, relatedModel.ItemId, relatedModel.ProjectId);
            FilePath = relatedModel.FilePath;
            FolderPath = relatedModel.FolderPath;
            FileName = relatedModel.FileName;
            VersionNumber = relatedModel.VersionNumber;
            VersionId = relatedModel.VersionId;
            ParentId = relatedModel.ParentId;
            IsDeleted = relatedModel.IsDeleted;
        }

        public PermanentId PermanentId { get; set; }

        public bool IsLoaded { get; set; }
        public ModelType ModelType { get; set; }

        public string? FileName { get; set; }

        public string? FilePath { get; set; }
        public string? ParentId { get; set; }
        public string? VersionId { get; set; }
        public string? VersionNumber { get; set; }
        public string? FolderPath { get; set; }

        public DateTime LastModifiedTime { get; set; }

        /// <summary>
        /// Date and Time of the last model modification in local timezone, formatted using current locale settings.
        /// This is the only field computed in the plugin. The rest are from data.
        /// </summary>
        public string? LastModifiedTimeDisplayText { get; set; }

        public bool IsDeleted { get; set; }
    }
}

/*
 * IssueModelProps with a selection flag for related models. The copy constructor keeps the
 * source's PermanentId instance and copies its file, version, load and region fields; IsDeleted is
 * not copied and stays false.
 */
using Autodesk.Revit.Issues.Management.Forge.Entities;

namespace Autodesk.Revit.Issues.Management.ModelProvision
{
    public class RelatedModelProps : IssueModelProps
    {
        internal RelatedModelProps () {}

        public RelatedModelProps(PermanentId permanentId) : base (permanentId)
        {
        }

        public RelatedModelProps(IssueModelProps props, bool isSelected = false) : this(
            Ensure.IsNotNull(props, nameof(props)).PermanentId
        )
        {
            FileName = props.FileName;
            FilePath = props.FilePath;
            FolderPath = props.FolderPath;
            ParentId = props.ParentId;
            LastModifiedTime = props.LastModifiedTime;
            LastModifiedTimeDisplayText = props.LastModifiedTimeDisplayText;
            IsLoaded = props.IsLoaded;
            ModelType = props.ModelType;
            VersionId = props.VersionId;
            VersionNumber = props.VersionNumber;
            IsSelected = isSelected;
            Region = props.Region;
        }

        public bool IsSelected { get; set; }
    }
}

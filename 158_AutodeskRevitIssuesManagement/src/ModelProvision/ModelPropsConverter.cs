/*
 * Converts IssueModelProps into the Model DTO, returning null for null input.
 */
using Autodesk.Revit.Issues.Management.ModelProvision.DTO;
using Microsoft.Extensions.Logging;

namespace Autodesk.Revit.Issues.Management.ModelProvision
{
    public static class ModelPropsConverter
    {
        public static Model? ConvertToModel(IssueModelProps? props, ILogger? logger = null)
        {
            if (props == null)
            {
                return null;
            }

            // A failed parse leaves versionNumber at 0, so a VersionNumber of "7" gives 7 while
            // null or "v7" gives 0 and, when a logger is given, a warning.
            var hasValidVersion = int.TryParse(props.VersionNumber, out var versionNumber);
            if (!hasValidVersion && logger != null)
            {
                logger.LogWarning(
                    "RIA: Model version number cannot be parsed: {Filename}, ItemId: {ItemId}", props.FileName,
                    props.PermanentId.ModelUrn);
            }

            // Id and LineageUrn both take the model URN, DisplayName repeats FileName, and
            // FolderUrn comes from ParentId.
            var model = new Model
            {
                FileName = props.FileName,
                DisplayName = props.FileName,
                Id = props.PermanentId.ModelUrn,
                VersionNumber = versionNumber,
                VersionUrn = props.VersionId,
                FolderUrn = props.ParentId,
                LineageUrn = props.PermanentId.ModelUrn,
                FolderPath = props.FolderPath,
                AccountId = props.PermanentId.AccountId,
                ProjectId = props.PermanentId.ProjectId,
                Region = props.Region.ToString()
            };

            return model;
        }
    }
}

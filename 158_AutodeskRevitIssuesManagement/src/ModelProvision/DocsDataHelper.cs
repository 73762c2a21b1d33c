/*
 * Extension that unpacks IssueModelProps into the values used for Docs lookups, deriving a project
 * GUID and a numeric version.
 */
using System;
using System.Globalization;
using Autodesk.Extensions;
using Autodesk.Revit.Issues.Management.Forge;

namespace Autodesk.Revit.Issues.Management.ModelProvision;

public static class DocsDataHelper
{
    public static (Guid ProjectId, string VersionUrn, string VersionId, int Version, string? Region, string FilePath) GetDocsData(this IssueModelProps modelProps)  
    {  
        Check.IsNotNull(modelProps, nameof(modelProps));
  
        // The version number is the text after the last '='. A VersionId ending in "=7" gives 7;
        // one with no '=' is parsed whole; non-numeric text makes int.Parse throw.
        var versionParts = modelProps.VersionId.Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries);  
        return (
            Guid.Parse(modelProps.PermanentId.ProjectId.StripForgePrefix()),
            modelProps.PermanentId.ModelUrn, 
            modelProps.VersionId,  
            int.Parse(versionParts[^1], CultureInfo.InvariantCulture),  
            modelProps.Region,
            modelProps.FilePath
        );
    }
}

/*
 * Higher-level entry point for desktop connector lookups: it checks availability, resolves file
 * properties by local path or by permanent id triplets, and browses folders from the root or from
 * a project's root. The path-keyed and keyed-triplet overloads return dictionaries, so each result
 * can be matched back to its key. GetFileForgeProperties is marked obsolete in favour of the path
 * and permanent-id variants.
 */
using System.Collections.Generic;

namespace Autodesk.Revit.Issues.Management.DesktopConnector;

public interface IDesktopConnectorFacade
{
    bool IsDesktopConnectorAvailable();

    [System.Obsolete("Prefer GetFileForgePropertiesByFilePaths or GetFileForgePropertiesByPermanentId")]
    IReadOnlyDictionary<string, IFileForgeProperties> GetFileForgeProperties(IReadOnlyCollection<string> filePaths);
    IReadOnlyDictionary<string, IFileForgeProperties> GetFileForgePropertiesByFilePaths(IReadOnlyCollection<string> filePaths);
    IFileForgeProperties GetFileForgePropertiesByPermanentId(PermanentIdTriplet permanentIdTriplet);
    IEnumerable<IFileForgeProperties> GetFileForgePropertiesByPermanentIds(IEnumerable<PermanentIdTriplet> permanentIdTriplets);
    IReadOnlyDictionary<string, IFileForgeProperties> GetFileForgePropertiesByPermanentIds(IEnumerable<KeyValuePair<string, PermanentIdTriplet>> permanentIdTriplets);
    IEnumerable<IItemFacade> GetFolderContents(string relativePath);
    IItemFacade GetRootForProject(string accountId, string projectId);
    IItemFacade GetRoot();
}

using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Autodesk.DesktopConnector.API;
using Autodesk.Revit.Issues.Management.DesktopConnector.Adapters;
using Autodesk.Revit.Issues.Management.DesktopConnector.Internals;
using Autodesk.Revit.Issues.Management.DesktopConnector.SystemAdapters;

namespace Autodesk.Revit.Issues.Management.DesktopConnector;

/// <summary>
/// Implementation of <see cref="IDesktopConnectorFacade"/>.
/// This is the first step in producing an application-agnostic library so that downstream applications only depend on this library,
/// not the underlying Desktop Connector library.
/// </summary>
public partial class DesktopConnectorFacade : IDesktopConnectorFacade
{
    private const string Bim360DocsDrive = "Autodesk.DataSourceType.BIMDocs";
    private const string ForgeHubIdKey = "ForgeHubId";
    private const string ForgeItemIdKey = "ForgeItemId";
    private const string ForgeProjectIdKey = "ForgeProjectId";
    private const string ForgeParentIdKey = "ForgeParentId";
    private const string ForgeVersionIdKey = "ForgeVersionId";
    private const string ForgeVersionNumberKey = "ForgeVersionNumber";
    /// <summary>
    /// Every call refuses the drive unless it defines all six of these properties, so adding a key
    /// here tightens the check in SafeDocsDriveCall as well as widening what
    /// GetModelPropertiesForItem fetches.
    /// </summary>
    private static readonly string[] RequiredPropDefIds = [ForgeHubIdKey, ForgeItemIdKey, ForgeProjectIdKey, ForgeParentIdKey, ForgeVersionIdKey, ForgeVersionNumberKey];
    private readonly IDesktopConnectorServiceAdapterFactory _desktopConnectorServiceFactory;
    private readonly IPathAdapter _pathAdapter;
    private readonly IGenericSerializer _serializer;

    internal DesktopConnectorFacade(IDesktopConnectorServiceAdapterFactory desktopConnectorServiceFactory, IPathAdapter pathAdapter,
        IGenericSerializer serializer)
    {
        _desktopConnectorServiceFactory = desktopConnectorServiceFactory;
        _pathAdapter = pathAdapter;
        _serializer = serializer;
    }

    [ExcludeFromCodeCoverage]
    public DesktopConnectorFacade() : this(new DesktopConnectorServiceAdapterFactory(), new PathAdapter(), new GenericSerializer())
    {
        // no-op
    }

    /// <summary>
    /// Returns whether the Desktop Connector Service is present and available.
    /// </summary>
    /// <returns><c>true</c> if available; <c>false</c> if not.</returns>
    public bool IsDesktopConnectorAvailable()
    {
        // A fresh service is created and disposed per call; nothing is kept between calls, so
        // availability is checked anew each time.
        using var service = _desktopConnectorServiceFactory.Factory();
        return service.IsAvailable();
    }

    /// <summary>
    /// Gets the root item for the BIM360 Docs drive.
    /// </summary>
    /// <returns>The root item for the BIM360 Docs drive.</returns>
    /// <exception cref="DesktopConnectorFacadeNoDriveException">Thrown when the BIM360 Docs drive does not exist.</exception>
    /// <exception cref="DesktopConnectorFacadeOtherErrorException">Thrown for unexpected Desktop Connector API errors.</exception>
    public IItemFacade GetRoot() => SafeDocsDriveCall((_, drive) => new ItemFacade(drive.Root));

    /// <summary>
    /// Gets the root item for a particular BIM360 Account within a project.
    /// </summary>
    /// <param name="accountId">BIM360 Account Id.</param>
    /// <param name="projectId">BIM360 Project Id.</param>
    /// <returns>The root item for a BIM360 Account within a project.</returns>
    /// <exception cref="DesktopConnectorFacadeNoDriveException">Thrown when the BIM360 Docs drive does not exist.</exception>
    /// <exception cref="DesktopConnectorFacadeNotFoundException">Thrown if the specified BIM360 Account folder does not exist or the specified project does not exist within that folder.</exception>
    /// <exception cref="DesktopConnectorFacadeOtherErrorException">Thrown for unexpected Desktop Connector API errors.</exception>
    public IItemFacade GetRootForProject(string accountId, string projectId)
    {
        return SafeDocsDriveCall((service, drive) =>
        {
            if (drive.Root is null)
            {
                throw new DesktopConnectorFacadeNotFoundException();
            }

            var accountFolders = service.GetFolderContents(drive.Root.Id);
            IItemAdapter? accountFolder = null;

            foreach (var item in accountFolders)
            {
                // One properties request per account folder, so the cost grows with the number of
                // accounts; the loop stops at the first folder whose hub id matches.
                var mp = service.GetProperties(new[] { item.Id }, ForgeHubIdKey);
                var itemAccountId = FileForgeProperties.GetModelPropertyAsString(mp.Values, ForgeHubIdKey);

                // Ordinal string equality, so an id that differs only in case does not match and
                // ends in NotFound.
                if (itemAccountId != accountId)
                {
                    continue;
                }

                accountFolder = item;
                break;
            }

            if (accountFolder is null)
            {
                throw new DesktopConnectorFacadeNotFoundException();
            }

            // Only the matched account folder is searched, so a project id that exists under a
            // different account still ends in NotFound.
            var projectFolders = service.GetFolderContents(accountFolder.Id);
            IItemAdapter? projectFolder = null;

            foreach (var item in projectFolders)
            {
                var mp = service.GetProperties(new[] { item.Id }, ForgeProjectIdKey);

                var itemProjectId = FileForgeProperties.GetModelPropertyAsString(mp.Values, ForgeProjectIdKey);

                if (itemProjectId != projectId)
                {
                    continue;
                }

                projectFolder = item;
                break;
            }

            if (projectFolder is null)
            {
                throw new DesktopConnectorFacadeNotFoundException();
            }

            return new ItemFacade(projectFolder);
        });
    }

    /// <summary>
    /// Gets the contents of a given folder.
    /// </summary>
    /// <param name="relativePath">The relative path of the folder without the BIM360 Docs drive root.
    /// For example: "Account/Project/Project Files".</param>
    /// <returns>A list of <see cref="IItemFacade">items</see> representing the folder's contents.</returns>
    /// <exception cref="DesktopConnectorFacadeNoDriveException">Thrown when the BIM360 Docs drive does not exist.</exception>
    /// <exception cref="DesktopConnectorFacadeNotFoundException">Thrown when the specified folder path is not found.</exception>
    /// <exception cref="DesktopConnectorFacadeOtherErrorException">Thrown for unexpected Desktop Connector API errors.</exception>
    public IEnumerable<IItemFacade> GetFolderContents(string relativePath)
    {
        return SafeDocsDriveCall(
            (service, drive) =>
            {
                // Single throws if the path lookup returns no item or more than one; that
                // exception is not an ApiException, so it escapes SafeDocsDriveCall unwrapped.
                var item = service.GetItemsByRelativePaths(drive.Id, new[] { relativePath }).Single();
                var folderContents = service.GetFolderContents(item.Id);

                // The Select is lazy and runs after the service has been disposed; it only wraps
                // items already fetched, so no further service call happens.
                return folderContents.Select(ir => new ItemFacade(ir));
            }
        );
    }

    /// <summary>
    /// Gets the BIM360 Forge properties for a list of files.
    /// </summary>
    /// <param name="filePaths">A list of paths to files for which to get the Model properties.</param>
    /// <returns>A dictionary mapping the original file path to its Model properties.</returns>
    /// <exception cref="DesktopConnectorFacadeNoDriveException">Thrown when the BIM360 Docs drive does not exist.</exception>
    /// <exception cref="DesktopConnectorFacadeNotFoundException">Thrown when the file is not found on the BIM360 Drive.</exception>
    /// <exception cref="DesktopConnectorFacadeNotLoggedInException">Thrown when the current user is not logged into Desktop Connector.</exception>
    /// <exception cref="DesktopConnectorFacadeOtherErrorException">Thrown for unexpected Desktop Connector API errors.</exception>
    public IReadOnlyDictionary<string, IFileForgeProperties> GetFileForgeProperties(IReadOnlyCollection<string> filePaths) =>
        GetFileForgePropertiesByFilePaths(filePaths);

    /// <summary>
    /// Gets the BIM360 Forge properties for a list of files.
    /// </summary>
    /// <param name="filePaths">A list of paths to files for which to get the Model properties.</param>
    /// <returns>A dictionary mapping the original file path to its Model properties.</returns>
    /// <exception cref="DesktopConnectorFacadeNoDriveException">Thrown when the BIM360 Docs drive does not exist.</exception>
    /// <exception cref="DesktopConnectorFacadeNotFoundException">Thrown when the file is not found on the BIM360 Drive.</exception>
    /// <exception cref="DesktopConnectorFacadeNotLoggedInException">Thrown when the current user is not logged into Desktop Connector.</exception>
    /// <exception cref="DesktopConnectorFacadeOtherErrorException">Thrown for unexpected Desktop Connector API errors.</exception>
    public IReadOnlyDictionary<string, IFileForgeProperties> GetFileForgePropertiesByFilePaths(IReadOnlyCollection<string> filePaths)
    {
        // Paths are made absolute before entering the connector, and the dictionary is keyed by
        // the item's workspace path, not by the caller's string.
        var reifiedPaths = filePaths.Select(p => _pathAdapter.GetFullPath(p)).ToArray();

        return SafeDocsDriveCall((service, drive) =>
        {
            var linkedModelResults = service.GetItemsByWorkspacePaths(reifiedPaths);

            return linkedModelResults.Select(ilr => ProcessItemResult(service, drive, ilr))
                .ToDictionary(mp => mp.FullPath, mp => mp);
        });
    }

    /// <summary>
    /// Gets the Forge properties for a single item identified by its Revit permanent ID triplet.
    /// </summary>
    /// <param name="permanentIdTriplet">The permanent ID triplet of the item.</param>
    /// <returns>The Forge properties for the item.</returns>
    /// <exception cref="DesktopConnectorFacadeNoDriveException">Thrown when the BIM360 Docs drive does not exist.</exception>
    /// <exception cref="DesktopConnectorFacadeNotFoundException">Thrown when the file is not found on the BIM360 Drive.</exception>
    /// <exception cref="DesktopConnectorFacadeNotLoggedInException">Thrown when the current user is not logged into Desktop Connector.</exception>
    /// <exception cref="DesktopConnectorFacadeOtherErrorException">Thrown for unexpected Desktop Connector API errors.</exception>
    public IFileForgeProperties GetFileForgePropertiesByPermanentId(PermanentIdTriplet permanentIdTriplet) =>
        SafeDocsDriveCall((service, drive) => GetFileForgePropertiesByPermanentId(service, drive, permanentIdTriplet));

    /// <summary>
    /// Gets the Forge properties for a collection of items identified by their Revit permanent ID triplets.
    /// </summary>
    /// <param name="permanentIdTriplets">The permanent ID triplets of the items.</param>
    /// <returns>The Forge properties for the items.</returns>
    /// <exception cref="DesktopConnectorFacadeNoDriveException">Thrown when the BIM360 Docs drive does not exist.</exception>
    /// <exception cref="DesktopConnectorFacadeNotFoundException">Thrown when the file is not found on the BIM360 Drive.</exception>
    /// <exception cref="DesktopConnectorFacadeNotLoggedInException">Thrown when the current user is not logged into Desktop Connector.</exception>
    /// <exception cref="DesktopConnectorFacadeOtherErrorException">Thrown for unexpected Desktop Connector API errors.</exception>
    public IEnumerable<IFileForgeProperties> GetFileForgePropertiesByPermanentIds(IEnumerable<PermanentIdTriplet> permanentIdTriplets) =>
        SafeDocsDriveCall((service, drive) => GetFileForgePropertiesByPermanentIds(service, drive, permanentIdTriplets));

    /// <summary>
    /// Gets the Forge properties for a collection of items identified by their Revit permanent ID triplets, using 'our' keys as dictionary keys.
    /// </summary>
    /// <param name="permanentIdTriplets">The permanent ID triplets of the items, along with 'our keys'.</param>
    /// <returns>The Forge properties for the items, along with our keys.</returns>
    /// <exception cref="DesktopConnectorFacadeNoDriveException">Thrown when the BIM360 Docs drive does not exist.</exception>
    /// <exception cref="DesktopConnectorFacadeNotFoundException">Thrown when the file is not found on the BIM360 Drive.</exception>
    /// <exception cref="DesktopConnectorFacadeNotLoggedInException">Thrown when the current user is not logged into Desktop Connector.</exception>
    /// <exception cref="DesktopConnectorFacadeOtherErrorException">Thrown for unexpected Desktop Connector API errors.</exception>
    public IReadOnlyDictionary<string, IFileForgeProperties> GetFileForgePropertiesByPermanentIds(
        IEnumerable<KeyValuePair<string, PermanentIdTriplet>> permanentIdTriplets)
    {
        return SafeDocsDriveCall((service, drive) =>
        {
            var fileForgeProperties = new Dictionary<string, IFileForgeProperties>();

            // Each entry goes through the public single-id overload, which opens its own service
            // and re-checks the drive, so the outer service and drive go unused here.
            foreach (var (key, value) in permanentIdTriplets)
            {
                var result = GetFileForgePropertiesByPermanentId(value);
                // Indexer assignment lets a repeated key overwrite the earlier entry instead of
                // throwing.
                fileForgeProperties[key] = result;
            }

            return new ReadOnlyDictionary<string, IFileForgeProperties>(fileForgeProperties);
        });
    }

    private IFileForgeProperties GetFileForgePropertiesByPermanentId(IDesktopConnectorServiceAdapter service, IDriveAdapter drive,
        PermanentIdTriplet permanentIdTriplet)
    {
        var permanentIdTriplets = new ReadOnlyCollection<PermanentIdTriplet>([permanentIdTriplet]);

        var fileForgeProperties = GetFileForgePropertiesByPermanentIds(service, drive, permanentIdTriplets);
        // An empty result from the connector becomes FileForgePropertiesNotFoundException rather
        // than a facade NotFound.
        var fileForgeProperty = fileForgeProperties.FirstOrDefault();

        if (fileForgeProperty is null)
        {
            throw new FileForgePropertiesNotFoundException();
        }

        return fileForgeProperty;
    }

    private IReadOnlyCollection<IFileForgeProperties> GetFileForgePropertiesByPermanentIds(IDesktopConnectorServiceAdapter service,
        IDriveAdapter drive, IEnumerable<PermanentIdTriplet> permanentIdTriplets)
    {
        // The trailing null leaves the fourth FilePermanentId field unset, so lookup depends only
        // on account, project and model urn.
        var filePermanentIds = permanentIdTriplets.Select(x => new FilePermanentId(x.AccountId, x.ProjectId, x.ModelUrn, null));
        var permanentIdWrappers = filePermanentIds.Select(x => new PermanentIdWrapper(x));
        // Serialization is two-layered: the wrapper is serialized with false into the inner string
        // of a PermanentId, which is then serialized again with true for the connector.
        var permanentIds = permanentIdWrappers.Select(x => new PermanentId(_serializer.Serialize(x, false), "5654d41f-40ca-4746-820c-fe8e9fa605ca"));
        var permanentIdStrings = permanentIds.Select(x => _serializer.Serialize(x, true));

        // The triplet chain is lazy, so the serializer runs while the connector enumerates the
        // strings.
        var linkedModelResults = service.GetItemsByPermanentIds(permanentIdStrings);

        return linkedModelResults
            .Select(ilr => ProcessItemResult(service, drive, ilr)).ToList();
    }

    private IFileForgeProperties GetModelPropertiesForItem(IDesktopConnectorServiceAdapter service,
        IItemAdapter item)
    {
        var itemIds = new[] { item.Id };

        var itemProperties = service.GetProperties(itemIds, RequiredPropDefIds).Values;
        // Reuses the array when the adapter already returns one; otherwise copies it, since
        // FileForgeProperties needs an array.
        var modelProperties = itemProperties as IPropertyValueAdapter[] ?? itemProperties.ToArray();

        return new FileForgeProperties(item, modelProperties);
    }

    private T SafeDocsDriveCall<T>(Func<IDesktopConnectorServiceAdapter, IDriveAdapter, T> fn)
    {
        using var service = _desktopConnectorServiceFactory.Factory();
        try
        {
            //drives can be removed, so cannot be cached
            var drives = service.GetDrives();
            // SingleOrDefault throws if two drives share the docs type; that exception is not
            // caught below.
            var docsDrive = drives.SingleOrDefault(x => x.DriveType == Bim360DocsDrive);

            if (docsDrive is null)
            {
                throw new DesktopConnectorFacadeNoDriveException();
            }

            var propDefs = service.GetPropertyDefinitions(docsDrive.Id);

            // True when any required id is absent from the drive's definitions, so a partial set
            // is rejected as firmly as an empty one.
            var noRequiredPropdef =
                RequiredPropDefIds.Any(rPdId => propDefs.All(pd => pd.Id != rPdId));

            if (noRequiredPropdef)
            {
                throw new DesktopConnectorFacadeDriveNoPropDefsException();
            }

            // Facade exceptions thrown inside fn pass through untouched; only connector
            // ApiException types are translated.
            return fn(service, docsDrive);
        }
        catch (ApiExpectedException ex)
        {
            throw new DesktopConnectorFacadeApiRequiresUpdateException(ex);
        }
        catch (DesktopConnectorNotInstalledException ex)
        {
            throw new DesktopConnectorFacadeNotInstalledException(ex);
        }
        catch (DesktopConnectorNotRunningException ex)
        {
            throw new DesktopConnectorFacadeNotRunningException(ex);
        }
        catch (DesktopConnectorForcedUpdateException ex)
        {
            throw new DesktopConnectorFacadeForcedUpdateException(ex);
        }
        catch (DesktopConnectorRequiresUpdateException ex)
        {
            throw new DesktopConnectorFacadeRequiresUpdateException(ex);
        }
        catch (ApiException ex)
        {
            throw new DesktopConnectorFacadeOtherErrorException(ex);
        }
    }

    private IFileForgeProperties ProcessItemResult(IDesktopConnectorServiceAdapter service, IDriveAdapter drive, IWorkspacePathToItemResultAdapter itemLookupResult)
        => ProcessItemResult(service, drive, itemLookupResult.Result, () => itemLookupResult.Item);

    private IFileForgeProperties ProcessItemResult(IDesktopConnectorServiceAdapter service, IDriveAdapter drive, IPermanentIdToItemResultAdapter itemLookupResult)
        => ProcessItemResult(service, drive, itemLookupResult.Result, () => itemLookupResult.Item);

    private IFileForgeProperties ProcessItemResult(IDesktopConnectorServiceAdapter service, IDriveAdapter drive, Result result, Func<IItemAdapter> itemAccessor)
    {
        switch (result)
        {
            case Result.SUCCEEDED:
                var item = itemAccessor();
                // A successful lookup still counts as not found when the item is on another drive
                // or exists only locally.
                if (item.DriveId == drive.Id && item.IsOnServer)
                {
                    return GetModelPropertiesForItem(service, item);
                }

                throw new DesktopConnectorFacadeNotFoundException();
            case Result.ERROR_NO_DRIVE_FOUND:
                throw new DesktopConnectorFacadeNoDriveException();
            case Result.ERROR_NOT_FOUND:
                throw new DesktopConnectorFacadeNotFoundException();
            case Result.ERROR_NOT_LOGGED_IN:
                throw new DesktopConnectorFacadeNotLoggedInException();
            // Any result code not listed, including ones added by future connector releases,
            // becomes OtherError.
            default:
                throw new DesktopConnectorFacadeOtherErrorException();
        }
    }

    private sealed partial class FileForgeProperties : IFileForgeProperties
    {
        public FileForgeProperties(IItemAdapter item, IPropertyValueAdapter[] propertyValueAdapters)
        {
            // Validation runs before any property is read, so a bad property set fails before the
            // object is built.
            AssertModelProperties(propertyValueAdapters);

            // FullPath is the connector's workspace path and becomes the key of the by-path
            // dictionary.
            FullPath = item.WorkspacePath;
            ForgeHubId = GetModelPropertyAsString(propertyValueAdapters, ForgeHubIdKey);
            ForgeProjectId = GetModelPropertyAsString(propertyValueAdapters, ForgeProjectIdKey);
            ForgeItemId = GetModelPropertyAsString(propertyValueAdapters, ForgeItemIdKey);
            ForgeParentId = GetModelPropertyAsString(propertyValueAdapters, ForgeParentIdKey);
            ForgeVersionId = GetModelPropertyAsString(propertyValueAdapters, ForgeVersionIdKey);
            /* The SDK uses reflection to set the value of the version number property value.
             * It declares the value as an int, but it comes in as a long.
             * This results in an invalid cast exception when trying to set the value.
             * So we IConvertible the value to a long here to get the actual value. */
            ForgeVersionNumber = Convert.ToInt64(GetModelProperty(propertyValueAdapters, ForgeVersionNumberKey),
                CultureInfo.InvariantCulture);
        }

        public string FullPath { get; }
        public string ForgeHubId { get; }
        public string ForgeItemId { get; }
        public string ForgeProjectId { get; }
        public string ForgeParentId { get; }
        public string ForgeVersionId { get; }
        public long ForgeVersionNumber { get; }

        private static object GetModelProperty(IEnumerable<IPropertyValueAdapter> propertyValueAdapters, string propertyDefinitionId)
        {
            // Single throws when the property is missing or repeated, and this exception is not
            // translated into a facade exception.
            var modelProperty = propertyValueAdapters.Single(pv => pv.PropertyDefinitionId == propertyDefinitionId);
            return modelProperty.Value;
        }

        // The SDK complains when passing nulls, so we need to make sure we're not passing around a null string.
        public static string GetModelPropertyAsString(IEnumerable<IPropertyValueAdapter> propertyValueAdapters,
            string propertyDefinitionId)
        {
            // A null value maps to UnexpectedProperties so the string properties never hold null.
            var value = GetModelProperty(propertyValueAdapters, propertyDefinitionId)?.ToString();

            return value ?? throw new DesktopConnectorFacadeUnexpectedPropertiesException();
        }
    }
}

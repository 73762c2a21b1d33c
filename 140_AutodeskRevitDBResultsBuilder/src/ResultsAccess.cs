using System.Diagnostics;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using Autodesk.Revit.DB.ResultsBuilder.Storage;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// This class provides the main access to Results API and is intended to be attached to a document. Separate instance of this class is required for every document.
    /// </summary>
    public class ResultsAccess
    {
        #region Class Constants

        // Unique Application GUID
        private const string ESApplicationGUID = "7EA55299-97FD-4AC4-9631-BEE440AAB8AC";

        // Schema version of Extensible Storage data
        // 18 - Packages data version 1.8
        internal const int ExtensibleStorageVersion = 18;

        // String prefix of New Façade Document version
        private const string VersionPrefix = "v. ";

        // Vendor ResultsAPI identification
        private const string VendorId = "ADSK";

        #endregion

        #region EventHandlers

        /// <summary>
        /// Notify of Package Deletion
        /// </summary>
        public static event EventHandler<PackagesDeletedEventArgs> PackagesDeleted;

        /// <summary>
        /// Notify of Package Addition
        /// </summary>
        public static event EventHandler<PackagesAddedEventArgs> PackagesAdded;

        /// <summary>
        /// Notify of Package modification
        /// </summary>
        public static event EventHandler<PackagesModifiedEventArgs> PackagesModified;

        /// <summary>
        /// Notify of Package Status change
        /// </summary>
        public static event EventHandler<PackagesStatusChangedEventArgs> PackagesStatusChanged;

        #endregion

        #region Local Types

        private enum State
        {
            Unknown,
            NotLoaded,
            Loaded,
            Modified
        }
        #endregion

        #region Fields
        internal static ResultsPackageDocumentsInformation documentsInformation = new ResultsPackageDocumentsInformation();
        internal static Object locker = new Object();

        private static Object VerifyDescriptorStatusLocker = new Object();

        private State state;

        private readonly string ESProjectInformationSchemaGUID = "4FAE6FE4-671F-4819-AC11-330B36D080F2";
        private readonly string ESParamListOfGUIDs = "ListOfGUIDs";

        // ESDataStorageSchemaGUID cannot be readonly because it has to be changed after connection to the external repository
        // defined as internal for enabling change in the unit test
        internal static string ESDataStorageSchemaGUID = "240438FA-55B3-42BC-AD03-128AAC6FCE5C";
        private readonly string ESParamMainGUID = "MainGUID"; //the value written here is the same GUID as that of the parent ExtensibleStorageSchema class
        // End Extensible Storage Fields.

        /// <summary>
        /// List of packages
        /// </summary>
        internal List<ResultsPackage> packages = new List<ResultsPackage>();

        /// <summary> Current Document </summary>
        internal Document doc;

        #endregion

        #region DocumentUniqueId

        /// <summary>
        /// Gets document unique id
        /// </summary>
        /// <param name="document">Revit document</param>
        /// <returns>Revit document unique id</returns>
        public static string GetDocumentUniqueId(Document document)
        {
            return RevitDocumentsManager.GetDocumentGuidAsString(document);
        }

        /// <summary>
        /// Gets document unique id by closingId
        /// </summary>
        /// <param name="closingId">Document closing id</param>
        /// <returns>Document unique id</returns>
        public static string GetDocumentUniqueId(int closingId)
        {
            return RevitDocumentsManager.GetDocumentGuidAsString(closingId);
        }

        /// <summary>
        /// Gets Revit document by document unique id
        /// </summary>
        /// <param name="uniqueId">Document unique id</param>
        /// <returns>Revit document</returns>
        public static Document GetDocument(string uniqueId)
        {
            return RevitDocumentsManager.GetDocument(uniqueId);
        }
        #endregion

        /// <summary>
        /// Gets the results package information of all documents
        /// </summary>
        internal static ResultsPackageDocumentsInformation ResultsPackageDocumentsInformation
        {
            get { return documentsInformation; }
        }

        /// <summary>
        /// Call this method when the Revit document about to close.
        /// </summary>        
        /// <param name="documentUniqueId">Id of the document</param>           
        internal static void OnCloseDocument(string documentUniqueId)
        {
            // Only the last failure is kept. Earlier provider exceptions are lost, but every
            // provider is still notified before anything is rethrown.
            Exception exceptionWhileAsyncBraking = null;
            var descsPerProvider = new Dictionary<IResultsProvider, List<ResultsPackageDescriptor>>();

            var info = ResultsPackageDocumentsInformation.GetDocumentInformation(documentUniqueId);
            // When no information is registered for the document, nothing is notified or
            // unregistered.
            if (info != null)
            {
                foreach (ResultsPackageDescriptor desc in info.Descriptors)
                {
                    if (desc.Provider != null)
                    {
                        if (!descsPerProvider.ContainsKey(desc.Provider))
                        {
                            descsPerProvider.Add(desc.Provider, new List<ResultsPackageDescriptor>());
                        }

                        descsPerProvider[desc.Provider].Add(desc);
                    }
                }

                foreach (var provider in RemoteResults.ResultsProvidersManager.Providers)
                {
                    try
                    {
                        if (descsPerProvider.ContainsKey(provider))
                        {
                            provider.Action(ProviderAction.BreakAsyncAll, new ProviderActionArguments() { DocumentUniqueId = documentUniqueId, Descriptors = descsPerProvider[provider] });
                        }
                        else
                        {
                            provider.Action(ProviderAction.BreakAsyncAll, new ProviderActionArguments() { DocumentUniqueId = documentUniqueId });
                        }
                    }
                    catch (Exception e)
                    {
                        // keep the exception and rethrow it after all providers were notified
                        exceptionWhileAsyncBraking = e;
                    }
                }

                // Cleanup runs whether or not a provider threw, so the document's descriptors and
                // registration are always removed before the exception goes up.
                RemoteResults.RemoteResultsAccess.RemoveDescriptors(documentUniqueId);

                ResultsPackageDocumentsInformation.RemoveDocumentInformation(documentUniqueId);

                RevitDocumentsManager.UnRegisterDocument(documentUniqueId);

                // rethrow the last exception caught while breaking the async operations
                if (exceptionWhileAsyncBraking != null)
                {
                    throw exceptionWhileAsyncBraking;
                }
            }
        }

        /// <summary>
        /// Gets list of Results Packages Descriptors.
        /// Automatically asks the ResultsProviders for new descriptors if there is no information about the current document.
        /// </summary>
        /// <param name="document">Document.</param>
        /// <param name="filterLocalPackages">List of local packages.</param>
        /// <returns>List of ResultsPackageDescriptors.</returns>
        internal static ReadOnlyCollection<ResultsPackageDescriptor> GetDescriptors(Document document, ICollection<ResultsPackage> filterLocalPackages = null)
        {
            AskProviders(document);

            List<ResultsPackageDescriptor> descriptorList = new List<ResultsPackageDescriptor>();
            var info = ResultsPackageDocumentsInformation.GetDocumentInformation(document);
            if (info != null)
            {
                // see ResultsPackageDocumentInformation class explanation
                if (info.IsUnknownStatus)
                {
                    // Statuses set to Unknown by SetDescriptorsUnknownStatus are refreshed before
                    // the list is returned. This makes a synchronous provider call.
                    VerifyDescriptorStatus(document);
                }

                descriptorList = new List<ResultsPackageDescriptor>(info.Descriptors);
                // in context of public API, we only want descriptors of accessible providers
                descriptorList.RemoveAll(delegate(ResultsPackageDescriptor d)
                {
                    // Provider is read without a null check, so every stored descriptor is assumed
                    // to have a provider here.
                    return d.Provider.Status != RemoteResults.ProviderStatus.Accessible;
                });
            }

            if (filterLocalPackages != null)
            {
                descriptorList = FilterDescriptors(document, descriptorList, filterLocalPackages);
            }

            return new ReadOnlyCollection<ResultsPackageDescriptor>(descriptorList);
        }

        /// <summary>
        /// Filters a list of descriptors by a list of already loaded local packages.
        /// First assigns the matching descriptors to local packages.
        /// Then filters the descriptors list by comparing their Guids to Guids of local packages.
        /// </summary>
        /// <param name="document">Document.</param>
        /// <param name="descriptors">List of descriptors.</param>
        /// <param name="filterLocalPackages">List of local packages.</param>
        /// <returns>List of filtered ResultsPackageDescriptors.</returns>
        internal static List<ResultsPackageDescriptor> FilterDescriptors(Document document, ICollection<ResultsPackageDescriptor> descriptors, ICollection<ResultsPackage> filterLocalPackages = null)
        {
            if (descriptors == null)
            {
                return null;
            }

            var docInfo = ResultsPackageDocumentsInformation.GetDocumentInformation(document);
            List<ResultsPackageDescriptor> result = new List<ResultsPackageDescriptor>(descriptors);
            if (filterLocalPackages != null)
            {
                result.RemoveAll((ResultsPackageDescriptor desc) =>
                {
                    return filterLocalPackages.FirstOrDefault(package =>
                    {
                        // Matching packages get their descriptor reference set as a side effect of
                        // the filter. The descriptor is then dropped from the result but kept once
                        // in FilteredDescriptors, keyed by package GUID.
                        if (package.GUID == desc.PackageGuid)
                        {
                            package.ProviderDescriptorReference = desc;

                            if (docInfo != null)
                            {
                                // add descriptor to the filtered descriptors list
                                if (docInfo.FilteredDescriptors.Find((ResultsPackageDescriptor fdesc) => { return fdesc.PackageGuid == desc.PackageGuid; }) == null)
                                {
                                    docInfo.FilteredDescriptors.Add(desc);
                                }
                            }

                            return true;
                        }

                        return false;
                    }) != null;
                });
            }

            return result;
        }

        /// <summary>
        /// Assigns to each ResultsPackage it's ResultsPackageDescriptor.
        /// </summary>
        /// <param name="localPackages">List of local packages.</param>
        /// <param name="descriptors">List of descriptors.</param>
        internal static void AssignDescriptors(ICollection<ResultsPackage> localPackages, ICollection<ResultsPackageDescriptor> descriptors)
        {
            if (descriptors == null || localPackages == null)
            {
                return;
            }

            foreach (var package in localPackages)
            {
                package.ProviderDescriptorReference = descriptors.FirstOrDefault((ResultsPackageDescriptor desc) => { return package.GUID == desc.PackageGuid; });
            }
        }

        /// <summary>
        /// Makes sure that ResultsPackageDescriptor's ResultsStatuses are not Unknown.
        /// If at least one ResultsPackageDescriptor's ResultsStatus is Unknown,
        /// it will ask the ResultPackageProvider to update the ResultsStatuses of its ResultsPackageDescriptors.
        /// </summary>
        /// <param name="document">Revit document</param>
        internal static void VerifyDescriptorStatus(Document document)
        {
            lock (VerifyDescriptorStatusLocker)
            {
                var info = ResultsPackageDocumentsInformation.GetDocumentInformation(document);
                if (info != null)
                {
                    // if one of the ResultsPackageDescripotrs' ResultsStatus is Unknown, then we will ask ResultsPackageProvider to update the status
                    if (info.IsUnknownStatus)
                    {
                        // The flag is cleared before the providers are called, so a failing Update
                        // is not retried on the next call.
                        info.IsUnknownStatus = false;
                        IEnumerable<IGrouping<IResultsProvider, ResultsPackageDescriptor>> descriptorsGroupByProvider = info.Descriptors.GroupBy(rpd => rpd.Provider);
                        foreach (IGrouping<IResultsProvider, ResultsPackageDescriptor> provider in descriptorsGroupByProvider)
                        {
                            foreach (ResultsPackageDescriptor desc in provider)
                            {
                                if (desc.ResultsStatus == ResultsStatus.Unknown)
                                {
                                    // One Unknown descriptor is enough for the whole provider
                                    // group to be sent in a single Update call. The break then
                                    // stops more calls for that group.
                                    List<ResultsPackageDescriptor> list = new List<ResultsPackageDescriptor>(provider);
                                    provider.Key.Update(UpdateType.ResultsStatus, document, list, ControlType.Sync);
                                    RemoteResults.RemoteResultsAccess.DescriptorsChanged(document, list);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets all ResultsPackageDescriptors to Unknown status
        /// </summary>
        /// <param name="document">Revit document</param>
        internal static void SetDescriptorsUnknownStatus(Document document)
        {
            lock (VerifyDescriptorStatusLocker)
            {
                var info = ResultsPackageDocumentsInformation.GetDocumentInformation(document);
                if (info != null)
                {
                    info.IsUnknownStatus = true;
                    foreach (ResultsPackageDescriptor desc in info.Descriptors)
                    {
                        desc.ResultsStatus = ResultsStatus.Unknown;
                    }
                }
            }
        }

        /// <summary>
        /// Asks the global list of packages provides for results packages descriptors. This function must be called first.
        /// </summary>
        /// <param name="document">Document.</param>        
        internal static void AskProviders(Document document)
        {
            var info = ResultsPackageDocumentsInformation.GetDocumentInformation(document);
            if (info == null)
            {
                info = new ResultsPackageDocumentInformation();
                ResultsPackageDocumentsInformation.Add(GetDocumentUniqueId(document), info);
            }

            Exception exceptionWhileAsking = null; // rethrow the exception after all providers are asked

            // BeginSequence and EndSequence always bracket the loop, even when no provider is
            // asked, so listeners see a matched pair.
            ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.BeginSequence, ControlType.Sync, new List<IResultsProvider>(ResultsProvidersManager.Providers)));

            foreach (IResultsProvider provider in ResultsProvidersManager.Providers)
            {
                // Each provider is asked at most once per document. It is marked as asked before
                // Get runs, so a provider that throws is not asked again on later calls.
                if (!info.AskedProviders.Contains(provider.GUID) && provider.Status != ProviderStatus.Inaccessible)
                {
                    info.AskedProviders.Add(provider.GUID);

                    ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.PreGet, ControlType.Sync, new List<IResultsProvider>() { provider }));
                    try
                    {
                        // The synchronous result is added to the descriptor list at once. The
                        // asynchronous Get below returns nothing here, so its descriptors have to
                        // arrive by another route.
                        RemoteResultsAccess.AddDescriptors(document, provider.Get(RemoteResults.GetType.All, document, ControlType.Sync), null);
                    }
                    catch (Exception e)
                    {
                        exceptionWhileAsking = e;
                    }

                    ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.PostGet, ControlType.Sync, new List<IResultsProvider>() { provider }));

                    ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.PreGet, ControlType.Async, new List<IResultsProvider>() { provider }));
                    try
                    {
                        provider.Get(RemoteResults.GetType.All, document, ControlType.Async);
                    }
                    catch (Exception e)
                    {
                        exceptionWhileAsking = e;
                    }
                }
            }

            ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.EndSequence, ControlType.Sync, new List<IResultsProvider>(ResultsProvidersManager.Providers)));

            // Only the last provider exception is rethrown, and only after EndSequence has been
            // raised.
            if (exceptionWhileAsking != null)
            {
                throw exceptionWhileAsking;
            }
        }

        /// <summary>
        /// Gets list of Results Packages Descriptors.
        /// Automatically asks the ResultsProviders for new descriptors if there is no information about the current document.
        /// </summary>
        /// <param name="document">Document.</param>
        /// <param name="askProviders">True, if providers need to be asked again.</param>
        /// <param name="filtered">True, if the filtered descriptors are added too.</param>
        /// <returns>List of ResultsPackageDescriptors.</returns>
        internal static List<ResultsPackageDescriptor> GetDescriptorsList(Document document, bool askProviders = true, bool filtered = false)
        {
            if (askProviders)
            {
                AskProviders(document);
            }

            var info = ResultsPackageDocumentsInformation.GetDocumentInformation(document);
            if (info != null)
            {
                List<ResultsPackageDescriptor> descriptorList = new List<ResultsPackageDescriptor>(info.Descriptors);
                if (filtered)
                {
                    descriptorList.AddRange(info.FilteredDescriptors);
                }
                return descriptorList;
            }

            return new List<ResultsPackageDescriptor>();
        }

        internal ResultsPackageBuilder CreateResultsPackageBuilder(ResultsPackageDescriptor descriptor, CreationMode creationMode)
        {
            var package = CreateResultsPackage(descriptor);
            if (package != null)
            {
                // This returns the builder for descriptor.ResultsPackage, not for the package just
                // made, which the descriptor may refer to after AttachProvider.
                return new ResultsPackageBuilder(descriptor.ResultsPackage, creationMode);
            }

            return null;
        }

        /// <summary>
        /// Creates a ResultsPackage from ResultsPackageDescriptor.
        /// </summary>
        /// <param name="descriptor">Results package descriptor.</param>
        /// <returns>Results package.</returns>
        public ResultsPackage CreateResultsPackage(ResultsPackageDescriptor descriptor)
        {
            if (descriptor == null)
            {
                return null;
            }

            // A package already loaded for this descriptor is reused only while its document is
            // still valid. A package from a closed document is dropped and built again.
            if (descriptor.ResultsPackage != null)
            {
                // If package from descriptor already exists and Document is Valid object
                if (descriptor.ResultsPackage.resultsAccess.Document.IsValidObject)
                {
                    return descriptor.ResultsPackage;
                }
                else
                {
                    descriptor.ResultsPackage = null;
                }
            }

            var package = new ResultsPackage(this, descriptor.PackageName, descriptor.PackageGuid, descriptor.UnitsSystem, descriptor.ResultsPackageTypes, "");

            package.AttachProvider(descriptor);

            // Only provider-located descriptors not yet loaded are loaded now. Others return a
            // package that has its provider attached but no data loaded.
            if (descriptor.Type == ResultsPackageProviderType.ResultsProvider && descriptor.State != ResultsPackageState.Loaded)
            {
                Exception exceptionWhileLoading = null;

                ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.PreLoad, ControlType.Sync, new List<IResultsProvider>() { descriptor.Provider }));

                descriptor.State = ResultsPackageState.Loading;

                try
                {
                    package.ProviderDescriptor.Provider.Load(new List<ResultsPackage>() { package }, this.Document, ControlType.Sync);
                    package.FilterRemovedElements();
                    package.CalculateResultsUnits();
                }
                catch (Exception e)
                {
                    // rethrow the exception after the post load event
                    exceptionWhileLoading = e;
                }

                // The state goes to Loaded before PostLoad even when loading failed, so listeners
                // never see Loading. On failure it is then set back to New so a later call tries
                // again.
                descriptor.State = ResultsPackageState.Loaded;

                ResultsProvidersEventsManager.RaiseResultsProviderEvent(new ResultsProviderEventArgs(ResultsProviderEventType.PostLoad, ControlType.Sync, new List<IResultsProvider>() { descriptor.Provider }));

                if (exceptionWhileLoading != null)
                {
                    descriptor.State = ResultsPackageState.New;
                    throw exceptionWhileLoading;
                }
            }

            return package;
        }
        #region Locals
        private Schema BuildProjectInformationSchema()
        {
            Guid schemaGUID = new Guid(ESProjectInformationSchemaGUID);
            Schema schema = Schema.Lookup(schemaGUID);
            if (schema == null)
            {
                SchemaBuilder sb = new SchemaBuilder(schemaGUID);
                CommonSchemaBuilderInitialization(sb, StorageVersionType.NoVersion);
                sb.SetSchemaName("ResultsAccess");
                // Field names must be unique across every schema in the document, so this name
                // cannot be reused elsewhere.
                sb.AddArrayField(ESParamListOfGUIDs, typeof(string)); //every field name must be unique across all schema in the document!
                schema = sb.Finish();
            }

            return schema;
        }

        private Schema BuildDataStorageSchema()
        {
            Guid schemaGUID = new Guid(ESDataStorageSchemaGUID);
            Schema schema = Schema.Lookup(schemaGUID);
            if (schema == null)
            {
                SchemaBuilder sb = new SchemaBuilder(schemaGUID);
                CommonSchemaBuilderInitialization(sb, StorageVersionType.NoVersion);
                sb.SetSchemaName("ResultsAccessDataStorage");
                sb.AddSimpleField(ESParamMainGUID, typeof(string)); //every field name must be unique across all schema in the document!
                schema = sb.Finish();
            }

            return schema;
        }
        #endregion

        #region Methods
        internal enum StorageVersionType
        {
            NoVersion = 0x0,
            LatestVersion = 0x1,
            Version15 = 0x2,
            LegacyStaticVersion = Version15,
            StaticCheckV1_0_0 = Version15
        }

        /// <summary>
        /// How a measurement's values are stored; read back as ResultsPackage.ValuesMode, so the numbers must match.
        /// </summary>
        internal enum MeasurementValuesMode
        {
            mUnknown,
            mValues,
            mForceZero
        }

        /// <summary>
        /// Does the common initialization of a Schema Builder
        /// </summary>
        /// <param name="builder">Schema builder</param>
        /// <param name="storageVersionType">Version written to the schema documentation</param>
        internal static void CommonSchemaBuilderInitialization(SchemaBuilder builder, StorageVersionType storageVersionType)
        {
            //the vendorId under which all Extensible storage classes might be related
            builder.SetVendorId(VendorId);

            //The Latest version of shema
            if (storageVersionType != StorageVersionType.NoVersion)
            {
                // Version15 writes "v. 15". Any other non-zero type writes the current version,
                // "v. 18".
                if (storageVersionType == StorageVersionType.Version15)
                {
                    builder.SetDocumentation(VersionPrefix + (15).ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    builder.SetDocumentation(VersionPrefix + ExtensibleStorageVersion.ToString(CultureInfo.InvariantCulture));
                }
            }

            //the applicationGUID to distinguish our Extensible storage among the others
            builder.SetApplicationGUID(new Guid(ESApplicationGUID));
        }

        /// <summary>
        /// Parse version of Extensible Storage data based on schema documentation.
        /// </summary>
        /// <param name="schema">Extensible Storage schema
        /// </param>
        /// <returns>Version of schema documentation
        /// </returns>
        internal static int ParseExtensibleStorageVersion(Schema schema)
        {
            // Schemas with no usable version text count as version 1. Text that is not a number,
            // is zero or less, or is above ExtensibleStorageVersion also falls back to 1; for
            // example "v. 18" gives 18 and "v. 19" gives 1.
            int scheme = 1; // Initial version

            string documentation = schema.Documentation;

            if (documentation.Contains(VersionPrefix))
            {
                // TrimStart takes out any leading 'v', '.' or space characters, not the exact
                // prefix, so "v. 18" becomes "18".
                documentation = documentation.TrimStart(VersionPrefix.ToArray());
                int documentVersionNum = 0;
                if (int.TryParse(documentation, NumberStyles.Integer, CultureInfo.InvariantCulture, out documentVersionNum))
                {
                    if (documentVersionNum > 0 && documentVersionNum <= ExtensibleStorageVersion)
                    {
                        // Storage version is parsed correctly
                        scheme = documentVersionNum;
                    }
                }
            }

            return scheme;
        }

        /// <summary>
        /// Construction only marks the packages as not read. Stored data is read lazily on first
        /// access.
        /// </summary>
        internal ResultsAccess(Document doc)
        {
            state = State.NotLoaded;
            this.doc = doc;

            RemoteResults.ResultsProviderService.ExecuteStartUpdater();
        }

        internal void FirePackagesStatusChanged(IList<Guid> guids)
        {
            if (PackagesStatusChanged != null)
            {
                PackagesStatusChanged(this, new PackagesStatusChangedEventArgs(guids, doc));
            }
        }

        internal ResultsPackage AddAnalysis(Guid guid, ElementId dataStorageId)
        {
            var rp = new ResultsPackage(this, guid, dataStorageId);
            packages.Add(rp);
            return rp;
        }

        internal void ReadFromES()
        {
            // Every package is removed by the Clear below, so the provider filter above has no
            // lasting effect; after this call the list holds only packages found in stored data.
            packages.RemoveAll(delegate(ResultsPackage package) { return !package.IsProviderPackage; });
            packages.Clear();

            #region получим все DataStorage-и (новая сторадж) и найдем только наши

            Schema schema = BuildDataStorageSchema();
            ExtensibleStorageFilter dsFilter = new ExtensibleStorageFilter(schema.GUID);

            FilteredElementCollector dsCollector = new FilteredElementCollector(doc);
            foreach (Element el in dsCollector.WherePasses(dsFilter))
            {
                Entity ent = el.GetEntity(schema);
                if (ent.IsValid())
                {
                    string packStrGuid = ent.Get<string>(ESParamMainGUID);
                    // new Guid throws FormatException when the stored main GUID text is not a
                    // valid GUID, which ends the whole read.
                    Guid packGuid = new Guid(packStrGuid);
                    AddAnalysis(packGuid, el.Id);
                    // Loaded is set only when at least one valid entity is found. That flag is
                    // what decides whether the legacy project-information lookup below runs.
                    state = State.Loaded;
                }
            }

            #endregion

            #region проверяем существует ли OLD PIScheme в документе с кучей GUIDов

            // The legacy project-information entry is read only when no data storage element
            // carried our schema. A document that has any new-style storage never has its older
            // list of GUIDs added.
            if (state != State.Loaded)
            {
                // The state is set to Loaded even when no packages are found. This keeps later
                // calls from reading stored data again on every access.
                state = State.Loaded;
                ProjectInfo projinfo = doc.ProjectInformation;

                if (projinfo != null)
                {
                    Schema piSchema = BuildProjectInformationSchema(); //this is how we find the Scheme again

                    Entity piEntity = projinfo.GetEntity(piSchema);

                    if (piEntity.IsValid())
                    {
                        IList<string> guids = piEntity.Get<IList<string>>(ESParamListOfGUIDs);

                        // Each string must parse as a Guid. A malformed entry makes new Guid throw
                        // and stops the read partway, leaving the packages already added in the
                        // list.
                        foreach (string g in guids)
                        {
                            AddAnalysis(new Guid(g), projinfo.Id);
                        }
                    }
                }
            }
            #endregion
        }

        internal DataStorage CreateDataStorage(Schema schema)
        {
            DataStorage newDs = DataStorage.Create(doc);

            // Set GUID of New Façade Schema to Extensible Storage of DataStorage to cover all connected storages with GUID of New Façade
            Schema dsSchema = BuildDataStorageSchema();
            Entity ent = new Entity(dsSchema);
            // Each data storage element records the GUID of the package schema passed in, which
            // ReadFromES later reads back as the package GUID.
            ent.Set<string>(ESParamMainGUID, schema.GUID.ToString());
            newDs.SetEntity(ent);

            return newDs;
        }

        internal void RaisePackagesAdded(List<Guid> guids)
        {
            if (PackagesAdded != null)
            {
                PackagesAdded(this, new PackagesAddedEventArgs(guids, doc));
            }
        }

        internal void RaisePackagesModified(List<Guid> guids)
        {
            if (PackagesModified != null)
            {
                PackagesModified(this, new PackagesModifiedEventArgs(guids, doc));
            }
        }
        #endregion

        #region API


        ///<summary>
        /// Used to create a new record in the write mode.
        /// </summary>
        /// <param name="value">Package GUID value</param>
        /// <param name="name">Package name</param> 
        /// <param name="unitSystem">Package unit system</param> 
        [Obsolete("Use CreateResultsPackage with extended parameter list")]
        public ResultsPackageBuilder CreateResultsPackage(Guid value, string name, UnitsSystem unitSystem)
        {
            return CreateResultsPackage(value, name, unitSystem, ResultsPackageTypes.All);
        }

        /// <summary>
        /// Used to create a new record in the write mode
        /// </summary>
        /// <param name="value">Package GUID value</param>
        /// <param name="name">Package name</param> 
        /// <param name="unitSystem">Package unit system</param> 
        /// <param name="types">Package types</param>
        /// <param name="password">Package password</param>
        public ResultsPackageBuilder CreateResultsPackage(Guid value, string name, UnitsSystem unitSystem, ResultsPackageTypes types, string password)
        {
            if (state == State.NotLoaded)
            {
                ReadFromES();
            }

            // Duplicate GUIDs are rejected, but only against packages already read from storage or
            // created through this instance.
            int at = packages.FindLastIndex(delegate(ResultsPackage a) { return a.GUID == value; });
            if (at >= 0)
            {
                throw new ArgumentException("Package guid already exists.");
            }

            // create a new package
            var pkg = new ResultsPackage(this, name, value, unitSystem, types, password);
            packages.Add(pkg);

            ResultsPackageBuilder builder = new ResultsPackageBuilder(pkg, CreationMode.modeCreate);

            return builder;
        }

        /// <summary>
        /// Used to create a new record in the write mode
        /// </summary>
        /// <param name="value">Package GUID value</param>
        /// <param name="name">Package name</param> 
        /// <param name="unitSystem">Package unit system</param> 
        /// <param name="types">Package types</param>
        public ResultsPackageBuilder CreateResultsPackage(Guid value, string name, UnitsSystem unitSystem, ResultsPackageTypes types)
        {
            return CreateResultsPackage(value, name, unitSystem, types, "");
        }

        /// <summary>
        /// Opens an existing package without password in the update mode
        /// </summary>
        /// <returns></returns>
        [Obsolete("Use UpdateResultsPackage(Guid value, string password) instead.")]
        public ResultsPackageBuilder UpdateResultsPackage(Guid value)
        {
            return UpdateResultsPackage(value, "");
        }

        public ResultsPackageBuilder UpdateResultsPackage(Guid value, string password)
        {
            if (state == State.NotLoaded)
            {
                ReadFromES();
            }

            ResultsPackage pkg = packages.Where(delegate(ResultsPackage a) { return a.GUID == value; }).FirstOrDefault();
            if (pkg == null)
            {
                throw new ArgumentException("Package of specified guid doesn't exist.");
            }

            // A package with an empty or null password opens with any password given.
            if (!String.IsNullOrEmpty(pkg.Password) && pkg.Password != password)
            {
                throw new ArgumentException("Invalid password.");
            }

            ResultsPackageBuilder builder = new ResultsPackageBuilder(pkg, CreationMode.modeUpdate);

            return builder;
        }


        /// <summary>
        /// Gets collection of all spotted result packages analyses
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ReadOnlyCollection<ResultsPackage> ResultsPackages
        {
            get
            {
                if (state == State.NotLoaded)
                {
                    ReadFromES();
                }

                // Descriptors are refreshed on every read, and asking providers here may call them
                // synchronously. Filtered descriptors are included so that packages matched
                // earlier keep their reference.
                AssignDescriptors(packages, GetDescriptorsList(doc, filtered: true));

                return new ReadOnlyCollection<ResultsPackage>(this.packages);
            }
        }

        /// <summary>
        /// Gets filtered collection of all spotted result packages analyses
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        public ReadOnlyCollection<ResultsPackageDescriptor> ResultsDescriptors
        {
            get
            {
                // The shared lock serializes the lazy read and the descriptor filtering across all
                // documents, since FilterDescriptors changes shared descriptor state.
                lock (locker)
                {
                    if (state == State.NotLoaded)
                    {
                        ReadFromES();
                    }

                    return new ReadOnlyCollection<ResultsPackageDescriptor>(GetDescriptors(doc, packages));
                }
            }
        }

        /// <summary>
        /// Gets the last Result Package with the specified name
        /// </summary>
        /// <returns> ResultPackage </returns>
        public ResultsPackage GetResultsPackage(string name)
        {
            if (state == State.NotLoaded)
            {
                ReadFromES();
            }

            // When several packages share a name, the one added last wins.
            return packages.FindLast(delegate(ResultsPackage a) { return a.Name == name; });
        }

        /// <summary>
        /// Method registers .NET counterpart ResultsAccess on Revit Document.
        /// </summary>
        /// <param name="doc"> Revit Document - read-only </param> 
        public static ResultsAccess CreateResultsAccess(Document doc)
        {
            return new ResultsAccess(doc);
        }

        /// <summary>
        /// GUID value of Result Package
        /// </summary>
        /// <param name="value"> GUID value - read-only </param> 
        /// <returns>  </returns>
        public ResultsPackage GetResultsPackage(Guid value)
        {
            //If GetResultsPackages was not called before
            if (state == State.NotLoaded)
            {
                ReadFromES();
            }

            return packages.FindLast(delegate(ResultsPackage a) { return a.GUID == value; });
        }

        /// <summary>
        /// Deletes the spotted result packages by name.
        /// </summary>    
        [Obsolete("Use DeleteResultsPackage(Guid value) instead.")]
        public void DeleteResultsPackage(string name)
        {
            if (state == State.NotLoaded)
            {
                ReadFromES();
            }

            // Modified is set before the lookup, so it stays set even when the call throws because
            // nothing matched.
            state = State.Modified;

            int at = packages.FindLastIndex(delegate(ResultsPackage a) { return a.Name == name; });
            if (at >= 0)
            {
                List<Guid> guids = new List<Guid>();
                guids.Add(packages[at].GUID);
                // descriptor state must be updated before removing package from packages
                if (packages[at].ProviderDescriptorReference != null)
                {
                    packages[at].ProviderDescriptorReference.State = ResultsPackageState.New;
                    packages[at].SetDescriptor(packages[at].ProviderDescriptorReference);
                    RemoteResults.RemoteResultsAccess.DescriptorsChanged(Document, new List<ResultsPackageDescriptor> { packages[at].ProviderDescriptorReference });
                }

                if (!packages[at].IsProviderPackage)
                {
                    packages[at].RemoveFromES();
                }

                packages.RemoveAt(at);
                if (PackagesDeleted != null)
                {
                    PackagesDeleted(this, new PackagesDeletedEventArgs(guids, doc));
                }
            }
            else
            {
                // When there is no local package, the provider descriptor with this name is
                // removed instead. An exception is thrown only when neither exists.
                if (RemoteResults.RemoteResultsAccess.RemoveDescriptor(name) == false)
                {
                    throw new ArgumentException("Results packege of specified name doesn't exist.");
                }
            }
        }

        /// <summary>
        /// Deletes the spotted result packages by guid.
        /// </summary>    
        public void DeleteResultsPackage(Guid value)
        {
            if (state == State.NotLoaded)
            {
                ReadFromES();
            }

            state = State.Modified;

            int at = packages.FindLastIndex(delegate(ResultsPackage a) { return a.GUID == value; });
            if (at >= 0)
            {
                List<Guid> guids = new List<Guid>();
                guids.Add(packages[at].GUID);
                // Only packages kept in document storage are erased from it. Provider packages
                // live with their provider and are only dropped from the list.
                if (!packages[at].IsProviderPackage)
                {
                    packages[at].RemoveFromES();
                }

                // descriptor state must be updated before removing package from packages
                if (packages[at].ProviderDescriptorReference != null)
                {
                    packages[at].ProviderDescriptorReference.State = ResultsPackageState.New;
                    packages[at].SetDescriptor(packages[at].ProviderDescriptorReference);
                    RemoteResults.RemoteResultsAccess.DescriptorsChanged(Document, new List<ResultsPackageDescriptor> { packages[at].ProviderDescriptorReference });
                }

                packages.RemoveAt(at);
                if (PackagesDeleted != null)
                {
                    PackagesDeleted(this, new PackagesDeletedEventArgs(guids, doc));
                }
            }
            else
            {
                // When there is no local package, the provider descriptor with this GUID is
                // removed instead. An exception is thrown only when neither exists.
                if (RemoteResults.RemoteResultsAccess.RemoveDescriptor(value) == false)
                {
                    throw new ArgumentException("Results packege of specified name doesn't exist.");
                }
            }
        }

        public Document Document { get { return doc; } }
        #endregion
    }
}

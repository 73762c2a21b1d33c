// Stand-in for the CAD host's data-model API: ControlledApplication, the session as an application sees it at start-up.
using System;
using Autodesk.ADPDesktopSDK.Facets;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.ApplicationServices
{
    public class ControlledApplication : APIObject
    {
        private readonly Application m_application;

        public ControlledApplication(Application application) => m_application = application;

        /// <summary>The id of the add-in being started (the host sets it before calling its start-up).</summary>
        public AddInId ActiveAddInId { get; set; }

        /// <summary>
        /// The version comes from the stub's Application, which always gives "2027", whereas the
        /// real host reports the version of the product that is running.
        /// </summary>
        public string VersionNumber => m_application.VersionNumber;

        public string VersionBuild => m_application.VersionBuild;

        public string VersionName => m_application.VersionName;

        public string SubVersionNumber => m_application.SubVersionNumber;

        public LanguageType Language => m_application.Language;

        public ProductType Product => m_application.Product;

        public void WriteJournalComment(string comment, bool timeStamp) => m_application.WriteJournalComment(comment, timeStamp);

        /// <summary>Sends an analytics data set on behalf of the add-in.</summary>
        public void SendAdpData(AddInId addInId, Core data) => m_application.SendAdpData(addInId, data);

        public void SendAdpData(Core data) => m_application.SendAdpData(ActiveAddInId, data);

        public event EventHandler<DocumentSavingEventArgs> DocumentSaving
        {
            add => m_application.DocumentSaving += value;
            remove => m_application.DocumentSaving -= value;
        }

        public event EventHandler<DocumentOpeningEventArgs> DocumentOpening
        {
            add => m_application.DocumentOpening += value;
            remove => m_application.DocumentOpening -= value;
        }

        public event EventHandler<DocumentChangedEventArgs> DocumentChanged
        {
            add => m_application.DocumentChanged += value;
            remove => m_application.DocumentChanged -= value;
        }

        public event EventHandler<DocumentReloadingLatestEventArgs> DocumentReloadingLatest
        {
            add => m_application.DocumentReloadingLatest += value;
            remove => m_application.DocumentReloadingLatest -= value;
        }

        public event EventHandler<ExternalDataInstanceAddedIntoDocumentEventArgs> ExternalDataInstanceAddedIntoDocument
        {
            add => m_application.ExternalDataInstanceAddedIntoDocument += value;
            remove => m_application.ExternalDataInstanceAddedIntoDocument -= value;
        }

        public event EventHandler<ExternalDataInstanceRemovingFromDocumentEventArgs> ExternalDataInstanceRemovingFromDocument
        {
            add => m_application.ExternalDataInstanceRemovingFromDocument += value;
            remove => m_application.ExternalDataInstanceRemovingFromDocument -= value;
        }

        public event EventHandler<ExternalDataTypeUpdatedDataSourceIntoDocumentEventArgs> ExternalDataTypeUpdatedDataSourceIntoDocument
        {
            add => m_application.ExternalDataTypeUpdatedDataSourceIntoDocument += value;
            remove => m_application.ExternalDataTypeUpdatedDataSourceIntoDocument -= value;
        }

        public event EventHandler<ExternalDataTypeServerFailureResolutionExecutingEventArgs> ExternalDataTypeServerFailureResolutionExecuting
        {
            add => m_application.ExternalDataTypeServerFailureResolutionExecuting += value;
            remove => m_application.ExternalDataTypeServerFailureResolutionExecuting -= value;
        }

        public event EventHandler<DocumentOpenedEventArgs> DocumentOpened
        {
            add => m_application.DocumentOpened += value;
            remove => m_application.DocumentOpened -= value;
        }

        public event EventHandler<DocumentSynchronizingWithCentralEventArgs> DocumentSynchronizingWithCentral
        {
            add => m_application.DocumentSynchronizingWithCentral += value;
            remove => m_application.DocumentSynchronizingWithCentral -= value;
        }

        /// <summary>Whether a journal is being played back (never in the stand-in).</summary>
        public bool IsJournalPlaying() => false;

        public TInterface GetInternalExtendedApiService<TInterface>() => m_application.GetInternalExtendedApiService<TInterface>();

        public event EventHandler<ExtendedApiToConfigureEventArgs> ExtendedApiToConfigure
        {
            add => m_application.ExtendedApiToConfigure += value;
            remove => m_application.ExtendedApiToConfigure -= value;
        }

        public event EventHandler<ApplicationInitializedEventArgs> ApplicationInitialized
        {
            add => m_application.ApplicationInitialized += value;
            remove => m_application.ApplicationInitialized -= value;
        }

        public event EventHandler<DocumentSynchronizedWithCentralEventArgs> DocumentSynchronizedWithCentral
        {
            add => m_application.DocumentSynchronizedWithCentral += value;
            remove => m_application.DocumentSynchronizedWithCentral -= value;
        }

        public event EventHandler<DocumentReadyToSaveToCentralEventArgs> DocumentReadyToSaveToCentral
        {
            add => m_application.DocumentReadyToSaveToCentral += value;
            remove => m_application.DocumentReadyToSaveToCentral -= value;
        }

        public string CurrentUsersDataFolderPath => m_application.CurrentUsersDataFolderPath;

        public string RecordingJournalFilename => m_application.RecordingJournalFilename;

        public string CurrentUserAddinsLocation => m_application.CurrentUserAddinsLocation;

        /// <summary>The folder where add-ins keep the current user's data (beside the user's add-ins folder).</summary>
        public string CurrentUsersAddinsDataFolderPath => System.IO.Path.Combine(m_application.CurrentUserAddinsLocation, "AddinsData");

        public string AllUsersAddinsLocation => m_application.AllUsersAddinsLocation;

        public event EventHandler<DocumentClosingEventArgs> DocumentClosing
        {
            add => m_application.DocumentClosing += value;
            remove => m_application.DocumentClosing -= value;
        }

        public event EventHandler<DocumentClosedEventArgs> DocumentClosed
        {
            add => m_application.DocumentClosed += value;
            remove => m_application.DocumentClosed -= value;
        }

        public event EventHandler<DocumentCreatedEventArgs> DocumentCreated
        {
            add => m_application.DocumentCreated += value;
            remove => m_application.DocumentCreated -= value;
        }

        public event EventHandler<DocumentSavedEventArgs> DocumentSaved
        {
            add => m_application.DocumentSaved += value;
            remove => m_application.DocumentSaved -= value;
        }

        public event EventHandler<DocumentSavedAsEventArgs> DocumentSavedAs
        {
            add => m_application.DocumentSavedAs += value;
            remove => m_application.DocumentSavedAs -= value;
        }

        public event EventHandler<DocumentReloadedLatestEventArgs> DocumentReloadedLatest
        {
            add => m_application.DocumentReloadedLatest += value;
            remove => m_application.DocumentReloadedLatest -= value;
        }
    }
}

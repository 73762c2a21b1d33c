// Stand-in for the CAD host's data-model API: ControlledApplication, the session as an application sees it at start-up.
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Services;

namespace Autodesk.Revit.ApplicationServices
{
    public class ControlledApplication : APIObject
    {
        private readonly Application m_application;

        public ControlledApplication(Application application) => m_application = application;

        public string VersionNumber => m_application.VersionNumber;

        public void WriteJournalComment(string comment, bool timeStamp) => m_application.WriteJournalComment(comment, timeStamp);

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
    }
}

namespace Autodesk.Revit.DB.DialogOptions
{
    /// <summary>
    /// Wraps a synchronize-with-central dialog proxy. It is built only from a proxy handed in.
    /// </summary>
    internal class SynchronizeWithCentralDialogOptions : DialogOptionsBase
    {
        internal global::Autodesk.Revit.Proxy.DB.DialogOptions.SynchronizeWithCentralDialogOptionsProxy getProxyAsSynchronizeWithCentralDialogOptionsProxy()
        {
            return getProxy() as global::Autodesk.Revit.Proxy.DB.DialogOptions.SynchronizeWithCentralDialogOptionsProxy;
        }

        /// <summary>
        /// The cast turns a proxy of the wrong type into null without an error.
        /// </summary>
        internal SynchronizeWithCentralDialogOptions(object proxy) : base(proxy as global::Autodesk.Revit.Proxy.DB.DialogOptions.SynchronizeWithCentralDialogOptionsProxy)
        { }

        private readonly SynchronizeWithCentralOptions m_syncOptions = new SynchronizeWithCentralOptions();
        private readonly SynchronizeWithCentralOptions m_syncEnableOptions = new SynchronizeWithCentralOptions();

        /// <summary>What the sync does; the dialog writes the user's choices into it.</summary>
        public SynchronizeWithCentralOptions GetSyncOptions() => m_syncOptions;

        /// <summary>Which of the sync's choices the user may change.</summary>
        public SynchronizeWithCentralOptions GetSyncEnableOptions() => m_syncEnableOptions;

        public string CentralLocation { get; set; } = string.Empty;

        public string GetCentralLocation() => CentralLocation;

        public bool CurrentProjectIsCentralModel { get; set; }

        public bool IsCurrentProjectCentralModel() => CurrentProjectIsCentralModel;

        /// <summary>Whether the central path of a partitions set may be changed (browsing is the host's file dialog: never here).</summary>
        public bool IsUpdatePartitionsSetCentralPath() => false;

        /// <summary>Asks the user for a new central path; no file dialog runs here, so nothing changes.</summary>
        public bool PartitionsSetCentralPath() => false;

        public bool IsSaveLocalBeforeAndAfterSTC() => m_syncOptions.SaveLocalBefore && m_syncOptions.SaveLocalAfter;
    }
}

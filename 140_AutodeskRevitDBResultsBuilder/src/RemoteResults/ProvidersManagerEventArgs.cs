using System;

namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// The provider that registered or unregistered.
    /// </summary>
    public class ProvidersManagerEventArgs : EventArgs
    {
        public ProvidersManagerEventArgs(IResultsProvider provider)
        {
            Provider = provider;
        }

        public IResultsProvider Provider { get; private set; }
    }
}

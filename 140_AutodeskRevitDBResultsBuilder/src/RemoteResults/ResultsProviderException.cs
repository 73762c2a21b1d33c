using System;

namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// A provider did not answer as it should.
    /// </summary>
    public class ResultsProviderException : Exception
    {
        public ResultsProviderException(IResultsProvider provider, string message) : base(message)
        {
            Provider = provider;
        }

        public IResultsProvider Provider { get; private set; }
    }
}

// Stands in for the results manager's event arguments: the results package the user picked.
using System;

namespace ResultsManager
{
    public class SelectedResultsEventArgs : EventArgs
    {
        public SelectedResultsEventArgs(Guid selectedResultsGuid) { SelectedResultsGuid = selectedResultsGuid; }

        public Guid SelectedResultsGuid { get; }
    }
}

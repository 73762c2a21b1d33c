// Stand-in for the CAD host's data-model API: SynchronizeWithCentralOptions.
namespace Autodesk.Revit.DB
{
    public class SynchronizeWithCentralOptions : APIObject
    {
        private RelinquishOptions m_relinquish;

        public string Comment { get; set; } = string.Empty;
        public bool Compact { get; set; }
        public bool SaveLocalBefore { get; set; } = true;
        public bool SaveLocalAfter { get; set; } = true;

        public RelinquishOptions GetRelinquishOptions() => m_relinquish;

        public void SetRelinquishOptions(RelinquishOptions options) => m_relinquish = options;
    }
}

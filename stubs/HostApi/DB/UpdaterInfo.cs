// Stand-in for the CAD host's data-model API: UpdaterInfo, what the registry tells of a registered updater.
namespace Autodesk.Revit.DB
{
    public class UpdaterInfo
    {
        internal UpdaterInfo(string updaterName, string additionalInformation, bool isOptional)
        {
            UpdaterName = updaterName;
            AdditionalInformation = additionalInformation;
            IsOptional = isOptional;
        }

        public string UpdaterName { get; }

        public string AdditionalInformation { get; }

        public bool IsOptional { get; }
    }
}

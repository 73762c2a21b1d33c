// Stand-in for the CAD host's data-model API: ExternalDataPropertyInfo, one property an external-data server lists.
namespace Autodesk.Revit.DB
{
    public class ExternalDataPropertyInfo : APIObject
    {
        public string KeyName { get; set; }
        public string DisplayName { get; set; }
        public string CategoryName { get; set; }
        public string CategoryDisplayName { get; set; }
    }
}

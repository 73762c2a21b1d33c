// Stand-in for the CAD host's data-model API: FabricationConfigurationInfo, the name, version and origin of a fabrication configuration.
namespace Autodesk.Revit.DB
{
    public class FabricationConfigurationInfo : APIObject
    {
        public string Name { get; set; }
        public string Description { get; set; } = "";
        public int ProductVersion { get; set; }
        public bool IsCloudConfiguration => !string.IsNullOrEmpty(CloudId);
        public string CloudId { get; set; }
        /// <summary>The local folder; a cloud configuration is connected once downloaded there.</summary>
        public string Path { get; set; }
        public bool IsConnected { get; set; }

        /// <summary>Records a downloaded configuration's folder, so the session lists it (a known name is pointed at the folder).</summary>
        public static void AddCached(string name, string path)
        {
            FabricationConfigurationInfo info = FabricationConfiguration.Available.Find(x => x.Name == name);
            if (info == null)
                FabricationConfiguration.Available.Add(info = new FabricationConfigurationInfo { Name = name });
            info.Path = path;
        }
    }
}

// Stand-in for the CAD host's data-model API: FabricationConfiguration, the document's fabrication configuration and its services (none loaded unless a model holds one).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FabricationConfiguration : Element
    {
        public List<FabricationService> Services { get; set; } = new List<FabricationService>();
        public bool HasValidConfiguration() => Services.Count > 0;
        public FabricationService GetService(int serviceId) => Services.FirstOrDefault(s => s.ServiceId == serviceId);
        public List<FabricationService> UnloadedServices { get; set; } = new List<FabricationService>();
        public List<FabricationItemFolder> ItemFolders { get; set; } = new List<FabricationItemFolder>();
        public FabricationConfigurationInfo Info { get; set; }
        /// <summary>The configurations this machine can reach.</summary>
        public static List<FabricationConfigurationInfo> Available { get; } = new List<FabricationConfigurationInfo>();
        private (List<FabricationService> Loaded, List<FabricationService> Unloaded, List<FabricationItemFile> LoadedFiles) m_pending;

        public IList<FabricationService> GetAllLoadedServices() => Services.ToList();
        public IList<FabricationService> GetAllServices() => Services.Concat(UnloadedServices).ToList();
        public IList<FabricationItemFolder> GetItemFolders() => ItemFolders;
        public bool IsServiceUsed(int serviceId) =>
            new FilteredElementCollector(Document).OfClass(typeof(FabricationPart)).Cast<FabricationPart>().Any(x => x.ServiceId == serviceId);
        public FabricationConfigurationInfo GetFabricationConfigurationInfo() => Info == null ? null : Copy(Info);
        public static IList<FabricationConfigurationInfo> GetAllFabricationConfigurations(Autodesk.Revit.ApplicationServices.Application application) =>
            Available.Select(Copy).ToList();
        private static FabricationConfigurationInfo Copy(FabricationConfigurationInfo x) =>
            new FabricationConfigurationInfo { Name = x.Name, Description = x.Description, ProductVersion = x.ProductVersion, CloudId = x.CloudId };

        /// <summary>Loads the services with these ids (a pending change until FinaliseConfigurationChanges); unknown ids count as failed.</summary>
        public void LoadServicesInternal(IList<int> serviceIds, ref int failed)
        {
            Begin();
            foreach (int id in serviceIds)
            {
                FabricationService service = UnloadedServices.FirstOrDefault(x => x.ServiceId == id);
                if (service != null) { UnloadedServices.Remove(service); Services.Add(service); }
                else if (GetService(id) == null) failed++;
            }
        }

        public void LoadItemFilesInternal(IList<string> identifiers, ref int failed)
        {
            Begin();
            List<FabricationItemFile> files = AllItemFiles();
            foreach (string id in identifiers)
            {
                FabricationItemFile file = files.FirstOrDefault(x => x.Identifier == id && x.IsValid());
                if (file != null) file.Loaded = true; else failed++;
            }
        }

        public void UnloadServicesAndItemFiles(IList<int> serviceIds, IList<string> identifiers)
        {
            foreach (FabricationService service in Services.Where(x => serviceIds.Contains(x.ServiceId)).ToList())
            {
                Services.Remove(service);
                UnloadedServices.Add(service);
            }
            foreach (FabricationItemFile file in AllItemFiles().Where(x => identifiers.Contains(x.Identifier) && !x.Used))
                file.Loaded = false;
        }

        /// <summary>Keeps (true) or reverts (false) the loads made since the last call.</summary>
        public void FinaliseConfigurationChanges(bool commit)
        {
            if (m_pending.Loaded != null && !commit)
            {
                Services = m_pending.Loaded;
                UnloadedServices = m_pending.Unloaded;
                AllItemFiles().ForEach(x => x.Loaded = m_pending.LoadedFiles.Contains(x));
            }
            m_pending = default;
        }

        private void Begin()
        {
            if (m_pending.Loaded == null)
                m_pending = (Services.ToList(), UnloadedServices.ToList(), AllItemFiles().Where(x => x.Loaded).ToList());
        }

        private List<FabricationItemFile> AllItemFiles()
        {
            var files = new List<FabricationItemFile>();
            var folders = new Stack<FabricationItemFolder>(ItemFolders);
            while (folders.Count > 0)
            {
                FabricationItemFolder folder = folders.Pop();
                files.AddRange(folder.ItemFiles);
                folder.SubFolders.ForEach(folders.Push);
            }
            return files;
        }

        public static FabricationConfiguration GetFabricationConfiguration(Document document) =>
            new FilteredElementCollector(document).OfClass(typeof(FabricationConfiguration)).Cast<FabricationConfiguration>().FirstOrDefault();
    }
}

// Stand-in for the CAD host's data-model API: FabricationItemFolder, a folder of the fabrication configuration's item files.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FabricationItemFolder : APIObject
    {
        public string Name { get; set; }
        public Guid GUID { get; set; } = Guid.NewGuid();
        public List<FabricationItemFolder> SubFolders { get; set; } = new List<FabricationItemFolder>();
        public List<FabricationItemFile> ItemFiles { get; set; } = new List<FabricationItemFile>();
        public IList<FabricationItemFolder> GetSubFolders() => SubFolders;
        public IList<FabricationItemFile> GetItemFiles() => ItemFiles;
    }
}

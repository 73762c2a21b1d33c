// Stand-in for the CAD host's data-model API: FabricationItemFile.
namespace Autodesk.Revit.DB
{
    public class FabricationItemFile : APIObject
    {
        public FabricationItemFile(string identifier)
        {
            Identifier = identifier;
        }

        /// <summary>The item file's path in the fabrication configuration.</summary>
        public string Identifier { get; }
        public bool Loaded { get; set; }
        public bool Used { get; set; }
        public bool Valid { get; set; } = true;
        public bool IsLoaded() => Loaded;
        public bool IsUsedInternal() => Used;
        public bool IsValid() => Valid;
        // the stand-in draws no item images
        public System.Drawing.Bitmap GetImage() => null;
    }
}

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
    }
}

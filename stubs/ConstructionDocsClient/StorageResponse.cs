// Stand-in for the vendor's generated documents (v3) client: StorageResponse, the URN of a reserved storage object.
namespace Autodesk.ConstructionDocsV3.Generated.Client
{
    public class StorageResponse
    {
        public string Urn { get; set; }
    }
}

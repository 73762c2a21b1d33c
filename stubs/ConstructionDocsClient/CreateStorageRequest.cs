// Stand-in for the vendor's generated documents (v3) client: CreateStorageRequest, the file a storage object is reserved for.
namespace Autodesk.ConstructionDocsV3.Generated.Client
{
    public class CreateStorageRequest
    {
        public string FileName { get; set; }

        public string ContentType { get; set; }
    }
}

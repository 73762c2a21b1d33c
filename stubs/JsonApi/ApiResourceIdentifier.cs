// Stand-in for the vendor's JSON:API library: ApiResourceIdentifier, a resource's id and type.
namespace Autodesk.JsonApi.Model
{
    public class ApiResourceIdentifier
    {
        public ApiResourceIdentifier(string id, string type)
        {
            Id = id;
            Type = type;
        }

        public string Id { get; }

        public string Type { get; }
    }
}

// Stand-in for the vendor's JSON:API library: ApiRelationship, the resources one relationship links to.
namespace Autodesk.JsonApi.Model
{
    public class ApiRelationship
    {
        public ApiResourceIdentifier[] Data { get; set; }

        /// <summary>True: "data" is written as an array even with one identifier.</summary>
        public bool IsCollection { get; set; }
    }
}

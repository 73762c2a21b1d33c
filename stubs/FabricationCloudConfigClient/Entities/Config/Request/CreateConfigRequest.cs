// Stand-in for the fabrication cloud entities library: CreateConfigRequest, a new configuration record to create.
namespace Autodesk.Fabrication.Common.Entities.Config.Request
{
    public class CreateConfigRequest
    {
        public CreateConfigRequest(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; }
        public string Description { get; }
    }
}

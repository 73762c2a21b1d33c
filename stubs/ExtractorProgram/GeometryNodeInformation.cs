// Stand-in for the model extractor program's libraries: GeometryNodeInformation, derivative descriptions as JSON.
using System.Text.Json;

namespace Autodesk.ExtractorUtility
{
    public static class GeometryNodeInformation
    {
        public static string JSONStringify(object node) => JsonSerializer.Serialize(node, node.GetType());
    }
}

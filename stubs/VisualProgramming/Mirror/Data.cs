// Stand-in for the visual-programming host's core library: Data.
using System.Text.Json;

namespace DSCore
{
    public static class Data
    {
        public static string StringifyJSON(object values) => JsonSerializer.Serialize(values);
    }
}

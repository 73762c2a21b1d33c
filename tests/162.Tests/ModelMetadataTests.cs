/*
 * Creates the library's ModelMetadata type through reflection from parsed JSON and calls its
 * GetViewGuid. The tests check that names match exactly and case-sensitively, that an empty string
 * comes back when no view matches, and that non-object entries in the metadata array are passed
 * over.
 */
using System.Reflection;
using Autodesk.Forge.Model;
using Newtonsoft.Json.Linq;
using Xunit;

public class ModelMetadataTests
{
    /// <summary>The model metadata answer parsed through the library's own (internal) parser.</summary>
    private static string ViewGuid(string json, string name)
    {
        // The type is looked up by name in the assembly that holds IItemsApiProxy.
        var type = typeof(LightboxCoreImpl.IItemsApiProxy).Assembly.GetType("LightboxCoreImpl.ModelMetadata");
        object metadata = System.Activator.CreateInstance(type, DynamicDictionary.FromJson(JObject.Parse(json)));
        return (string)type.GetMethod("GetViewGuid").Invoke(metadata, new object[] { name });
    }

    [Fact]
    public void FindsTheViewByExactName()
    {
        string json = "{\"data\":{\"metadata\":[{\"name\":\"{3D}\",\"role\":\"3d\",\"guid\":\"g1\"},{\"name\":\"Plan\",\"role\":\"2d\",\"guid\":\"g2\"}]}}";
        Assert.Equal("g2", ViewGuid(json, "Plan"));
        // A lowercase "plan" does not match "Plan", and the answer is an empty string, not null.
        Assert.Equal("", ViewGuid(json, "plan"));
    }

    [Fact]
    public void SkipsEntriesThatAreNotObjects()
    {
        string json = "{\"data\":{\"metadata\":[\"x\",{\"name\":\"A\",\"guid\":\"g\"}]}}";
        Assert.Equal("g", ViewGuid(json, "A"));
    }
}

using System.Reflection;
using Xunit;

namespace ResultsManagerResources.Tests
{
    public class ResourcesTests
    {
        // The class is internal: read its property by name, as the assembly's own code would call it.
        [Fact]
        public void StringPropertiesFindTheirEmbeddedText()
        {
            var type = Assembly.Load("ResultsManager.Resources").GetType("ResultsManager.Resources.Resources", true);
            var property = type.GetProperty("Text_Warning_OnRemoveLocalPackageContent", BindingFlags.Static | BindingFlags.NonPublic);
            Assert.Equal("The local package will also be removed. Are you sure to remove the remote copy?", property.GetValue(null));
        }
    }
}

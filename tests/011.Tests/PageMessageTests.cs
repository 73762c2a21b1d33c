/*
 * Checks the JSON contract with the load-combination page in both directions. One test reads a
 * full page reply into JsonReturnData, covering its nested filters, data sources and
 * configuration. The other writes a JsonLoadCase and compares the exact text.
 */
using Autodesk.LCASUIClient;
using Newtonsoft.Json;
using Xunit;

namespace LCASUIClient.Tests
{
    public class PageMessageTests
    {
        [Fact]
        public void PageReturnMessageReadsItsActionFiltersDataSourcesAndConfiguration()
        {
            const string message = "{\"isGenerateLC\":true,\"isClose\":false,\"isSave\":true,\"saveLoadCombinationsInRevit\":false," +
                "\"data\":{\"filterValues\":[{\"filterName\":\"myFilterRegion\",\"filterValue\":\"EU\"}]," +
                "\"dataSourceValues\":[{\"dataSourceKey\":\"myGridLoadCases\",\"data\":[{\"_id\":\"7\",\"name\":\"DL1\",\"number\":\"1\",\"nature\":\"Dead\",\"subNature\":\"\",\"useforLC\":\"true\"}],\"regions\":[]}]," +
                "\"configurationData\":{\"LoadCaseNatures\":[{\"id\":\"n1\",\"name\":\"Dead\"}],\"LoadCombinationUsages\":[{\"id\":\"u1\",\"name\":\"ULS\"}]}}}";

            var returned = JsonConvert.DeserializeObject<JsonReturnData>(message);

            // All four flags are checked in one assertion. The message sets them to true, false,
            // true and false, so swapping the mapping of any two flags makes it fail.
            Assert.True(returned.IsGenerateLC && returned.IsSave && !returned.IsClose && !returned.SaveLoadCombinationsInRevit);
            Assert.Equal(("myFilterRegion", "EU"), (returned.Data.FilterValues[0].FilterName, returned.Data.FilterValues[0].FilterValue));
            // The JSON key is LoadCaseNatures but the property read is LoadNatures, so this
            // assertion pins that name mapping.
            Assert.Equal("Dead", returned.Data.ConfigurationData.LoadNatures[0].Name);
            Assert.Equal("u1", returned.Data.ConfigurationData.LoadCombinationUsages[0].Id);
            var source = returned.Data.DataSourceValues[0];
            Assert.Equal("myGridLoadCases", source.DataSourceKey);
            // Rows inside a data source stay as untyped JSON tokens until converted on demand, and
            // the "_id" key lands in Id.
            var loadCase = source.Data[0].ToObject<JsonLoadCaseForGenerateLCs>();
            Assert.Equal(("7", "DL1", "1", "Dead", "true"), (loadCase.Id, loadCase.Name, loadCase.Number, loadCase.Nature, loadCase.UseforLC));
        }

        [Fact]
        public void LoadCaseIsWrittenUnderThePagesKeys()
        {
            var loadCase = new JsonLoadCase { Id = "7", Name = "DL1", Number = "1", Nature = "Dead", SubNature = "Self" };

            // The exact string match pins the key names, including "_id", the order the keys are
            // written in, and that no extra keys appear.
            Assert.Equal("{\"_id\":\"7\",\"name\":\"DL1\",\"number\":\"1\",\"nature\":\"Dead\",\"subNature\":\"Self\"}", JsonConvert.SerializeObject(loadCase));
        }
    }
}

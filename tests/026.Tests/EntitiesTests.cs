/*
 * Checks how the index entity types bind with Newtonsoft.Json. The tests cover required fields,
 * null property ids, enums carried as their names, unset lists left out of requests, and the
 * property-id pattern enforced by data annotations.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Autodesk.Nucleus.Index.Entities.V2;
using Newtonsoft.Json;
using Xunit;

namespace NucleusIndexEntities.Tests
{
    public class EntitiesTests
    {
        [Fact]
        public void AListResponseParsesAndItsRequiredFieldsAreEnforced()
        {
            var response = JsonConvert.DeserializeObject<ListCustomPropValuesResponse>(
                "{\"lastModifiedAt\":\"2021-05-06T07:08:09Z\",\"results\":[{\"svf2Id\":4,\"props\":{\"p0000000a\":12.5,\"c0000000b\":\"x\"}}]}");
            // Props values keep their JSON types: 12.5 reads as a double and "x" as a string.
            var values = Assert.Single(response.Results);
            Assert.Equal(4, values.Svf2Id);
            Assert.Equal(12.5, values.Props["p0000000a"]);
            Assert.Equal(2021, response.LastModifiedAt.Year);

            // A response without lastModifiedAt fails to deserialize, so that field is required,
            // while an empty results list is still accepted.
            Assert.Throws<JsonSerializationException>(() => JsonConvert.DeserializeObject<ListCustomPropValuesResponse>("{\"results\":[]}"));
        }

        [Fact]
        public void AnAuditEntryOfRemovedValuesHasNoPropertyId()
        {
            // An explicit null propId is accepted.
            var response = JsonConvert.DeserializeObject<ListCustomPropsAuditResponse>(
                "{\"lastModifiedAt\":\"2021-05-06T07:08:09Z\",\"results\":[{\"svf2Id\":4,\"propId\":null,\"createdAt\":\"2021-05-06T07:08:09Z\"}]}");
            var entry = Assert.Single(response.Results);
            Assert.Equal(4, entry.Svf2Id);
            Assert.Null(entry.PropId);
        }

        [Fact]
        public void StatusesTravelAsTheirServiceNames()
        {
            var response = JsonConvert.DeserializeObject<AssignCustomPropValuesToTipVersionResponse>(
                "{\"status\":\"SUCCEEDED_PARTIALLY\",\"lastModifiedAt\":\"2021-05-06T07:08:09Z\"}");
            // The status is read from its name string, not from a number.
            Assert.Equal(AssignCustomPropValuesToTipVersionResponseStatus.SUCCEEDED_PARTIALLY, response.Status);
            // JobState is also written as its name.
            Assert.Contains("\"state\":\"FINISHED\"", JsonConvert.SerializeObject(new VdsSignedRequestDef { Location = "l", State = JobState.FINISHED }));
        }

        [Fact]
        public void UnsetFilterListsAreLeftOutOfTheRequest()
        {
            // With no lists set, the request serializes to an empty object with no null entries.
            Assert.Equal("{}", JsonConvert.SerializeObject(new FilterCustomPropValuesRequest()));
            // Only the list that is set appears in the output.
            Assert.Equal("{\"svf2Ids\":[1,2]}", JsonConvert.SerializeObject(new FilterCustomPropValuesRequest { Svf2Ids = new List<int> { 1, 2 } }));
        }

        [Theory]
        [InlineData("c0123ABCD", true)]
        [InlineData("x0000000a", false)]
        public void PropertyIdsAreAPrefixLetterAndEightHexDigits(string propId, bool valid)
        {
            var entry = new CustomPropEntry { Svf2Id = 1, PropId = propId };
            // Passing true validates every property attribute, not only Required, so the pattern
            // on PropId is checked. "c0123ABCD" passes because the prefix letter is followed by
            // eight hex digits, uppercase included. "x0000000a" fails on its prefix letter alone.
            Assert.Equal(valid, Validator.TryValidateObject(entry, new ValidationContext(entry), new List<ValidationResult>(), true));
        }
    }
}

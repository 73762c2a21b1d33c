/*
 * Tests that deserialising an Element picks its concrete kind from the schema id, and then reads
 * references, property values, bindings and object filters from the components. The JSON is built
 * by string concatenation. Each schema id is taken from the model's own default SchemaId with its
 * last three characters cut off, so the test ids keep the model's major version and only swap the
 * tail. Assertions read the resolved kind through IElement, and fall back to an Unsupported type
 * whenever a schema id or JSON token is not recognised.
 */
using System.Linq;
using Autodesk.ExtendedProperties.Model;
using Newtonsoft.Json;
using Xunit;

public class ElementParsingTests
{
    /// <summary>
    /// Only the top-level Element is deserialised here; every nested kind is chosen by the
    /// converters while reading.
    /// </summary>
    static Element Parse(string json) => JsonConvert.DeserializeObject<Element>(json);

    // The schema ids the code recognises: the stem of each (its major version) plus a version.
    static string Stem(string schemaId) => schemaId.Substring(0, schemaId.Length - "0.0".Length);
    /// <summary>
    /// Each stem is computed once, from the SchemaId of a freshly constructed instance, when the
    /// class is first used.
    /// </summary>
    static readonly string PropertiesSchema = Stem(new ExtendedPropertiesElement().SchemaId);
    static readonly string ReferenceSchema = Stem(new RevitElementReference().SchemaId);
    static readonly string BindingsSchema = Stem(new PropertiesBindingElement().SchemaId);
    static readonly string ItemReferenceSchema = Stem(new ItemReferenceElement().SchemaId);

    /// <summary>
    /// Builds a properties element whose reference names element 42 in link instance 7, and splices
    /// the caller's fragment into the properties map unchanged; an empty fragment gives an empty
    /// map.
    /// </summary>
    static string PropertiesElement(string properties) =>
        "{\"schemaId\":\"" + PropertiesSchema + "2.0\",\"components\":{" +
        "\"elementRef\":{\"schemaId\":\"r\",\"reference\":{\"schemaId\":\"" + ReferenceSchema + "0.3\",\"revitElementId\":\"42\",\"revitLinkInstanceId\":\"7\"}}," +
        "\"properties\":{\"schemaId\":\"p\",\"properties\":{" + properties + "}}}}";

    [Fact]
    public void PropertiesElement_ReadsItsReferenceAndItsProperties()
    {
        var element = Assert.IsType<ExtendedPropertiesElement>(Parse(PropertiesElement("\"guidA\":{\"value\":\"text\",\"version\":\"2.0.1\"},\"guidB\":{\"value\":5}")).IElement);

        var reference = Assert.IsType<RevitElementReference>(element.ElementReference);
        Assert.Equal("42", reference.ElementId);
        Assert.Equal("7", reference.LinkInstanceId);
        // Property SchemaId is the key, a dash, then the version: guidA has 2.0.1, while guidB has
        // no version and gets 1.0.0.
        Assert.Equal(new[] { "guidA-2.0.1", "guidB-1.0.0" }, element.Properties.Select(p => p.SchemaId));
    }

    /// <summary>
    /// A digit string and a small number give integers, and 3000000000 is above the Int32 maximum
    /// of 2147483647 so it becomes a float. Booleans become 1 and 0, while an object and null are
    /// unsupported.
    /// </summary>
    [Theory]
    [InlineData("\"42\"", typeof(IntegerPropertyValue), "42")]
    [InlineData("7", typeof(IntegerPropertyValue), "7")]
    [InlineData("3000000000", typeof(FloatPropertyValue), "3000000000")]
    [InlineData("true", typeof(IntegerPropertyValue), "1")]
    [InlineData("false", typeof(IntegerPropertyValue), "0")]
    [InlineData("2.5", typeof(FloatPropertyValue), "2.5")]
    [InlineData("\"abc\"", typeof(StringPropertyValue), "abc")]
    [InlineData("{\"a\":1}", typeof(UnsupportedPropertyValue), null)]
    [InlineData("null", typeof(UnsupportedPropertyValue), null)]
    public void PropertyValue_TypeFollowsTheJsonToken(string value, System.Type type, string expected)
    {
        var element = (ExtendedPropertiesElement)Parse(PropertiesElement("\"g\":{\"value\":" + value + "}")).IElement;

        var parsed = Assert.Single(element.Properties).Value;
        Assert.IsType(type, parsed);
        // Floats are printed with the invariant culture so 2.5 never renders as 2,5 on another
        // locale.
        string text = parsed switch
        {
            IntegerPropertyValue i => i.Value.ToString(),
            FloatPropertyValue f => f.Value.ToString(System.Globalization.CultureInfo.InvariantCulture),
            StringPropertyValue s => s.Value,
            _ => null,
        };
        Assert.Equal(expected, text);
    }

    [Fact]
    public void BindingsElement_KeysBecomeSchemaIdsAndFiltersFollowTheirSchema()
    {
        // Keys k1 to k3 carry one known filter stem each, plus a schema id of its own; only k1
        // states a version.
        var json = "{\"schemaId\":\"" + BindingsSchema + "0.0\",\"components\":{\"bindings\":{\"schemaId\":\"b\",\"bindings\":{" +
                   "\"k1\":{\"objectFilter\":{\"schemaId\":\"" + ObjectFilterRevitCategories.SchemaIdStem + "4.0\",\"revitCategories\":[\"Walls\"]},\"version\":\"2.1.0\"}," +
                   "\"k2\":{\"objectFilter\":{\"schemaId\":\"" + ObjectFilterAllModelElements.SchemaIdStem + "0.0\"}}," +
                   "\"k3\":{\"objectFilter\":{\"schemaId\":\"other-1.0.0\"}}}}}}";

        var bindings = Assert.IsType<PropertiesBindingElement>(Parse(json).IElement).Bindings;

        // Binding order follows the JSON key order, and a missing version defaults to 1.0.0 as for
        // properties.
        Assert.Equal(new[] { "k1-2.1.0", "k2-1.0.0", "k3-1.0.0" }, bindings.Select(b => b.SchemaId));
        Assert.Equal(new[] { "Walls" }, Assert.IsType<ObjectFilterRevitCategories>(bindings[0].IObjectFilter).RevitCategories);
        Assert.IsType<ObjectFilterAllModelElements>(bindings[1].IObjectFilter);
        Assert.IsType<UnsupportedObjectFilter>(bindings[2].IObjectFilter);
    }

    [Fact]
    public void ElementKind_FollowsTheSchemaMajorVersion()
    {
        Element ParseSchema(string schemaId) => Parse("{\"schemaId\":\"" + schemaId + "\"}");
        // Any tail after the item-reference stem is accepted, here 3.0.
        Assert.IsType<ItemReferenceElement>(ParseSchema(ItemReferenceSchema + "3.0").IElement);
        // Replacing "-1." with "-2." raises the major version, which no longer matches the stem,
        // so the element is unsupported; an empty id is too.
        Assert.IsType<UnsupportedElement>(ParseSchema(PropertiesSchema.Replace("-1.", "-2.") + "0.0").IElement);
        Assert.IsType<UnsupportedElement>(ParseSchema("").IElement);
    }

    [Fact]
    public void UnknownReferenceSchema_StaysUnsupported()
    {
        // Only the inner reference gets the raised major version, so the outer properties element
        // still parses while its reference is unsupported.
        var json = PropertiesElement("").Replace(ReferenceSchema + "0.3", ReferenceSchema.Replace("-1.", "-2.") + "0.0");
        Assert.IsType<UnsupportedElementReference>(((ExtendedPropertiesElement)Parse(json).IElement).ElementReference);
    }
}

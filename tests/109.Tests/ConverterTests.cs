/*
 * Converts component schemas into value objects and checks the result. Convert builds a component
 * schema from the given properties and converts it with primitive inputs keyed by property name.
 * The tests cover how the schema's primitive type decides the stored type, which properties are
 * left out when values are missing, and which schemas are rejected.
 */
using System;
using System.Collections.Generic;
using Autodesk.AECDM.Schema;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Xunit;

namespace Autodesk.AECDM.TraversalAPI.Tests;

public class ConverterTests
{
    /// <summary>
    /// A boxed value plus a flag for whether it holds one, true by default.
    /// </summary>
    private sealed class Input(object value, bool hasValue = true) : IPrimitiveParameterProxy, INullableParameter
    {
        /// <summary>
        /// The cast unboxes, so T must be the exact boxed type: a boxed int read as long throws
        /// InvalidCastException.
        /// </summary>
        public T AsValue<T>() => (T)value;
        public bool HasValue() => hasValue;
    }

    private static SchemaProperty Primitive(string typeid, PrimitiveDataType type) => new(typeid) { IsPrimitive = true, PrimitiveDataType = type };

    private static ComplexSingleBase Convert(Dictionary<string, SchemaProperty> properties, Dictionary<string, IPrimitiveParameterProxy> inputs)
    {
        var schema = new SchemaComponent("test:component-1.0.0");
        schema.SetProperties(properties);
        return (ComplexSingleBase)new Schema2IValueConverter().SchemaToIValue(schema, inputs);
    }

    /// <summary>
    /// Most rows keep type and value; DateTime is stored as a String primitive with the same text,
    /// and an enum as Int32 while keeping its own typeid.
    /// </summary>
    [Theory]
    [InlineData("Int32", PrimitiveDataType.Int32, 7, "Int32", PrimitiveDataType.Int32, 7)]
    [InlineData("Int64", PrimitiveDataType.Int64, 7, "Int64", PrimitiveDataType.Int64, 7L)]
    [InlineData("Uint32", PrimitiveDataType.Uint32, 7u, "Uint32", PrimitiveDataType.Uint32, 7u)]
    [InlineData("Float64", PrimitiveDataType.Float64, 2.5, "Float64", PrimitiveDataType.Float64, 2.5)]
    [InlineData("Bool", PrimitiveDataType.Bool, true, "Bool", PrimitiveDataType.Bool, true)]
    [InlineData("DateTime", PrimitiveDataType.DateTime, "2024-03-05", "DateTime", PrimitiveDataType.String, "2024-03-05")]
    [InlineData("test.enum:status-1.0.0", PrimitiveDataType.Enum, 2, "test.enum:status-1.0.0", PrimitiveDataType.Int32, 2)]
    public void SchemaType_DecidesTheStoredValue(string typeid, PrimitiveDataType schemaType, object input, string expectedTypeid, PrimitiveDataType expectedType, object expected)
    {
        var component = Convert(new() { ["value"] = Primitive(typeid, schemaType) }, new() { ["value"] = new Input(input) });

        var value = Assert.IsAssignableFrom<PrimitiveSingleBase>(component.GetProperty("value"));
        Assert.Equal(expectedTypeid, value.GetTypeid());
        Assert.Equal(expectedType, value.GetPrimitiveType());
        // GetValue is called with the runtime type of expected, so 7L checks a long and 7u a uint,
        // not only an equal number.
        Assert.Equal(expected, typeof(PrimitiveSingleBase).GetMethod("GetValue")!.MakeGenericMethod(expected.GetType()).Invoke(value, null));
        Assert.Equal(new[] { "test:component-1.0.0" }, component.GetTypeInfo().Typeids);
    }

    [Fact]
    public void MissingValues_AreLeftOut_AndEmptyNestedComponentsDropped()
    {
        var nested = new SchemaProperty("test:nested-1.0.0");
        nested.Properties["note"] = Primitive("String", PrimitiveDataType.String);
        var map = new SchemaProperty(PolymorphismType.AnyOf, CONTEXT_TYPE.CONTEXT_MAP, new List<string> { "test:parameter-1.0.0" });

        var component = Convert(new()
        {
            ["unset"] = Primitive("Int32", PrimitiveDataType.Int32),
            ["name"] = Primitive("String", PrimitiveDataType.String),
            ["nested"] = nested,
            ["entries"] = map,
        }, new() { ["unset"] = new Input(null, hasValue: false), ["name"] = new Input(null) });

        // unset has no value, name holds null and nested has no input for its note, so only the
        // map is kept.
        Assert.Equal(new[] { "entries" }, component.GetPropertyKeys());
        var entries = Assert.IsAssignableFrom<EditableComplexMapBase>(component.GetProperty("entries"));
        Assert.Equal(PolymorphismType.AnyOf, entries.GetTypeInfo().Polymorphism);
    }

    [Fact]
    public void CategoryWithoutValue_StopsTheRestOfItsComponent()
    {
        // No input is keyed $typeid, so the category has no value and nothing of the component is
        // kept, not even after, which has an input.
        var component = Convert(new()
        {
            ["$typeid"] = Primitive("CategoryTypeId", PrimitiveDataType.String),
            ["after"] = Primitive("String", PrimitiveDataType.String),
        }, new() { ["value"] = new Input(""), ["after"] = new Input("kept?") });

        Assert.Empty(component.GetPropertyKeys());
    }

    [Fact]
    public void InvalidSchemas_AreRejected()
    {
        // Null inputs are rejected when a primitive property needs one.
        Assert.Throws<ArgumentNullException>(() => Convert(new() { ["value"] = Primitive("Int32", PrimitiveDataType.Int32) }, null));
        Assert.Throws<InvalidOperationException>(() => Convert(new() { ["list"] = new SchemaProperty(PolymorphismType.Concrete, CONTEXT_TYPE.CONTEXT_ARRAY, new List<string> { "test:item-1.0.0" }) }, null));
        // A primitive with two typeids is rejected even when it has an input.
        Assert.Throws<InvalidOperationException>(() => Convert(new() { ["value"] = new SchemaProperty(PolymorphismType.Concrete, CONTEXT_TYPE.CONTEXT_SINGLE, new List<string> { "a", "b" }) { IsPrimitive = true, PrimitiveDataType = PrimitiveDataType.Enum } }, new() { ["value"] = new Input(1) }));
    }
}

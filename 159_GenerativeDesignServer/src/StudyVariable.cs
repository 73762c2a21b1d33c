using GenerativeDesignServer.NSGA2;
using GenerativeDesignServer.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace GenerativeDesignServer;

/// <summary>An input node of the graph and the range a study may give it; a constant keeps its value.</summary>
public class StudyVariable
{
    [JsonProperty("nodeId", Required = Required.Always)]
    public Guid NodeId { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; } = "";

    [JsonProperty("value")]
    public string Value { get; set; } = "";

    [JsonProperty("minValue")]
    public double MinValue { get; set; }

    [JsonProperty("maxValue")]
    public double MaxValue { get; set; }

    [JsonProperty("step", NullValueHandling = NullValueHandling.Ignore)]
    public double? Step { get; set; }

    [JsonProperty("valueType")]
    [JsonConverter(typeof(StringEnumConverter))]
    public StudyVariableValueType ValueType { get; set; }

    [JsonProperty("isConstant")]
    public bool IsConstant { get; set; }

    public NodeValue ToNode() => new() { NodeId = NodeId, Value = Value };

    public double ToDouble() => DoubleExtensions.FromString(Value);

    /// <summary>A copy with a value drawn from the range, on the step grid when there is one; a boolean is True or False.</summary>
    public StudyVariable Randomize(IRandom random) => WithValue(Gene.Clamp(Gene.Sample(random)));

    /// <summary>A copy whose value moves from this one by up to jitter times the range either way, kept in the range.</summary>
    public StudyVariable Jitter(IRandom random, double jitter) =>
        WithValue(Gene.Clamp(ToDouble() + (random.NextDouble() * 2 - 1) * jitter * (Gene.Max - Gene.Min)));

    public StudyVariable WithValue(double value)
    {
        var copy = (StudyVariable)MemberwiseClone();
        copy.Value = value.ToNodeValue(ValueType);
        return copy;
    }

    private Gene Gene => ValueType == StudyVariableValueType.Boolean ? new Gene(0, 1, 1) : new Gene(MinValue, MaxValue, Step);
}

public enum StudyVariableValueType
{
    Number,
    Integer,
    Boolean
}

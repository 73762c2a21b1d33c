/*
 * Models one study goal as read from JSON: the output node to minimize or maximize, plus optional
 * lower and upper bounds on its value. ToGoal turns it into the optimizer's Goal.
 */
using GenerativeDesignServer.NSGA2;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace GenerativeDesignServer;

/// <summary>An output node to minimize or maximize, optionally kept within bounds.</summary>
public class StudyGoal
{
    /// <summary>
    /// Required.Always makes deserialization fail when nodeId is absent.
    /// </summary>
    [JsonProperty("nodeId", Required = Required.Always)]
    public Guid NodeId { get; set; }

    [JsonProperty("name")]
    public string Name { get; set; } = "";

    [JsonProperty("objective")]
    [JsonConverter(typeof(StringEnumConverter))]
    public Objective Objective { get; set; }

    [JsonProperty("minConstraint", NullValueHandling = NullValueHandling.Ignore)]
    public double? MinConstraint { get; set; }

    [JsonProperty("maxConstraint", NullValueHandling = NullValueHandling.Ignore)]
    public double? MaxConstraint { get; set; }

    /// <summary>
    /// A missing bound becomes an infinity, so only minConstraint 5 gives the range 5 to +∞.
    /// </summary>
    public Goal ToGoal() => new(Objective, MinConstraint ?? double.NegativeInfinity, MaxConstraint ?? double.PositiveInfinity);
}

public enum Objective
{
    Minimize,
    Maximize
}

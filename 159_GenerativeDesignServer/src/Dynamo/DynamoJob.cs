namespace GenerativeDesignServer.Dynamo;

/// <summary>One design to evaluate: the graph, its input values, and its place in the queue (lower first).</summary>
public record DynamoJob(GraphTarget Target, List<NodeValue> Variables, long Priority);

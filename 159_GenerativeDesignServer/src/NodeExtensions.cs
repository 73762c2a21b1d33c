using GenerativeDesignServer.Util;

namespace GenerativeDesignServer;

public static class NodeExtensions
{
    /// <summary>The node's value as a number: text is parsed, True is 1; anything else is NaN.</summary>
    public static double ToDouble(this Node node) => DoubleExtensions.FromObject(node.Value);
}

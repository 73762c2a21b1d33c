/*
 * Options for reading watch node values; StartIndex defaults to -1 and MaxCount to 20.
 */
namespace DynamoPlayer
{
    public class WatchTraversalOptions
    {
        public bool ReturnObject { get; set; }
        public int StartIndex { get; set; } = -1;
        public int MaxCount { get; set; } = 20;
        public bool ComputeFullSize { get; set; } = true;

    }
}

// Stand-in for the CAD host's UI framework: MatchItem, one highlighted stretch of a searched name (End is its last index).
namespace UIFramework;

public class MatchItem
{
    public MatchItem(int start, int length)
    {
        Start = start;
        Length = length;
    }

    public int Start { get; }

    public int Length { get; }

    public int End => Start + Length - 1;
}

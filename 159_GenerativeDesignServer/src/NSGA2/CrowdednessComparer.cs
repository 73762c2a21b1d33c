/*
 * Orders solutions by ascending Rank, breaking ties by larger Distance first, so better-ranked,
 * less crowded solutions sort ahead.
 */
namespace GenerativeDesignServer.NSGA2;

public class CrowdednessComparer : IComparer<Solution>
{
    public static CrowdednessComparer Default { get; } = new CrowdednessComparer();

    public int Compare(Solution? x, Solution? y)
    {
        int result = x!.Rank.CompareTo(y!.Rank);
        if (result == 0)
        {
            result = -x.Distance.CompareTo(y.Distance);
        }

        return result;
    }
}

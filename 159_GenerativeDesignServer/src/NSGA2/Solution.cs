/*
 * A solution is an individual with evaluated results, one per goal, plus the Rank and Distance
 * written by the population sort. Dominates compares two solutions for NSGA-II: feasibility first,
 * then Pareto order goal by goal. Whether the results lie inside all goal bounds is computed once
 * and then cached.
 */
namespace GenerativeDesignServer.NSGA2;

public class Solution(SolveGeneration generation, double[] geneValues, List<double> results)
    : Individual(generation, geneValues)
{
    private GoalBounds _state;

    public Solution(Individual individual, IEnumerable<double> results)
        : this(individual.Generation, individual.GeneValues, results.ToList())
    {
    }

    public List<double> Results { get; } = results;
    public int Rank { get; set; }
    public double Distance { get; set; }

    public Individual CreateOffspring(SolveGeneration generation) => new(generation, GeneValues);

    /// <summary>
    /// Returns -1 when this dominates, 1 when other does, and 0 when neither does. Example with
    /// both goals minimized: results (1, 5) against (2, 5) are better on one goal and tied on the
    /// other, giving -1.
    /// </summary>
    public int Dominates(Solution other, Goals goals)
    {
        bool thisInBounds = InBoundsCheck(goals);
        bool otherInBounds = other.InBoundsCheck(goals);

        if (thisInBounds && !otherInBounds)
            return -1;

        if (!thisInBounds && otherInBounds)
            return 1;

        bool thisIsBetter = false;
        bool otherIsBetter = false;

        foreach ((var goal, int gi) in goals.Enumerate())
        {
            int compareResult = goal.Compare(Results[gi], other.Results[gi]);
            if (compareResult < 0)
            {
                thisIsBetter = true;
            }
            else if (compareResult > 0)
            {
                otherIsBetter = true;
            }

            if (thisIsBetter && otherIsBetter)
            {
                return 0;
            }
        }

        if (thisIsBetter && !otherIsBetter)
        {
            return -1;
        }

        if (!thisIsBetter && otherIsBetter)
        {
            return 1;
        }

        return 0;
    }

    private bool InBoundsCheck(Goals goals)
    {
        // The answer is cached on the first call, so later calls reuse it even if they pass
        // different Goals.
        if (_state == GoalBounds.NotEvaluated)
        {
            _state = GoalBounds.Inside;
            foreach ((var g, int i) in goals.Enumerate())
            {
                if (!g.InBounds(Results[i]))
                {
                    _state = GoalBounds.Outside;
                    break;
                }
            }
        }

        return _state == GoalBounds.Inside;
    }

    private enum GoalBounds
    {
        NotEvaluated,
        Inside,
        Outside,
    }
}

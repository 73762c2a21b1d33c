/*
 * A goal ranks result values for one objective: a value inside [min, max] beats one outside, and
 * otherwise the value nearer the target wins, the target being min when minimizing and max
 * otherwise.
 */
namespace GenerativeDesignServer.NSGA2;

public class Goal : IComparer<double>
{
    private readonly double _max;
    private readonly double _min;
    private readonly double _target;

    public Objective Objective { get; }

    public Goal(Objective objective, double minConstraint, double maxConstraint)
    {
        if (maxConstraint < minConstraint)
        {
            throw new ArgumentOutOfRangeException(nameof(maxConstraint),
                "maxConstraint can't be smaller than minConstraint");
        }

        Objective = objective;
        _max = maxConstraint;
        _min = minConstraint;
        _target = objective == Objective.Minimize ? minConstraint : maxConstraint;
    }

    public int Compare(double x, double y)
    {
        bool xInBounds = InBounds(x);
        bool yInBounds = InBounds(y);

        return xInBounds && !yInBounds ? -1
            : yInBounds && !xInBounds ? 1
            : ClosestTo(x, y, _target);
    }

    public bool InBounds(double value) => _min <= value && value <= _max;

    /// <summary>
    /// Negative means a is nearer the target. Example with target 10: a=12 and b=7 compare
    /// distances 2 and 3, giving -1; when both are above the target the smaller wins, and when both
    /// are at or below it the larger wins.
    /// </summary>
    private static int ClosestTo(double a, double b, double target)
    {
        return target switch
        {
            { } lt when lt < a && lt < b => a.CompareTo(b),
            { } lt when lt < a => (a - target).CompareTo(target - b),
            { } lt when lt < b => (target - a).CompareTo(b - target),
            _ => b.CompareTo(a),
        };
    }

    public override string ToString() => $"Goal {{ Min={_min}, Max={_max}, Objective={Objective} }}";
}

public class Goals(IEnumerable<Goal> goals) : Enumerated<Goal>(goals);

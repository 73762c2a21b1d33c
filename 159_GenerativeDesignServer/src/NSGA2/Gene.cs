/*
 * A gene's value range with an optional step: Sample draws a value within it, and Clamp forces a
 * value back into [Min, Max].
 */
using GenerativeDesignServer.Util;

namespace GenerativeDesignServer.NSGA2;

public record Gene(double Min, double Max, double? Step = null)
{
    public double Clamp(double rawValue) => Math.Max(Min, Math.Min(rawValue, Max));

    public double Sample(IRandom random)
    {
        var rawValue = random.NextDouble() * (Max - Min);
        // A step snaps the value to the nearest multiple above Min, capped at the last multiple
        // not past Max: Min 0, Max 1, Step 0.3 yields at most 0.9.
        return Step is not null
            ? Math.Min(Math.Round(rawValue / Step.Value), Math.Floor((Max - Min) / Step.Value + 1E-9)) * Step.Value + Min
            : rawValue + Min;
    }
}

public class Genes(IEnumerable<Gene> genes) : Enumerated<Gene>(genes);

/*
 * With the set probability, each gene has even odds of being recombined, producing two children
 * spread around the parents' mean, limited by the gene's bounds and clamped into range. Both spans
 * are edited in place, and the result says whether any value changed.
 */
using GenerativeDesignServer.Util;

namespace GenerativeDesignServer.NSGA2;

public class SimulatedBinaryCrossover : ICrossover
{
    private const double Epsilon = 1E-12;
    private readonly double _denom;
    private readonly double _inverseDenom;

    public SimulatedBinaryCrossover(double distributionIndex, double crossoverProbability)
    {
        _denom = distributionIndex + 1;
        _inverseDenom = 1d / _denom;
        DistributionIndex = distributionIndex;
        CrossoverProbability = crossoverProbability;
    }

    public double DistributionIndex { get; }
    public double CrossoverProbability { get; }

    /// <summary>
    /// betaA is the room between the parent pair and the gene bound. Trace with parents 2 and 4 in
    /// a 0–10 gene and index 20: betaB = 1 + 2·2/2 = 3, c ≈ 2, and u = 0.25 gives a spread of about
    /// 0.5^(1/21) ≈ 0.968, so the child is about 0.5·(6 − 1.935) ≈ 2.03.
    /// </summary>
    private double CalcValue(IRandom random, double min, double max, double betaA)
    {
        double range = max - min;
        double betaB = 1 + 2 * betaA / range;
        const double realB = 2;
        double c = realB - Math.Pow(betaB, -_denom);
        double u = random.NextDouble();
        double realB1 = u <= 1 / c ? Math.Pow(u * c, _inverseDenom) : Math.Pow(1 / (2 - u * c), _inverseDenom);

        // The child below the parents' mean; the one above is its mirror image about the mean.
        return 0.5 * (min + max - realB1 * range);
    }

    private bool TryCrossoverGene(IRandom random, Gene gene, double v1, double v2, out double o1, out double o2)
    {
        double min, max;
        if (v1 < v2)
        {
            min = v1;
            max = v2;
        }
        else
        {
            min = v2;
            max = v1;
        }

        // Nearly equal parents would make the range close to zero, and betaB divides by it, so the
        // gene is left untouched.
        if (Math.Abs(max - min) < Epsilon)
        {
            // The two values are practically the same
            o2 = o1 = 0;
            return false;
        }

        o1 = gene.Clamp(CalcValue(random, min, max, min - gene.Min));
        o2 = gene.Clamp(min + max - CalcValue(random, min, max, gene.Max - max));

        return true;
    }

    public bool Crossover(IRandom random,
        Genes genes,
        Span<double> o1,
        Span<double> o2)
    {
        if (random.NextDouble() > CrossoverProbability)
        {
            return false;
        }

        bool changed = false;
        foreach ((var gene, int i) in genes.Enumerate())
        {
            if (random.NextDouble() < 0.5)
            {
                continue;
            }

            double v1 = o1[i];
            double v2 = o2[i];
            if (TryCrossoverGene(random, gene, v1, v2, out double newV1, out double newV2))
            {
                o1[i] = newV1;
                o2[i] = newV2;

                changed = changed || v1 != newV1 || v2 != newV2;
            }
        }

        return changed;
    }
}

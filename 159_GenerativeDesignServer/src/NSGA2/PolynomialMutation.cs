/*
 * Each gene mutates with the set probability, shifted by a random amount scaled to the gene's
 * range and then clamped; the array is edited in place, and the result says whether any value
 * changed.
 */
using GenerativeDesignServer.Util;

namespace GenerativeDesignServer.NSGA2;

public class PolynomialMutation : IMutation
{
    private readonly double _inverseDenom;

    public PolynomialMutation(double distributionIndex, double mutationProbability)
    {
        _inverseDenom = 1d / (distributionIndex + 1);
        DistributionIndex = distributionIndex;
        MutationProbability = mutationProbability;
    }

    public double DistributionIndex { get; }
    public double MutationProbability { get; }

    public bool Mutate(IRandom random, Genes genes, double[] geneValues)
    {
        bool changed = false;
        foreach ((var gene, int i) in genes.Enumerate())
        {
            if (random.NextDouble() > MutationProbability)
                continue;

            double r = random.NextDouble();
            // Beta lies in [-1, 1] and clusters near zero as the index grows: with index 10 and
            // r=0.25, beta ≈ 0.5^(1/11) − 1 ≈ −0.061, so a 0–10 gene shifts by about −0.61.
            double beta = r < 0.5
                ? Math.Pow(2 * r, _inverseDenom) - 1
                : 1 - Math.Pow(2 * (1 - r), _inverseDenom);

            double previousValue = geneValues[i];
            double newValue = gene.Clamp(previousValue + (beta * (gene.Max - gene.Min)));
            geneValues[i] = newValue;

            changed = changed || newValue != previousValue;
        }

        return changed;
    }
}

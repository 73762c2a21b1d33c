/*
 * A candidate's gene values, copied on construction, tagged with its generation and a fresh random
 * Id.
 */
namespace GenerativeDesignServer.NSGA2;

public class Individual(SolveGeneration generation, double[] geneValues)
{
    public Guid Id { get; } = Guid.NewGuid();
    public SolveGeneration Generation { get; } = generation;
    public double[] GeneValues { get; } = geneValues.ToArray();
}

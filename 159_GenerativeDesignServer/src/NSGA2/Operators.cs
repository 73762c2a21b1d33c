using GenerativeDesignServer.Util;

namespace GenerativeDesignServer.NSGA2;

/// <summary>Changes gene values in place; true when a value changed.</summary>
public interface IMutation
{
    bool Mutate(IRandom random, Genes genes, double[] geneValues);
}

/// <summary>Mixes two children's gene values in place; true when a value changed.</summary>
public interface ICrossover
{
    bool Crossover(IRandom random, Genes genes, Span<double> o1, Span<double> o2);
}

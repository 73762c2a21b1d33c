/*
 * Drives one NSGA-II run across generations. The constructor stores the caller's initial
 * individuals as the generation-0 offspring. The caller evaluates Offspring into Solutions and
 * passes them to Advance, which moves to the next generation and selects the surviving population.
 * The next read of Offspring then breeds a new batch from that population once, caching it until
 * the generation moves again.
 */
using GenerativeDesignServer.Util;

namespace GenerativeDesignServer.NSGA2;

public record SolveGeneration(int Value);

public class NSGA2SolveState
{
    private readonly GenerativeDesignServer.Util.IRandom _random;
    private int _offspringGeneration;
    private Population? _population;
    public ICrossover Crossover { get; set; }
    public IMutation Mutation { get; set; }

    public int CurrentGeneration => _generation.Value;

    public Goals Goals { get; }
    public Genes Genes { get; }

    public IReadOnlyList<Individual> Offspring
    {
        get
        {
            // Breeds at most once per generation; before the first Advance, the initial
            // individuals are returned unchanged.
            if (_offspringGeneration < CurrentGeneration && _population is not null)
            {
                _offspring = _population.CreateOffspring(Genes, _random, Crossover, Mutation)
                    .Select(geneValues => new Individual(_generation, geneValues))
                    .ToList();
                _offspringGeneration = CurrentGeneration;
            }

            return _offspring;
        }
    }

    private List<Individual> _offspring = [];
    private Generation _generation = new(0, Guid.NewGuid());
    private static readonly Population s_emptyPopulation = new([]);

    public NSGA2SolveState(Goals goals, Genes genes, IRandom random,
        Func<IRandom, SolveGeneration, IEnumerable<Individual>> createInitial)
    {
        _random = random;
        Genes = genes;
        Goals = goals;
        Crossover = new SimulatedBinaryCrossover(20, 0.8);
        Mutation = new PolynomialMutation(10, 0.9);

        foreach (var individual in createInitial(_random, _generation))
        {
            _offspring.Add(individual);
        }
    }

    public byte[] SerializeRandomState() => _random.Serialize();

    public Population Advance(Population evaluatedPopulation)
    {
        // The pattern requires the private Generation type, and record equality compares both
        // Value and Id, so only solutions built from the current Offspring batch pass.
        if (!evaluatedPopulation.Solutions.All(s => s.Generation is Generation { } g && g == _generation))
            throw new Exception("evaluatedPopulation must be created from the current offspring population");

        _generation = _generation.Next();

        // The first evaluated batch is kept whole, only ranked and scored; later batches compete
        // with the surviving population, which keeps its size.
        _population = _population is null
            ? evaluatedPopulation.FindBestPopulation(s_emptyPopulation, Goals)
            : _population.FindBestPopulation(evaluatedPopulation, Goals);

        return _population;
    }

    private record Generation(int Value, Guid Id) : SolveGeneration(Value)
    {
        public Generation Next() => this with { Value = Value + 1 };
    }
}

/*
 * Describes an optimization study read from JSON: population size, generation count, and goals and
 * constraints are required, while mutation and crossover settings may be left out. Its first
 * designs come from GenerateRandomizedSolutions. The solver it creates is an NSGA2Solver given the
 * study and its Seed.
 */
using GenerativeDesignServer.NSGA2;
using GenerativeDesignServer.Solvers;
using GenerativeDesignServer.Util;
using Newtonsoft.Json;

namespace GenerativeDesignServer;

/// <summary>
/// Evolves PopulationSize designs over Generations generations with NSGA-II towards the goals; the
/// first generation is drawn at random.
/// </summary>
public class OptimizeStudy : BaseStudy
{
    [JsonProperty("populationSize", Required = Required.Always)]
    public int PopulationSize { get; set; }

    [JsonProperty("generations", Required = Required.Always)]
    public int Generations { get; set; }

    [JsonProperty("goalsAndConstraints", Required = Required.Always)]
    public List<StudyGoal> GoalsAndConstraints { get; set; } = [];

    /// <summary>
    /// Absent from the JSON leaves this null, and a null is left out when writing.
    /// </summary>
    [JsonProperty("mutation", NullValueHandling = NullValueHandling.Ignore)]
    public PolynomialMutation? Mutation { get; set; }

    [JsonProperty("crossover", NullValueHandling = NullValueHandling.Ignore)]
    public SimulatedBinaryCrossover? Crossover { get; set; }

    /// <summary>
    /// This is a multi-stage study, so MaxGeneration reports Generations and each generation holds
    /// PopulationSize designs.
    /// </summary>
    public override bool IsMultiStageOptimization => true;

    public override int MaxGeneration => Generations;

    public override int CalculatedPopulationSize => PopulationSize;

    public override List<List<StudyVariable>> GenerateSolutions(IRandom random) =>
        GenerateRandomizedSolutions(random, PopulationSize, Variables);

    public override ISolver CreateSolver(Guid taskId) => new NSGA2Solver(taskId, this, Seed);
}

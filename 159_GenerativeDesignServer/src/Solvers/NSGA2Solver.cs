/*
 * Runs a generational genetic optimization over several goals for a study. Study variables become
 * genes, each offspring is handed out as a package of node values to evaluate, and the evaluated
 * results are fed back into the solve state to breed the next generation. Callers alternate
 * GetNextSolutionInputs and Advance. Advance throws if no solve state exists yet. Result guids tie
 * each evaluated graph to its individual through _inputs, and surviving solutions keep their
 * result guid in _parentResultIdsBySolutionId. RestoreState rebuilds the solve from stored results
 * and random state so a stopped solve can continue.
 */
using Microsoft.AspNetCore.Http.Features;
using System;
using System.Collections.Generic;
using System.Linq;
using GenerativeDesignServer.Util;
using GenerativeDesignServer.NSGA2;

namespace GenerativeDesignServer.Solvers;

/// <summary>
/// Stores the inputs that are needed to re-evaluate a design.
/// </summary>
public record SolvePackage(SolutionInfo Info, List<NodeValue> Values);

public class NSGA2Solver:ISolver
{
    public IEnumerable<SolutionGraphInfo> SolvedInGeneration => _generationSolutions;
    public IEnumerable<Guid> ParentResultGuids => _parentResultIdsBySolutionId.Values;

    /// <summary>
    /// Generation count of the live solve state, offset by the generation a resume started from so
    /// that stored numbering continues; before any state exists, only the offset counts.
    /// </summary>
    private int SolveGeneration => (_solveState?.CurrentGeneration ?? 0) + _resumedGeneration;

    public GenerationInfo Info { get; private set; }
    public bool HasCompleted { get; private set; } = false;
    public int PopulationSize => Info.PopulationSize;

    public byte[]? RandomState => _solveState?.SerializeRandomState();

    private readonly OptimizeStudy _batchType;
    /// <summary>
    /// One entry per variable the optimizer may change, in gene order: index i here matches index i
    /// of each individual's GeneValues, which both package building and resume rely on.
    /// </summary>
    private readonly List<(Guid nodeId, Gene gene, StudyVariableValueType valueType)> _geneNodes = [];

    /// <summary>
    /// Fixed node values copied unchanged into every package ahead of the gene values.
    /// </summary>
    private readonly List<NodeValue> _unchangeable = [];
    private readonly List<SolvePackage> _packages = [];
    /// <summary>
    /// Maps the result guid given to each individual of the current generation back to that
    /// individual, so evaluated results can be paired with their genes.
    /// </summary>
    private readonly Dictionary<Guid, Individual> _inputs = [];
    /// <summary>
    /// Solution id to the result guid of its evaluated graph, kept only for solutions that survived
    /// the latest advance.
    /// </summary>
    private readonly Dictionary<Guid, Guid> _parentResultIdsBySolutionId = [];
    private readonly List<SolutionGraphInfo> _generationSolutions = [];
    private NSGA2SolveState? _solveState;
    private readonly int _seed;
    private int _resumedGeneration = 0;
    private readonly GoalToOutputMapper _goalMapper;
    /// <summary>
    /// Results of the resume generation that were already evaluated, keyed by result guid; they get
    /// no package and are merged into the next Advance once.
    /// </summary>
    private Dictionary<Guid, SolutionGraphInfo>? _precomputed;
    public NSGA2Solver(Guid taskId, OptimizeStudy batchType, int seed)
    {
        _batchType = batchType;
        _goalMapper = new GoalToOutputMapper(batchType.GoalsAndConstraints);
        _seed = seed;

        foreach (var variable in batchType.Variables)
        {
            // A variable marked constant or with no usable range (e.g. min 5, max 5) is never
            // optimized.
            if (variable.IsConstant || variable.MaxValue <= variable.MinValue)
            {
                _unchangeable.Add(variable.ToNode());
            }
            else
            {
                if (variable.ValueType == StudyVariableValueType.Boolean)
                {
                    // Booleans become a gene from 0 to 1 with step 1, so only two values can be
                    // drawn.
                    _geneNodes.Add((variable.NodeId, new Gene(0, 1, 1), variable.ValueType));
                }
                else if (double.TryParse(variable.Value, out var value))
                {
                    // Only variables whose current value parses as a double become genes over
                    // their min, max and step; the rest fall through to the fixed list.
                    _geneNodes.Add((variable.NodeId, new Gene(variable.MinValue, variable.MaxValue, variable.Step), variable.ValueType));
                }
                else
                {
                    _unchangeable.Add(variable.ToNode());
                }
            }
        }
        Info = new GenerationInfo(taskId, batchType.PopulationSize);
    }

    public void RestoreState(ResumeData resumeData)
    {
        var resumeFrom = new List<SolutionGraphInfo>();
        foreach (var sol in resumeData.Completed)
        {
            // Results from generations before the stored one seed the resumed population, while
            // results of the stored generation are set aside as precomputed so they are not
            // evaluated again.
            if (sol.Info.Generation < resumeData.Generation)
            {
                resumeFrom.Add(sol);
            }
            else
            {
                _precomputed ??= [];
                _precomputed[sol.Info.ResultGuid] = sol;
            }
        }
        // No random state and nothing earlier to resume from means a fresh start, left to
        // GetNextSolutionInputs.
        if (resumeData.RandomState == null && resumeFrom.Count == 0)
        {
            return;
        }
        ArgumentNullException.ThrowIfNull(resumeData.RandomState, nameof(resumeData.RandomState));
        // With more stored results than one population, the generation steps back by one:
        // PopulationSize 20, 30 completed and Generation 5 gives 4.
        var generation = resumeData.Completed.Count > _batchType.PopulationSize
            ? resumeData.Generation - 1
            : resumeData.Generation;
        Info = new GenerationInfo(Info.TaskId, _batchType.PopulationSize, generation);
        _resumedGeneration = generation - 1;
        IEnumerable<Individual> ResumeFrom(IRandom random, SolveGeneration generation)
        {
            // Yields the individuals we want to resume the solve with
            foreach (var runningSolve in resumeFrom)
            {
                var nodeValues = runningSolve.GraphInfo.Inputs
                    .ToDictionary(n => n.Id, n => n.ToDouble());
                // Genes missing from the stored inputs become NaN.
                var geneValues = _geneNodes.Select(g => nodeValues.TryGetValue(g.nodeId, out var val) ? val : double.NaN);
                var individual = new Individual(generation, geneValues.ToArray());
                // Registering the individual under its stored result guid lets AdvanceInternal
                // find it when the resumed results are fed back.
                _inputs[runningSolve.Info.ResultGuid] = individual;
                yield return individual;
            }
        }
        _solveState = InitState(MersenneTwister.Deserialize(resumeData.RandomState), ResumeFrom);
        // Feeds the earlier results to the new state as if just evaluated, so the next
        // GetNextSolutionInputs breeds from them.
        AdvanceInternal(resumeFrom);
    }

    /// <summary>
    /// Sets up the Genes for the solve.
    /// </summary>
    private NSGA2SolveState InitState(IRandom random, Func<IRandom, SolveGeneration, IEnumerable<Individual>> init)
    {
        var genes = new Genes(_geneNodes.Select(g => g.gene));
        var solveState = new NSGA2SolveState(_goalMapper.Goals, genes, random, init);
        // Mutation and crossover from the study replace the solve state's values only when
        // present.
        if (_batchType.Mutation != null)
        { // use value from json
            solveState.Mutation = _batchType.Mutation;
        }
        if (_batchType.Crossover != null)
        {// use value from json
            solveState.Crossover = _batchType.Crossover;
        }
        return solveState;
    }

    private IEnumerable<Individual> FromBatchType(IRandom random, SolveGeneration generation)
    {
        var variableLists = _batchType.GenerateSolutions(random);
        foreach (var variableList in variableLists)
        {
            var nodeValueById = variableList.ToDictionary(v => v.NodeId, v => v);
            // Indexing by node id throws KeyNotFoundException if a generated list lacks a gene
            // variable.
            var geneValues = _geneNodes.Select(geneNode => nodeValueById[geneNode.nodeId].ToDouble());
            yield return new(generation, geneValues.ToArray());
        }
    }

    public List<SolvePackage> GetNextSolutionInputs()
    {
        // just return if we already did the setup
        if (Info.Generation - 1 == SolveGeneration)
        {
            return _packages;
        }

        // On a fresh solver the random generator is seeded with the given seed and the first
        // population comes from the study's own solution generator.
        _solveState ??= InitState(new MersenneTwister(_seed), FromBatchType);

        // advance the generation
        Info = Info.NextGeneration();

        // Each offspring takes the next SolutionInfo in sequence, starting from the one created
        // with 1 for the new generation.
        var solutionInfo = SolutionInfo.Create(Info, 1);

        _inputs.Clear();
        _packages.Clear();
        foreach (var individual in _solveState.Offspring)
        {
            // Every offspring is registered, precomputed ones included, because their results
            // arrive in the next Advance and need their individual.
            _inputs[solutionInfo.ResultGuid] = individual;
            if (_precomputed?.ContainsKey(solutionInfo.ResultGuid) != true)
            {
                var nodeValues = new List<NodeValue>(_batchType.Variables.Count);
                nodeValues.AddRange(_unchangeable);
                // Gene values are converted to each variable's value type and appended after the
                // fixed values.
                for (int i = 0; i < _geneNodes.Count; i++)
                {
                    var geneNode = _geneNodes[i];
                    var varVal = individual.GeneValues[i].ToNodeValue(geneNode.valueType);
                    nodeValues.Add(new() { NodeId = geneNode.nodeId, Value = varVal });
                }
                _packages.Add(new SolvePackage(solutionInfo, nodeValues));
            }
            solutionInfo = solutionInfo.NextSolution();
        }
        return _packages;
    }

    public void Advance(IEnumerable<SolutionGraphInfo> results)
    {
        if (_precomputed?.Count > 0)
        {
            // Precomputed results join only the first Advance after a resume and are then dropped.
            results = results.Concat(_precomputed.Values.Select(s => s));
            _precomputed = null;
        }
        AdvanceInternal(results);
    }

    private void AdvanceInternal(IEnumerable<SolutionGraphInfo> results)
    {
        if (_solveState == null)
        {
            throw new Exception("Solve state must be initialized by calling GetNextSolutionInputs");
        }
        _generationSolutions.Clear();
        // Starts from the previous survivor mapping so survivors carried over from earlier
        // generations can still be resolved after the field is cleared below.
        var parentResultIdsBySolutionId = new Dictionary<Guid, Guid>(_parentResultIdsBySolutionId);
        var solutions = new List<Solution>();
        foreach (var result in results)
        {
            var solutionInfo = result.Info;
            // Throws KeyNotFoundException for a result whose guid was neither handed out for the
            // current generation nor restored.
            var solution = new Solution(_inputs[solutionInfo.ResultGuid], _goalMapper.OutputsByGoal(result.GraphInfo));
            _generationSolutions.Add(result);
            parentResultIdsBySolutionId[solution.Id] = result.Info.ResultGuid;
            solutions.Add(solution);
        }

        // skip processing if we don't have enough solutions
        var notEnoughSolutions = solutions.Count != PopulationSize;
        // With Generations 10, results for generation 10 end the solve.
        var removeMePreviousGenerationRet = Info.Generation >= _batchType.Generations;
        // A batch whose size differs from the population also ends the solve without advancing.
        HasCompleted = notEnoughSolutions || removeMePreviousGenerationRet;

        _parentResultIdsBySolutionId.Clear();

        if (!HasCompleted)
        {
            var population = new Population(solutions);
            var updated = _solveState.Advance(population);
            // Only solutions kept by the solve state keep their result guid link.
            foreach (var solution in updated.Solutions)
            {
                _parentResultIdsBySolutionId[solution.Id] = parentResultIdsBySolutionId[solution.Id];
            }
        }
    }

}

/// <summary>
/// Orders goal outputs to match the goal list, so each solution's objective values line up with
/// Goals.
/// </summary>
public class GoalToOutputMapper(IEnumerable<StudyGoal> goalAndConstraints)
{
    public Goals Goals { get; } = new(goalAndConstraints.Select(g => g.ToGoal()));
    private readonly List<Guid> _nodeIds = [.. goalAndConstraints.Select(g => g.NodeId)];

    public IEnumerable<double> OutputsByGoal(GraphInfo graphInfo)
    {
        if (graphInfo.Outputs == null)
        {
            yield break;
        }
        // ToDictionary throws ArgumentException if two outputs share an id.
        var outputDict = graphInfo.Outputs.ToDictionary(o => o.Id);
        foreach (var nodeId in _nodeIds)
        {
            // A goal whose output is absent yields NaN so positions stay aligned.
            yield return outputDict.TryGetValue(nodeId, out var output) ? output.ToDouble() : double.NaN;
        }
    }
}

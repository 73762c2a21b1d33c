/*
 * A one-pass solver: the constructor generates every combination up front and wraps each as a
 * package, advancing the solution info for each one. The caller runs the packages from
 * GetNextSolutionInputs and hands the results to Advance, which records them once and marks the
 * solver complete.
 */
using GenerativeDesignServer.Util;

namespace GenerativeDesignServer.Solvers;

public class SimpleSolver<T> : ISolver where T : BaseStudy
{
    public GenerationInfo Info { get; }
    public bool HasCompleted { get; private set; }
    public IEnumerable<SolutionGraphInfo> SolvedInGeneration => _solutions;
    public IEnumerable<Guid> ParentResultGuids => [];
    public int PopulationSize => _packages.Count;
    public byte[]? RandomState => null;

    private readonly List<SolutionGraphInfo> _solutions = [];
    private readonly List<SolvePackage> _packages;

    public SimpleSolver(Guid taskId, T batchType, IRandom random)
    {
        var combinations = batchType.GenerateSolutions(random);
        Info = new GenerationInfo(taskId, combinations.Count, 1);

        var solutionInfo = SolutionInfo.Create(Info, 1);
        _packages = new List<SolvePackage>(combinations.Count);
        foreach (var combination in combinations)
        {
            var nodes = combination.Select(v => v.ToNode()).ToList();
            _packages.Add(new SolvePackage(solutionInfo, nodes));
            solutionInfo = solutionInfo.NextSolution();
        }
    }

    public void Advance(IEnumerable<SolutionGraphInfo> previousRunResults)
    {
        if (HasCompleted == false)
            _solutions.AddRange(previousRunResults);

        HasCompleted = true;
    }

    /// <summary>
    /// Returns the live list, so RestoreState's removals also shrink it and PopulationSize.
    /// </summary>
    public List<SolvePackage> GetNextSolutionInputs() => _packages;

    public void RestoreState(ResumeData resumeData)
    {
        // ToDictionary throws if two completed results share an Info; walking backwards keeps
        // RemoveAt from shifting packages not yet visited.
        var completions = resumeData.Completed.ToDictionary(c => c.Info);
        for (int i = _packages.Count - 1; i >= 0; i--)
        {
            var package = _packages[i];
            if (completions.TryGetValue(package.Info, out var existing))
            {
                _solutions.Add(existing);
                _packages.RemoveAt(i);
            }
        }
    }
}

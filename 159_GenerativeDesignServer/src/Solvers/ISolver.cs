namespace GenerativeDesignServer.Solvers;

/// <summary>Hands out a generation's designs to evaluate and takes their results, until it has completed.</summary>
public interface ISolver
{
    GenerationInfo Info { get; }
    bool HasCompleted { get; }
    int PopulationSize { get; }
    IEnumerable<SolutionGraphInfo> SolvedInGeneration { get; }
    IEnumerable<Guid> ParentResultGuids { get; }
    byte[]? RandomState { get; }

    List<SolvePackage> GetNextSolutionInputs();
    void Advance(IEnumerable<SolutionGraphInfo> results);
    void RestoreState(ResumeData resumeData);
}

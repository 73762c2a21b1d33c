using System.ComponentModel.DataAnnotations.Schema;

namespace GenerativeDesignServer.Storage;

/// <summary>
/// One generation of a task: the random state it started from, and its results, parents and hall
/// of fame as relations to result rows.
/// </summary>
public class GenerationItem
{
    public int Id { get; set; }
    public int Generation { get; set; }
    public byte[]? InitialRandomState { get; set; }

    public int TaskId { get; set; }
    public TaskItem? Task { get; set; }

    public List<GenerationResultRelation> Relations { get; set; } = [];

    [NotMapped]
    public IEnumerable<GenerationResult> Results => Relations.OfType<GenerationResult>();

    [NotMapped]
    public IEnumerable<GenerationParent> ParentResults => Relations.OfType<GenerationParent>();

    [NotMapped]
    public IEnumerable<GenerationHallOfFame> HallOfFame => Relations.OfType<GenerationHallOfFame>();
}

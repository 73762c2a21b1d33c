namespace GenerativeDesignServer.Storage;

/// <summary>Links a generation to a result; the subtype says how (one table, told apart by GenerationRelationType).</summary>
public abstract class GenerationResultRelation
{
    public int Id { get; set; }
    public GenerationRelationType GenerationRelationType { get; set; }

    public int GenerationId { get; set; }
    public GenerationItem? Generation { get; set; }

    public int ResultId { get; set; }
    public ResultItem Result { get; set; } = null!;
}

/// <summary>A result evaluated in the generation.</summary>
public class GenerationResult : GenerationResultRelation;

/// <summary>A result the generation's designs were bred from.</summary>
public class GenerationParent : GenerationResultRelation;

/// <summary>One of the best results as of the generation.</summary>
public class GenerationHallOfFame : GenerationResultRelation;

public enum GenerationRelationType
{
    Result,
    Parent,
    HallOfFame
}

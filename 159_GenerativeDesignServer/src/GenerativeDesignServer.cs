/*
 * Records that mark whether a submitted study can be resumed, and that identify generations and
 * solutions within a task. From these identities the code derives a per-solution result Guid and a
 * packed scheduling priority.
 */
using System;

namespace GenerativeDesignServer
{
    public record Resumable(SubmittedStudy Task, BaseStudy BatchType, ResumeData Data) : MaybeResumable(Task);
}
namespace GenerativeDesignServer
{
    public record NotResumable(SubmittedStudy Task, string Reason) : MaybeResumable(Task);
}
namespace GenerativeDesignServer
{
    public record GenerationInfo(Guid TaskId, int PopulationSize = 0, int Generation = 0)
    {
        /// <summary>
        /// Keeps TaskId, adds one to Generation, and keeps the current PopulationSize unless a new
        /// size is given.
        /// </summary>
        public GenerationInfo NextGeneration(int? generationSize = null) => new(TaskId, generationSize ?? PopulationSize, Generation + 1);
    }
}
namespace GenerativeDesignServer
{
    public record SolutionInfo(Guid TaskId, int PopulationSize, int Generation, int SolutionId) : GenerationInfo(TaskId, PopulationSize, Generation)
    {
        /// <summary>
        /// Copies the generation's task, size and number; numbering starts at 1 unless an id is
        /// given.
        /// </summary>
        public static SolutionInfo Create(GenerationInfo generation, int id = 1) => new(generation.TaskId, generation.PopulationSize, generation.Generation, id);
        public SolutionInfo NextSolution()
        {
            return this with { SolutionId = SolutionId + 1 };
        }
        /// <summary>
        /// The Guid comes from TaskId plus a name such as "gen2sid3", for Generation 2 and
        /// SolutionId 3.
        /// </summary>
        public Guid ResultGuid => Util.GuidUtil.Create(TaskId, $"gen{Generation}sid{SolutionId}");
        public long GetPriority(short taskPriority)
        {
            // Lower runs first: by task, then generation, then solution, each in its own bits.
            // Example: SolutionId 3, Generation 2, taskPriority 1 gives 3 | 2 << 32 | 1 << 48.
            return (uint)SolutionId | ((long)(ushort)Generation << 32) | ((long)taskPriority << 48);
        }
    }
}

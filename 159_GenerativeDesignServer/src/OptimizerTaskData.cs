using System;
using System.Collections.Generic;

namespace GenerativeDesignServer
{
    /// <summary>
    /// Without ResumeData the task starts fresh; with it, it continues from a saved generation.
    /// </summary>
    public record OptimizerTaskData(Guid Id, BaseStudy Task, ResumeData? ResumeData = null);

    /// <summary>
    /// Active optimization process to be resumed 
    /// </summary>
    public record ResumeData(int Generation, List<SolutionGraphInfo> Completed, byte[]? RandomState = null);

    /// <summary>
    /// Abstract base holding the submitted study; subtypes state whether it can be resumed.
    /// </summary>
    public abstract record MaybeResumable(SubmittedStudy Task);
}

namespace Autodesk.AECDM.Http
{

    /// <summary>
    /// Represents the name of the workflow.
    /// </summary>
    public enum HttpHeaderWorkflowName
    {
        /// <summary>
        /// The publish workflow.
        /// </summary>
        Publish,

        /// <summary>
        /// The sync workflow.
        /// </summary>
        Sync
    }
}

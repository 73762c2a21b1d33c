using System;

namespace Autodesk.AECDM.Http
{

    /// <summary>
    /// Represents the workflow header.
    /// </summary>
    public sealed class HttpHeaderContext
    {
        /// <summary>
        /// Gets or sets the name of the workflow.
        /// </summary>
        /// <value>
        /// The name of the workflow.
        /// </value>
        public HttpHeaderWorkflowName WorkflowName { get; set; }

        /// <summary>
        /// Gets or sets the workflow unique identifier.
        /// </summary>
        /// <value>
        /// The workflow unique identifier.
        /// </value>
        public Func<string> WorkflowId { get; set; }

        /// <summary>
        /// Gets or sets the client unique identifier.
        /// </summary>
        /// <value>
        /// The client unique identifier.
        /// </value>
        public string ClientId { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether monitoring is enabled.
        /// </summary>
        /// <value>
        ///   <c>true</c> if monitoring is enabled; otherwise, <c>false</c>.
        /// </value>
        public bool Monitor { get; set; }
    }
}

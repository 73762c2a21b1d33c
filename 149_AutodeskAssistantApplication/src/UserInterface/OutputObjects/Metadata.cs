namespace Autodesk.Assistant.Application.UserInterface.OutputObjects
{
	/// <summary>
	/// Represents metadata about a processed payload, including its origin, destination, processing timestamp, and unique
	/// identifier.
	/// </summary>
	/// <remarks>The Metadata class is typically used to capture contextual information about the flow and
	/// handling of data payloads within an application, such as source and target identifiers, processing time, and payload
	/// tracking. This information can be useful for auditing, logging, and troubleshooting data transfers.</remarks>
	public class Metadata
	{
		/// <summary>
		/// Gets or sets the date and time, in UTC, when the state or event occurred.
		/// </summary>
		public DateTime timestamp { get; set; }
		/// <summary>
		/// Gets or sets the source name or reference for the data or request.
		/// </summary>
		public string source { get; set; }
		/// <summary>
		/// Gets or sets the target identifier for the current operation or data request.
		/// </summary>
		public string target { get; set; }
		/// <summary>
		/// Gets or sets the unique identifier associated with the payload being processed.
		/// </summary>
		public string payloadId { get; set; }
	}
}

namespace Autodesk.Assistant.Application.UserInterface.InputObjects
{
	/// <summary>
	/// Represents metadata associated with a payload, including its unique identifier, source, and timestamp.
	/// </summary>
	/// <remarks>Use the Metadata class to encapsulate information about a payload for logging, auditing, or tracking
	/// purposes. Each Metadata instance provides details about the origin of the payload, when it was created, and a unique
	/// identifier for reference. This class is typically used to facilitate traceability and management of payloads within an
	/// application.</remarks>
	public class Metadata
	{
		/// <summary>
		/// Gets or sets the unique identifier associated with the payload.
		/// </summary>
		public string payloadId { get; set; }
		/// <summary>
		/// Gets or sets the source identifier or origin of the data or request.
		/// </summary>
		public string source { get; set; }
		/// <summary>
		/// Gets or sets the date and time, in UTC, when the payload was created.
		/// </summary>
		public DateTime timestamp { get; set; }
	}
}

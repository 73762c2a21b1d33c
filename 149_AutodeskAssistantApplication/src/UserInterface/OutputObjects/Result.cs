namespace Autodesk.Assistant.Application.UserInterface.OutputObjects
{
	/// <summary>
	/// Represents the result of a payload operation, including the version, metadata, and a list of actions performed.
	/// </summary>
	/// <remarks>The Result class is typically used to encapsulate the outcome of an operation that processes
	/// a payload, providing information about the operation's metadata, the version of the format used, and the actions
	/// that were executed. All properties are mutable, allowing for result population during processing.</remarks>
	public class Result
	{
		/// <summary>
		/// Gets or sets the collection of actions to be performed.
		/// </summary>
		public List<Action> actions { get; set; }
		/// <summary>
		/// Gets or sets the version identifier for the current resource or document.
		/// </summary>
		public string version { get; set; }
		/// <summary>
		/// Gets or sets the metadata associated with the payload.
		/// </summary>
		public Metadata metadata { get; set; }
	}
}

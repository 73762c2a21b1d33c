namespace Autodesk.Assistant.Application.UserInterface.InputObjects
{
	/// <summary>
	/// Represents a set of parameters including version information, metadata, and a list of actions to be processed.
	/// </summary>
	/// <remarks>Use the Params class to encapsulate batch processing instructions, where each instance contains
	/// the protocol version, associated metadata, and a collection of actions to be executed. This class is typically used to
	/// coordinate and track multiple actions within a single request or workflow.</remarks>
	public class Params
	{
		/// <summary>
		/// Gets or sets the collection of actions to be executed.
		/// </summary>
		public List<Action> actions { get; set; }
		/// <summary>
		/// Gets or sets the metadata information associated with the payload.
		/// </summary>
		public Metadata metadata { get; set; }
		/// <summary>
		/// Gets or sets the version identifier for the resource or document.
		/// </summary>
		public string version { get; set; }
	}
}

namespace Autodesk.Assistant.Application.UserInterface.OutputObjects
{
	/// <summary>
	/// Represents a discrete action to be performed within the assistant application.
	/// </summary>
	/// <remarks>The Action class encapsulates information about an action, including its type, arguments,
	/// sequence order, and processing status. Actions are typically used to coordinate multi-step operations or enable
	/// extensibility by allowing different action types to be defined and processed.</remarks>
	public class Action
	{
		/// <summary>
		/// Gets or sets the name or identifier of the action to perform.
		/// </summary>
		public string action { get; set; }
		/// <summary>
		/// Gets or sets the arguments that provide additional context or parameters for the action to be performed.
		/// </summary>
		public ActionArguments arguments { get; set; }
		/// <summary>
		/// Gets or sets the sequence number associated with this action, which determines its order of execution relative to other actions.
		/// </summary>
		public int sequence { get; set; }
		/// <summary>
		/// Gets or sets the status of the current processing operation.
		/// </summary>
		public string status { get; set; }
	}
}

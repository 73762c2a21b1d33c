namespace Autodesk.Assistant.Application.UserInterface.InputObjects
{
	/// <summary>
	/// Represents an action to be performed, including its type, associated arguments, and order of execution.
	/// </summary>
	/// <remarks>The Action class is typically used to encapsulate operations within an assistant application,
	/// allowing for structured execution of tasks with specific arguments and execution sequence. It can be used to
	/// queue, log, or manage actions in a user interface or automation context.</remarks>
	public class Action
	{
		/// <summary>
		/// Gets or sets the name or identifier of the action to be performed.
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
	}
}

namespace Autodesk.Assistant.Application.UserInterface.InputObjects
{
	/// <summary>
	/// Represents a log or communication element with a unique identifier, target, and associated arguments.
	/// </summary>
	/// <remarks>InputElement is typically used to encapsulate structured data for logging, tracing, or message
	/// passing within an assistant application. Each instance contains a unique request identifier, the intended target
	/// system, and a set of arguments that provide additional context or parameters for the operation. All properties are
	/// mutable, allowing for construction and modification as needed by the consuming code.</remarks>
	public class InputElement
	{
		/// <summary>
		/// Gets or sets the arguments used to invoke the command or method.
		/// </summary>
		public InputArguments args { get; set; }
		/// <summary>
		/// Gets or sets the unique identifier for the request.
		/// </summary>
		public string requestId { get; set; }
		/// <summary>
		/// Gets or sets the target destination of the request.
		/// </summary>
		public string target { get; set; }
		/// <summary>
		/// The nullable logLevel lets a missing JSON field be told apart from a level of zero.
		/// </summary>
		public int? logLevel { get; set; }
		/// <summary>
		/// Unlike requestId and target, these two fields have no summaries.
		/// </summary>
		public string logMessage { get; set; }
	}
}

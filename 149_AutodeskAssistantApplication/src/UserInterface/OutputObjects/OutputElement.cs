namespace Autodesk.Assistant.Application.UserInterface.OutputObjects
{
	/// <summary>
	/// Represents the output of a specific request, including its identifier, target, and return value.
	/// </summary>
	/// <remarks>The OutputElement class is typically used to encapsulate the result and context of a request
	/// processed by the assistant application. It provides a structured way to associate outputs with their originating
	/// requests and target systems, facilitating tracking and response handling in workflows or automated processes.</remarks>
	public class OutputElement
	{
		/// <summary>
		/// Gets or sets the unique identifier for the request associated with this operation.
		/// </summary>
		public string requestId { get; set; }
		/// <summary>
		/// Gets or sets the value that is returned by the operation or method.
		/// </summary>
		public object returnValue { get; set; }
		/// <summary>
		/// Gets or sets the target identifier or resource associated with the object.
		/// </summary>
		public string target { get; set; }
	}
}

namespace Autodesk.Assistant.Application.UserInterface.OutputObjects
{
	/// <summary>
	/// Represents the set of arguments associated with an action, providing the content to be used during action execution.
	/// </summary>
	/// <remarks>The ActionArguments class is typically used to encapsulate data passed to actions within an assistant application's workflow.
	/// The Content property should be populated with the relevant data required to perform the specified action.</remarks>
	public class ActionArguments
	{
		/// <summary>
		/// Gets or sets the collection of strings representing the content to be processed by the action.
		/// </summary>
		public List<string> content { get; set; }
	}
}

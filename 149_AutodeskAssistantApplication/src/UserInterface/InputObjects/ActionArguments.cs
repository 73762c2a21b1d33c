namespace Autodesk.Assistant.Application.UserInterface.InputObjects
{
	/// <summary>
	/// Represents the set of optional arguments that can be specified for an action, such as filtering criteria, inclusion options, and
	/// generated code.
	/// </summary>
	/// <remarks>Use this class to supply filters and options when invoking actions that support categorized,
	/// parameterized, or template-based operations. All properties are optional and can be set individually to customize the
	/// behavior of the action. This class is typically used when invoking actions in the Assistant Application
	/// that support filtering, categorization, or template-based operations.</remarks>
	public class ActionArguments
	{
		/// <summary>
		/// Gets or sets the list of category names to filter or organize the data.
		/// </summary>
		public List<string> categories { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether all related items should be included in the operation.
		/// </summary>
		public bool include_all { get; set; }
		/// <summary>
		/// Gets or sets the list of additional parameters to be used in the instructions.
		/// </summary>
		public List<string> parameters { get; set; }
		/// <summary>
		/// Gets or sets the code to be executed within add-in code execution.
		/// </summary>
		public string code { get; set; }
		/// <summary>
		/// Gets or sets a value indicating whether the changes must be committed to the active Revit document. Default is false.
		/// </summary>
		public bool require_commit { get; set; }
	}
}

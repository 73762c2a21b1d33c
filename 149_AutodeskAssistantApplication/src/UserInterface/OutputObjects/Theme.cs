namespace Autodesk.Assistant.Application.UserInterface.OutputObjects
{
	/// <summary>
	/// Represents the visual theme configuration, including color scheme and element density settings.
	/// </summary>
	/// <remarks>The Theme class provides properties to specify both the color palette and the density of UI
	/// elements, enabling customization of the application's appearance to suit different accessibility and usability needs.
	/// This class is typically used when configuring or retrieving theme variables for a user interface.</remarks>
	public class Theme
	{
		/// <summary>
		/// Gets or sets the color value associated with the current theme or context.
		/// </summary>
		public string color { get; set; }
		/// <summary>
		/// Gets or sets the density setting for UI elements such as buttons, combo boxes, tables, and list boxes.
		/// </summary>
		public string density { get; set; }
	}
}

using System.ComponentModel;
using System.Text.Json.Serialization;
using Autodesk.Revit.GeneratedUi.Framework.DialogModel;

namespace Autodesk.Revit.GeneratedUi.Framework.Automation;

/// <summary>
/// Base for dialogs and items that carry an automation Id, optional attached data and change
/// notification.
/// </summary>
public abstract class HasId : IHasId
{
	/// <summary>
	/// Unique id that is specified for this element.
	/// This id is used to identify this element in the test automation code.
	/// It is not required that all of the elements have a specified id,
	/// but the ones with a specified id are accessible using the
	/// IControlDialog.FindAutomationItem method.
	///
	/// The specified id must not have any spaces in it.
	/// </summary>
	public string Id { get; set; } = string.Empty;
	/// <summary>
	/// This (optional) object is added to the DataContext of its parent
	/// container element. The attached data could be used by application or test code for linking custom data and
	/// functionality with the element in question. If it is not specified, the object
	/// will be null.
	/// </summary>
	[JsonIgnore]
	public object DataContext { get; set; }

	/// <summary>
	/// Excluded from JSON so that serializing an item does not walk back up into its dialog.
	/// </summary>
	[JsonIgnore]
	public virtual IDialog ParentDialog { get; set; }

	public event PropertyChangedEventHandler PropertyChanged;
	/// <summary>
	/// CallerMemberName fills in the calling property's name when no name is passed.
	/// </summary>
	protected void NotifyPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = "")
	{
		PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
	}
}

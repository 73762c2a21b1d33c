/*
 * Declares the identity shared by automation elements; System.Text.Json serializes Id but skips
 * DataContext and ParentDialog.
 */
using System.ComponentModel;
using System.Text.Json.Serialization;
using Autodesk.Revit.GeneratedUi.Framework.DialogModel;

namespace Autodesk.Revit.GeneratedUi.Framework.Automation;

public interface IHasId : INotifyPropertyChanged
{
	string Id { get; set; }

	[JsonIgnore]
	object DataContext { get; set; }

	[JsonIgnore]
	IDialog ParentDialog { get; set; }
}

/*
 * String-based counterpart for browsing folders and opening items, taking the selection as untyped
 * objects.
 */
using System.Threading.Tasks;

namespace Autodesk.Revit.Issues.Management.Browsing;

public interface IAssociatedModelsWebContract
{
	string GetFolderContents(string relativePath);

	Task OnOpen(object[] selectedItems);
}

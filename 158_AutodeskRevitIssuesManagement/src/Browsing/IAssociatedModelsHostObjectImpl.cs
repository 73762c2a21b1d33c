/*
 * Lists folder contents by relative path, returns the current selection asynchronously and opens
 * chosen items, all as typed DTOs. It also reports whether a desktop connector is available.
 */
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Revit.Issues.Management.ModelProvision.DTO;

namespace Autodesk.Revit.Issues.Management.Browsing;

public interface IAssociatedModelsHostObjectImpl
{
	AssociatedModelResultsDto GetFolderContents(string relativePath);

	Task<AssociatedModelResultsDto> GetSelectedItems(CancellationToken cancellationToken);

	Task OnOpen(AssociatedModelDto[] selectedItems, CancellationToken cancellationToken);

	bool IsDesktopConnectorAvailable { get; }
}

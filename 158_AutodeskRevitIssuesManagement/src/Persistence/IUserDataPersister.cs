/*
 * Persisted user state: the active model id, project and type, the push-pins-hidden flag, filters,
 * associated models and view settings. Nullable members may be unset; ActiveModelType is not
 * nullable.
 */
using System.Collections.Generic;
using Autodesk.Revit.Issues.Management.ModelProvision;

namespace Autodesk.Revit.Issues.Management.Persistence
{
    public interface IUserDataPersister
    {
        string? ActiveModelId { get; set; }
        string? ActiveProjectId { get; set; }
        ModelType ActiveModelType { get; set; }
        bool? PushpinsHidden { get; set; }
        string? IssueFilters { get; set; }
        IEnumerable<PermanentId>? AssociatedModels { get; set; }
        ViewSettings? ViewSettings { get; set; }
    }
}

// Stand-in for the CAD host's data-model API: ParameterDownloadOptions, how a downloaded parameter binds (categories, instance or type, visibility, group).
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class ParameterDownloadOptions
    {
        public ParameterDownloadOptions(ISet<ElementId> categories, bool isInstance, bool visible, ForgeTypeId groupTypeId)
        {
            Categories = categories ?? new HashSet<ElementId>();
            IsInstance = isInstance;
            Visible = visible;
            GroupTypeId = groupTypeId ?? new ForgeTypeId();
        }

        public ISet<ElementId> Categories { get; }
        public bool IsInstance { get; }
        public bool Visible { get; }
        public ForgeTypeId GroupTypeId { get; }
    }
}

/*
 * Immutable result of GetModelPropsLoadInfo: PropsProvider.GetProps uses IsInCloud to pick the
 * loader and the PermanentId's AccountId to look up the region.
 */
namespace Autodesk.Revit.Issues.Management.ModelProvision
{
    public class ModelPropsLoadInfo
    {
        public ModelPropsLoadInfo(bool isInCloud, PermanentId permanentId, string pathName)
        {
            IsInCloud = isInCloud;
            PermanentId = permanentId;
            PathName = pathName;
        }

        public bool IsInCloud { get; }
        public PermanentId PermanentId { get; }
        public string PathName { get; }
    }
}

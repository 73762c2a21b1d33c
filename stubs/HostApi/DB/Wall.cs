// Stand-in for the CAD host's data-model API: Wall, a wall element; its type is its wall type.
namespace Autodesk.Revit.DB
{
    public class Wall : HostObject
    {
        public WallType WallType
        {
            get => Document?.GetElement(GetTypeId()) as WallType;
            set => ChangeTypeId(value.Id);
        }
    }
}

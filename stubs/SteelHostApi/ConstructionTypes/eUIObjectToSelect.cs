// Stand-in for the steel host's managed API: the kinds of object a selection asks for.
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public enum eUIObjectToSelect
    {
        UI_OBJECT_TO_SELECT_BEAM,
        UI_OBJECT_TO_SELECT_LINEAR_OBJECT,
        UI_OBJECT_TO_SELECT_PLATE
    }
}

// Stand-in for the CAD host's steel API: an input point a connection type asks for (prompt, member it lies on, restriction).
namespace Autodesk.Revit.DB.Steel
{
    public class ConnectionInputPointInfo
    {
        public ConnectionInputPointInfo(string prompt, int inputMemberIndex, int restrictionType)
        {
            Prompt = prompt;
            InputMemberIndex = inputMemberIndex;
            RestrictionType = restrictionType;
        }

        public string Prompt { get; }
        public int InputMemberIndex { get; }
        public int RestrictionType { get; }
    }
}

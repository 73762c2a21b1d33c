// Stand-in for the steel host's connection API: what is done after a connection is solved.
namespace Autodesk.AdvanceSteel.Connection
{
    public static class ConnectionAutomator
    {
        public enum PostSolveSolution
        {
            None,
            Update
        }
    }
}

// Stand-in for the steel host's managed API: the help viewer (none here: the topic asked for is recorded).
namespace Autodesk.AdvanceSteel.DotNetRoots
{
    public static class AstHelp
    {
        public static string LastTopic { get; private set; }

        public static void showOnlineHelp(object owner, string topic) => LastTopic = topic;
    }
}

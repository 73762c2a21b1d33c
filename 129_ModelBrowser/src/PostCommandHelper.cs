using System;
using Autodesk.Revit.UI;

namespace ModelBrowser
{
    /// <summary>
    /// Posts the host commands the pages and shortcuts ask for.
    /// </summary>
    public static class PostCommandHelper
    {
        /// <summary>A postable command's name (e.g. "NewProject") or a command id (e.g. "ID_FILE_NEW_CHOOSE_TEMPLATE").</summary>
        public static void Execute(string cmd)
        {
            if (string.IsNullOrEmpty(cmd))
                return;
            RevitCommandId id = Enum.TryParse(cmd, out PostableCommand postable)
                ? RevitCommandId.LookupPostableCommandId(postable)
                : RevitCommandId.LookupCommandId(cmd);
            Post(id, cmd);
        }

        public static void Execute(PostableCommand cmd)
        {
            Post(RevitCommandId.LookupPostableCommandId(cmd), cmd.ToString());
        }

        private static void Post(RevitCommandId id, string name)
        {
            var app = UIApplication.Instance;
            if (id == null || app == null)
            {
                UserInterfaceUtility.Framework.UIFrameworkServices.JournalService.outputComment("Can't post command: " + name);
                return;
            }
            app.PostCommand(id);
        }
    }
}

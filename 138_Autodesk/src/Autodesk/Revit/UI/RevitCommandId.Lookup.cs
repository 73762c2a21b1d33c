using System;

namespace Autodesk.Revit.UI
{
    public partial class RevitCommandId
    {
        /// <summary>The command's name, as the journal and the ribbon know it.</summary>
        public string Name => m_proxy.Name;

        public int Id => (int)m_proxy.Id;

        /// <summary>Whether an add-in may bind the command: any valid command may.</summary>
        public bool CanHaveBinding => IsValidObject;

        public bool HasBinding => m_proxy.Bound;

        /// <summary>The command of the given name: a host command or an add-in's ("CustomCtrl_%…").</summary>
        public static RevitCommandId LookupCommandId(string name)
        {
            return string.IsNullOrEmpty(name) ? null : new RevitCommandId(name, 0);
        }

        /// <summary>The host command an add-in may post, by its journal name.</summary>
        public static RevitCommandId LookupPostableCommandId(PostableCommand postableCommand) => postableCommand switch
        {
            PostableCommand.Save => LookupCommandId("ID_REVIT_FILE_SAVE"),
            PostableCommand.SynchronizeNow => LookupCommandId("ID_FILE_SAVE_TO_MASTER_SHORTCUT"),
            PostableCommand.NewFamily => LookupCommandId("ID_FAMILY_NEW"),
            PostableCommand.NewProject => LookupCommandId("ID_FILE_NEW_CHOOSE_TEMPLATE"),
            PostableCommand.Open => LookupCommandId("ID_REVIT_FILE_OPEN"),
            PostableCommand.TileWindows => LookupCommandId("ID_WINDOW_TILE"),
            _ => null
        };
    }
}

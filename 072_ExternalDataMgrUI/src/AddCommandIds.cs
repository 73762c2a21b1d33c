/*
 * Maps command GUIDs to icon resource names for external data manager tools. Built-in commands are
 * keyed by the GUIDs from ExternalDataManagerCommands.BuiltInExternalDataManagerCommands, and the
 * other entries use literal GUIDs.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.UI;

namespace ExternalDataMgrUI
{
    internal static class AddCommandIds
    {
        /// <summary>
        /// This field is public, static and mutable, so any caller can add entries at run time.
        /// Keys must be distinct, or building the dictionary throws when the class is first used.
        /// Values may repeat: two different GUIDs both map to PLACE_16. The first literal GUID is
        /// also the one CommandHandlerWorker.Execute checks before marking the browser dirty.
        /// </summary>
        public static Dictionary<Guid, string> BuiltInToolIcons = new Dictionary<Guid, string>() {
            {ExternalDataManagerCommands.BuiltInExternalDataManagerCommands.Add.Guid, "ADD_16"},
            {ExternalDataManagerCommands.BuiltInExternalDataManagerCommands.Reload.Guid,"RELOAD_16"},
            {ExternalDataManagerCommands.BuiltInExternalDataManagerCommands.Unload.Guid,"UNLOAD_16"},
            {ExternalDataManagerCommands.BuiltInExternalDataManagerCommands.Remove.Guid,"REMOVE_16"},
            {new Guid("4FE882D9-62B5-463B-B810-708C8B0D9BD7"),"SAVE_POSITION_16"},
            {ExternalDataManagerCommands.BuiltInExternalDataManagerCommands.ManageWorksets.Guid,"MANAGE_WORKSET_16"},
            {ExternalDataManagerCommands.BuiltInExternalDataManagerCommands.Import.Guid,"IMPORT_16"},
            {new Guid("CC128D04-9E81-4F96-B8C4-FC78D0282A37"),"LOCATED_IN_16"},
            { new Guid("79ED303B-9AD6-4731-9EE0-CFF09BB6E02A"),"SAVE_MARKUPS_16"},
            {ExternalDataManagerCommands.BuiltInExternalDataManagerCommands.PlaceInstance.Guid,"PLACE_16"},
            {ExternalDataManagerCommands.BuiltInExternalDataManagerCommands.Show.Guid,"SHOW_16" },
            {new Guid("43D36E69-E40A-4DE8-A9D3-A5FE7B050DAD"),"PLACE_16" },
            {new Guid("EF776C9A-EC5D-4B9D-AF90-22209F1D20E3"),"UNLOAD_MAIN_16"}
        };
    }
}

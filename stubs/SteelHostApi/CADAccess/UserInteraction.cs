// Stand-in for the steel host's user interaction API: the drawing's pick-first selection (what the user selected before the command).
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADLink.Database;

namespace Autodesk.AdvanceSteel.CADAccess
{
    public class UserInteraction
    {
        /// <summary>The objects selected before the command (the host fills it).</summary>
        public static List<ObjectId> PickFirstSet { get; } = new List<ObjectId>();

        public bool ExistsPickFirstSet() => PickFirstSet.Count > 0;

        public static void GetCurrentSelectionSet(ref List<ObjectId> ids)
        {
            ids = new List<ObjectId>(PickFirstSet);
        }
    }
}

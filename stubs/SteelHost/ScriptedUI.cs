// The steel-detailing host's stand-in: what the user at the screen picks for a .NET rule, scripted (objects and points queued in order).
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Geometry;

namespace SteelHost
{
    public class ScriptedUI : IUI
    {
        /// <summary>Each selection takes the next queued group of objects; none left cancels it.</summary>
        public Queue<FilerObject[]> Selections { get; } = new Queue<FilerObject[]>();

        /// <summary>Each point request takes the next queued point; none left cancels it (null).</summary>
        public Queue<Point3d> Points { get; } = new Queue<Point3d>();

        public FilerObject[] SelectObjects(int promptId, ref eUIErrorCodes errorCode) => Select(ref errorCode);

        public FilerObject[] SelectObjects(eUIObjectToSelect what, ref eUIErrorCodes errorCode) => Select(ref errorCode);

        public Point3d AcquirePoint(bool useBasePoint, Point3d basePoint, bool allowNone, bool useDashedLine, int promptId, ref eUIErrorCodes errorCode)
        {
            if (Points.Count == 0) { errorCode = eUIErrorCodes.UI_ERROR_ABORT; return null; }
            errorCode = eUIErrorCodes.UI_ERROR_NONE;
            return Points.Dequeue();
        }

        private FilerObject[] Select(ref eUIErrorCodes errorCode)
        {
            if (Selections.Count == 0) { errorCode = eUIErrorCodes.UI_ERROR_ABORT; return new FilerObject[0]; }
            errorCode = eUIErrorCodes.UI_ERROR_NONE;
            return Selections.Dequeue();
        }
    }
}

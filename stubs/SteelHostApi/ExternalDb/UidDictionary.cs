// Stand-in for the steel host's external database link: the uid to handle map of a drawing.
using System;
using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.AdvanceSteel.ExternalDb
{
    public class UidDictionary
    {
        /// <summary>True when the map changed since the drawing was saved.</summary>
        public bool IsDirty { get; private set; }

        /// <summary>The handle of the object with the unique id, or null.</summary>
        public string GetHandle(Guid uid)
        {
            lock (FilerObject.s_Objects) return FilerObject.s_Objects.Values.FirstOrDefault(o => o.GetUniqueId() == uid)?.Handle;
        }

        public void SetDirty() => IsDirty = true;
    }
}

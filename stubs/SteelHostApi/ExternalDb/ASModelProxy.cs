// Stand-in for the steel host's external database link: writes saved objects into the current drawing (new ones made, changed ones marked).
using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.AdvanceSteel.ExternalDb
{
    public class ASModelProxy : IDisposable
    {
        private readonly UidDictionary m_uids;

        public ASModelProxy(UidDictionary uids) => m_uids = uids;

        /// <summary>Makes an object of each saved kind under its unique id in the current drawing.</summary>
        public void AddNewObjects(IEnumerable<FilerObjectSaveDescriptor> data)
        {
            foreach (FilerObjectSaveDescriptor desc in data)
            {
                Type type = Type.GetType(desc.TypeName);
                if (type == null || type.GetConstructor(Type.EmptyTypes) == null) continue;
                var obj = (FilerObject)Activator.CreateInstance(type);
                obj.SetUniqueId(desc.Id);
                obj.WriteToDb();
            }
        }

        /// <summary>Marks the objects saved as changed.</summary>
        public void UpdateObjects(IEnumerable<FilerObjectSaveDescriptor> data)
        {
            foreach (FilerObjectSaveDescriptor desc in data)
                FilerObject.GetFilerObjectByHandle(m_uids.GetHandle(desc.Id))?.markChanged(false);
        }

        public void Dispose()
        {
        }
    }
}

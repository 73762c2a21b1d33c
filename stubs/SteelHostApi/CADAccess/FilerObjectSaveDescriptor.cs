// Stand-in for the steel host's CAD access API: a saved copy of an object's data (its unique id and kind), to carry it to another drawing.
using System;
using System.IO;

namespace Autodesk.AdvanceSteel.CADAccess
{
    public class FilerObjectSaveDescriptor : IDisposable
    {
        public FilerObjectSaveDescriptor()
        {
        }

        public FilerObjectSaveDescriptor(FilerObject obj, ExternalDb.UidDictionary uids)
        {
            Id = obj.GetUniqueId();
            TypeName = obj.GetType().AssemblyQualifiedName;
        }

        public Guid Id { get; private set; }

        /// <summary>The kind of object saved.</summary>
        public string TypeName { get; private set; } = "";

        public int GetNumBytes() => 16 + 4 + System.Text.Encoding.Unicode.GetByteCount(TypeName);

        public void SaveTo(MemoryStream ms)
        {
            ms.Write(Id.ToByteArray(), 0, 16);
            byte[] type = System.Text.Encoding.Unicode.GetBytes(TypeName);
            ms.Write(BitConverter.GetBytes(type.Length), 0, 4);
            ms.Write(type, 0, type.Length);
        }

        public bool LoadFrom(MemoryStream ms, ref int read)
        {
            var r = new BinaryReader(ms, System.Text.Encoding.Unicode, true);
            Id = new Guid(r.ReadBytes(16));
            int len = r.ReadInt32();
            TypeName = System.Text.Encoding.Unicode.GetString(r.ReadBytes(len));
            read = 20 + len;
            return Id != Guid.Empty;
        }

        public void Dispose()
        {
        }
    }
}

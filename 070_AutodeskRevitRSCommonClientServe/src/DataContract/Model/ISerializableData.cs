/*
 * Methods that write a type to a BinaryWriter and read it back from a BinaryReader.
 */
using System.IO;
namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model {
    public interface ISerializableData {
        void serialize(BinaryWriter writer);

        void deserialize(BinaryReader reader);
    }
}

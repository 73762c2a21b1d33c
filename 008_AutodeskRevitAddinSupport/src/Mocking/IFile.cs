/*
 * Declares the file reads, writes, deletes, existence checks and stream opening that callers need,
 * so each can be substituted in tests.
 */
using System.IO;

namespace Autodesk.Revit.Addin.Support.Mocking
{
    public interface IFile
    {
        bool Exists(string path);
        string ReadAllText(string path);
        void WriteAllText(string path, string contents);
        byte[] ReadAllBytes(string path);
        void Delete(string path);
        Stream OpenForReadSync(string path);

    }
}

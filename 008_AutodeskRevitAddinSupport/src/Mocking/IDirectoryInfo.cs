/*
 * Declares listing files that match a search pattern as IFileInfo values.
 */
using System.Collections.Generic;

namespace Autodesk.Revit.Addin.Support.Mocking
{
    public interface IDirectoryInfo
    {
        List<IFileInfo> GetFiles(string searchPattern);

    }
}

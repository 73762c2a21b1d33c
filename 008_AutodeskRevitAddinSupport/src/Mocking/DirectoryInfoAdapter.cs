/*
 * Wraps a DirectoryInfo so file enumeration yields IFileInfo values rather than FileInfo, keeping
 * callers free of real file system types.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.Addin.Support.Mocking
{
    [ExcludeFromCodeCoverage(Justification = "Concreted wrapper, no unit tests")]
    public class DirectoryInfoAdapter : IDirectoryInfo
    {
        private readonly DirectoryInfo _directoryInfo;

        public DirectoryInfoAdapter(DirectoryInfo directoryInfo)
        {
            _directoryInfo = directoryInfo;
        }

        /// <summary>
        /// The search pattern is applied by DirectoryInfo.GetFiles to the top directory only, and
        /// each match is wrapped in a FileInfoAdapter; a folder with no matches gives an empty
        /// list.
        /// </summary>
        public List<IFileInfo> GetFiles(string searchPattern)
        {
            var fileInfos = _directoryInfo.GetFiles(searchPattern);
            var files = new List<IFileInfo>(fileInfos.Select(file => new FileInfoAdapter(file)).ToList());
            return files;
        }
    }
}

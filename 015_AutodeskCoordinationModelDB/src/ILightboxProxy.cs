using Autodesk.Revit.DB;
using System.Threading.Tasks;

namespace Autodesk.CoordinationModelDB
{
    public interface ILightboxProxy
    {  
        /// <summary>
        /// Asynchronous counterpart of CheckForChangesAndCommit. It returns only a Task, so callers
        /// get no indication of whether new data became available.
        /// </summary>
        public Task CheckForChangesAsync(Document doc, ElementId handleTypeId, ExternalDataType edt);
        
        /// <summary>
        /// Checks for changes to the supplied Lightbox file and commits the update, if changes are available. Synchronous version.
        /// </summary>
        /// <param name="doc">The Revit document</param>
        /// <param name="handleTypeId">The type ID of the Revit file</param>
        /// <param name="edt">The data type of the Revit file</param>
        /// <returns>
        /// True if new data is available is cache (current), false if data is not available in local cache (current)
        /// </returns>
        bool CheckForChangesAndCommit(Document doc, ElementId handleTypeId, ExternalDataType edt);
    }
}

using Autodesk.Revit.DB;
using System;

namespace Autodesk.CoordinationModelDB
{
    /// <summary>
    /// Proxy to the model browser user interface
    /// </summary>
    public interface IBIM360ModelBrowserUIProxy
    {
        /// <summary>
        /// oldType defaults to null when no existing type is passed.
        /// </summary>
        ExternalDataType GetNewExternalDataType(Document doc, Guid serverId, bool localModel, ExternalDataType oldType = null);
    }
}

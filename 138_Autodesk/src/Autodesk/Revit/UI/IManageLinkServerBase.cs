using System;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    /// <summary>
    /// An interface to extend manage link in Revit UI
    /// Revit would call functions of this interface to communicate with Revit UI. 
    /// </summary>
    ///
    internal interface IManageLinkServerBase : IExternalDataManagerServer
    {
        /// <summary>
        /// Revit UI would call back to notify path type for specified item has been changed.
        /// </summary>
        /// <param name="pDocument">The Revit document that the data belongs to.</param>
        /// <param name="dataId">User selected data item Id.</param>
        /// <param name="newPathType">String that indicates the new path type.</param>
        void OnPathTypeChanged(Document pDocument, ExternalDataManagerDataItemId dataId, string newPathType);

        /// <summary>
        /// Revit UI would call back to notify path types for all specified items has been changed.
        /// </summary>
        /// <param name="pDocument">The Revit document that the data belongs to.</param>
        /// <param name="dataIds">User selected data item Ids.</param>
        /// <param name="newPathType">String that indicates the new path type.</param>
        void OnPathTypesChanged(Document pDocument, System.Collections.Generic.IList<ExternalDataManagerDataItemId> dataIds, string newPathType);
        
    }
}

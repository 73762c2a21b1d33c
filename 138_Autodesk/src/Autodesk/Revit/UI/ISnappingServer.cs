using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.Revit.UI
{
  /// <summary>
  /// This interface provides an interface to create datagraphics who also supports highlight, double-click, and right-click command handling.
  /// </summary>
  /// <seealso cref="T:Autodesk.Revit.DB.ExternalService.IExternalServer">IExternalServer</seealso>
  
  internal interface ISnappingServer : IExternalServer
    {
   /// <summary>
     /// This method is used to perform the snapping operation.
     /// </summary>
     /// <param name="snappingServiceData">The Action data used by the UI Level service.</param>
     void FindSnaps(SnappingServiceData snappingServiceData);
    }
}

/*
 * Empty data contract that can serve as a fault detail type carrying no fields.
 */
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.System
{
    [DataContract(Name = "ServiceFault", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class ServiceFault
    {
    }
}

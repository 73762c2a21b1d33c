/*
 * Empty data contract in the model namespace; since it has no members, its type alone carries the
 * meaning.
 */
using System.Runtime.Serialization;

using Autodesk.Revit.RS.Common.ClientServer.DataContract;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Authorization {
    [DataContract(Name = "UnauthorizedResourceFault", Namespace = Namespaces.MODEL_NAMESPACE)]
    public class UnauthorizedResourceFault {
    }
}

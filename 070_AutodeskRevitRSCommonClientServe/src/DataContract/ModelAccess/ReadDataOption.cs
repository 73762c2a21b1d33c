/*
 * Data contract enum in the model access namespace, valued 0 to 3, where each revision choice has
 * a plain form and a verbose form.
 */
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.ModelAccess {
    [DataContract(Name = "ReadDataOption", Namespace = Namespaces.MODEL_ACCESS_NAMESPACE)]
    public enum ReadDataOption {
        [EnumMember]
        LatestRevisions,
        [EnumMember]
        LatestRevisionsVerbose,
        [EnumMember]
        FullRevisions,
        [EnumMember]
        FullRevisionsVerbose
    }
}

/*
 * Data contract enum in the model namespace that reports how a model stands against its latest
 * version, with explicit values 0 to 2.
 */
using System.Runtime.Serialization;

using Autodesk.Revit.RS.Common.ClientServer.DataContract;

namespace Autodesk.C4R.Model.Common.ClientServer.DataContract.ModelAccess {
    /// <summary>
    /// Model state enum.
    /// </summary>
    [DataContract(Name = "ModelState", Namespace = Namespaces.MODEL_NAMESPACE)]
    public enum ModelState {
        [EnumMember]
        UPTODATE = 0,
        [EnumMember]
        OUTOFDATE = 1,
        [EnumMember]
        VERSION_ARCHIVED = 2
    }
}

/*
 * Data contract enum of product release versions, valued 0 to 4. Latest aliases Version2017 and
 * has no EnumMember attribute of its own.
 */
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model {
    [DataContract(Name = "ProductReleaseVersion", Namespace = Namespaces.MODEL_NAMESPACE)]
    public enum ProductReleaseVersion {
        [EnumMember]
        VersionPre2014 = 0,
        [EnumMember]
        Version2014 = 1,
        [EnumMember]
        Version2015 = 2,
        [EnumMember]
        Version2016 = 3,
        [EnumMember]
        Version2017 = 4,
        Latest = Version2017,
    }
}

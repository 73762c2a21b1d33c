/*
 * Data contract enum of model data resource kinds, numbered 0 to 17, with -1 meaning invalid.
 */
using System.Runtime.Serialization;

namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model {
    [DataContract(Name="ModelDataResourceType", Namespace=Namespaces.MODEL_NAMESPACE)]
    public enum ModelDataResourceType {
        /// <summary>
        /// First is declared before Invalid but equals GlobalData, which is 0, so a loop from First
        /// to Last visits 18 kinds and never reaches Invalid. Neither alias has an EnumMember
        /// attribute, so neither adds a name to the contract.
        /// </summary>
        First = GlobalData,
        [EnumMember]
        Invalid = -1,
        [EnumMember]
        GlobalData = 0,
        [EnumMember]
        HistoryTable = 1,
        [EnumMember]
        ElementTable = 2,
        [EnumMember]
        ContentDocuments = 3,
        [EnumMember]
        WorksetTable = 4,
        [EnumMember]
        IncrementTable = 5,
        [EnumMember]
        Formats = 6,
        [EnumMember]
        Contents = 7,
        [EnumMember]
        Preview = 8,
        [EnumMember]
        BasicFileInfo = 9,
        [EnumMember]
        TransmissionData = 10,
        [EnumMember]
        ProjectInformation = 11,
        [EnumMember]
        ElementStream = 12,
        [EnumMember]
        PermissionsData = 13,
        [EnumMember]
        BackupElementsAndWorksetsPermissionData = 14,
        [EnumMember]
        LinkData = 15,
        [EnumMember]
        SteelIncrementStream = 16,
        [EnumMember]
        ElementIndexesStream = 17,

        Last = ElementIndexesStream
    }
}

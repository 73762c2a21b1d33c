/*
 * Numbering of model data streams, 0 to 15, in an order different from ModelDataResourceType. For
 * example, ContentDocuments is 9 here but 3 there.
 */
namespace Autodesk.Revit.RS.Common.ClientServer.Helper.ModelStorage {
    public enum ModelDataStreamType {
        mdstGlobalData = 0,
        mdstHistoryTable = 1,
        mdstElementTable = 2,
        mdstWorksetTable = 3,
        mdstIncrementTable = 4,
        mdstFormats = 5,
        mdstContents = 6,
        mdstPreview = 7,
        mdstBasicFileInfo = 8,
        mdstContentDocuments = 9,
        mdstTransmissionData = 10,
        mdstProjectInformation = 11,
        mdstLinkData = 12,
        mdstElementStream = 13,
        mdstSteelIncrementStream = 14,
        mdstElementIndexesStream = 15,
        
        /// <summary>
        /// These aliases mark the last non-element stream at several cut-offs: 8, 10, 11 and 12.
        /// The element, steel increment and element index streams, 13 to 15, fall after
        /// mdstLastNonElementStream.
        /// </summary>
        mdstFirstNonElementStream = mdstGlobalData,
        mdstLastNonElementStream2011 = mdstBasicFileInfo,
        mdstLastNonElementStream2012 = mdstTransmissionData,
        mdstLastNonElementStream2013 = mdstProjectInformation,
        mdstLastNonElementStream2015 = mdstLinkData,
        mdstLastNonElementStream = mdstLinkData,
    }
}

/*
 * Ordered versions of the basic file info stream. Each is valued 0 to 14 by position, and
 * BFISV_Max is 15, after the last one. Inserting a member anywhere shifts every later value.
 */
namespace Autodesk.Revit.RS.Common.ClientServer.Helper.ModelStorage {
    public enum BasicFileInfoStreamVersion {
        BFISV_Orig,
        BFISV_LastSavePath,
        BFISV_DetailedBuildVersion,
        BFISV_OpenWorksetDefault,
        BFISV_IsLT,
        BFISV_CentralModelIdentity,
        BFISV_LocaleWhenSaved,
        BFISV_AllLocalChangesSavedToCentral,
        BFISV_LatestCentralVersionAndEpisode,
        BFISV_UniqueDocumentVersionIdentifier,
        BFISV_ModelIdentity,
        BFISV_IsSingleUserCloudModel,
        BFISV_Format,
        BFISV_Author,
        BFISV_ClientAppName,
        BFISV_Max,
    }
}

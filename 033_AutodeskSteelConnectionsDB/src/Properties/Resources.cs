/*
 * Each property returns its own name as its text, so callers show the key rather than a translated
 * message. Only ChangeInfo_NumberOfElements adds a format slot.
 */
namespace Autodesk.SteelConnectionsDB.Properties
{
  // The add-in's resource texts are not in the tree: each text is its key.
  internal static class Resources
  {
    internal static string ChangeInfo_MixedChanges => nameof(ChangeInfo_MixedChanges);
    internal static string ChangeInfo_NoChanges => nameof(ChangeInfo_NoChanges);
    /// <summary>
    /// The {0} slot is filled by string.Format, for example with the element count. A count of 3
    /// yields "ChangeInfo_NumberOfElements 3".
    /// </summary>
    internal static string ChangeInfo_NumberOfElements => nameof(ChangeInfo_NumberOfElements) + " {0}";
    internal static string RvtExtWarning_ASEngineFailedToLoad => nameof(RvtExtWarning_ASEngineFailedToLoad);
    internal static string RvtExtWarning_TaskDlgTitle => nameof(RvtExtWarning_TaskDlgTitle);
    internal static string RvtExtWarning_TaskInProgressAddInfo => nameof(RvtExtWarning_TaskInProgressAddInfo);
    internal static string RvtExtWarning_TaskInProgressMsg => nameof(RvtExtWarning_TaskInProgressMsg);
    internal static string RvtExtWarning_TaskInProgressTitle => nameof(RvtExtWarning_TaskInProgressTitle);
    internal static string RvtExtWarning_UpgradeAnnotationsMayBeLost => nameof(RvtExtWarning_UpgradeAnnotationsMayBeLost);
  }
}

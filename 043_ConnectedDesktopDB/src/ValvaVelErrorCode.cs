namespace ConnectedDesktopDB
{
  /// <summary>
  /// Why a resource could not be had from the sync service. The UI side names the same codes by
  /// the second set of names.
  /// </summary>
  public enum ValvaVelErrorCode
  {
    ValvaVelUnknownError,
    ValvaVelNeedsUpdate,
    ValvaVelNotInstalled,
    ValvaVelNotRunning,
    RevitNeedsUpdate,
    LinkNotLoadedWithReason,
    RequiresUpgrade = ValvaVelNeedsUpdate,
    NotInstalled = ValvaVelNotInstalled,
    NotRunning = ValvaVelNotRunning,
    RevitRequiresUpdate = RevitNeedsUpdate
  }
}

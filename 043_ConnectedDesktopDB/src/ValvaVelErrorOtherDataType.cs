namespace ConnectedDesktopDB
{
  /// <summary>
  /// Keys of the extra data of an error. Each help resource id also goes by the name the UI side
  /// reads it under.
  /// </summary>
  public enum ValvaVelErrorOtherDataType
  {
    DisplayName,
    ErrorSubstr,
    ValvaVelInstallURL,
    RevitUpgradeHelpkResID,
    ValvaVelNotInstalledResID,
    ValvaVelUpgradeHelpResID,
    ValvaVelNotRunningHelpResID,
    ValvaVelTroubleShootHelpResID,
    MightRevitRequiresUpdate = RevitUpgradeHelpkResID,
    MightBeNotInstalled = ValvaVelNotInstalledResID,
    FileMightBePartialLoaded = ValvaVelUpgradeHelpResID,
    MightBeNotRunning = ValvaVelNotRunningHelpResID,
    MightBePartialLoad = ValvaVelTroubleShootHelpResID
  }
}

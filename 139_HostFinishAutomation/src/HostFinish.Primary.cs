/*
 * Declares three internal command values; None is zero, the enum's default.
 */
namespace HostFinishAutomation
{
    #region ::: ENUMERATORS :::

    internal enum Cmd
    {
        None = 0,
        AutoJoin = 1,
        AutoJoinAndLock = 2,
    }
    #endregion
}

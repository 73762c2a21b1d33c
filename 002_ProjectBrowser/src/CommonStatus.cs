/*
 * Stores one shared static integer that any code can read or overwrite; it starts at zero.
 */
namespace ProjectBrowser;

public static class CommonStatus
{
    public static int isSwitchingTransient
    {
        get; set;
    }

}

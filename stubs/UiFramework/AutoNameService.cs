// Stand-in for the CAD host's UI framework services: AutoNameService, the product's release number.
namespace UIFrameworkServices;

public static class AutoNameService
{
    /// <summary>The product's release number: the host's version number.</summary>
    public static string getProductReleaseNumber() => "2027";

    /// <summary>The path of the running product's executable.</summary>
    public static string getProductExecutablePath() => System.Environment.ProcessPath;
}

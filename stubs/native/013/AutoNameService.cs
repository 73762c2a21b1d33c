// Stand-in for the CAD host's native naming service compiled into part 013: the company, product and release names, read from the host program's own assembly.
using System;
using System.Reflection;

namespace UIFrameworkServices;

public partial class AutoNameService
{
    private static Assembly Host => Assembly.GetEntryAssembly() ?? typeof(AutoNameService).Assembly;

    private static Version HostVersion => Host.GetName().Version ?? new Version(0, 0);

    public static string getAutodesk() => Host.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company ?? string.Empty;

    public static string getProductRootName() => Host.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? Host.GetName().Name;

    public static string getProductReleaseNumber() => HostVersion.Major.ToString();

    public static string getProductReleaseSubNumber() => $"{HostVersion.Major}.{HostVersion.Minor}";

    public static string getProductReleaseName() => $"{getProductRootName()} {getProductReleaseNumber()}";

    public static string getVersionBuild() => HostVersion.ToString();

    public static string getProductExecutablePath() => Environment.ProcessPath;
}

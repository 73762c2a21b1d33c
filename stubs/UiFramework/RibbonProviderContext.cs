// Stand-in for the CAD host's UI framework: RibbonProviderContext, the ribbon's last active context (the providers whose panels it shows).
namespace UIFramework;

public class RibbonProviderContext
{
    public string strProviderIdList { get; set; } = "";

    /// <summary>How many times the panels of this context were rebuilt.</summary>
    public int Refreshes { get; internal set; }
}

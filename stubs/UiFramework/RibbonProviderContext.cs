// Stand-in for the CAD host's UI framework: RibbonProviderContext, the ribbon's last active context (the providers whose panels it shows) and the refresh of those panels.
using Autodesk.Windows;

namespace UIFramework;

public class RibbonProviderContext
{
    public string strProviderIdList { get; set; } = "";

    /// <summary>How many times the panels of this context were rebuilt.</summary>
    public int Refreshes { get; internal set; }
}

public static class RibbonProviderContextExtensions
{
    private static readonly RibbonProviderContext s_context = new RibbonProviderContext();

    extension(RibbonControl ribbon)
    {
        public RibbonProviderContext LastActiveContext => s_context;

        /// <summary>Rebuilds the panels of the listed providers (the stand-in's panels hold no provider state, so only the refresh is counted).</summary>
        public void updateProviderPanels(string providerIdList)
        {
            if (providerIdList == s_context.strProviderIdList)
                s_context.Refreshes++;
        }
    }
}

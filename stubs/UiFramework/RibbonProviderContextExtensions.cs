// Stand-in for the CAD host's UI framework: RibbonProviderContextExtensions, the ribbon control's last active context and the refresh of its providers' panels.
using Autodesk.Windows;
using UIFramework;

// The host's ribbon is the UI framework's own ribbon control, which has these members; the stand-in's
// ribbon is the ribbon library's, so they come as extension members, visible to add-ins under this namespace.
namespace Autodesk;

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

/*
 * Keeps the registered results providers in a list that ignores duplicates, and tells subscribers
 * whenever a provider registers or unregisters.
 */
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// The registered results providers.
    /// </summary>
    public static class ResultsProvidersManager
    {
        private static readonly List<IResultsProvider> providers = new List<IResultsProvider>();

        public static event ProviderRegistered ProviderRegistered;

        public static event ProviderUnRegistered ProviderUnRegistered;

        public static IEnumerable<IResultsProvider> Providers
        {
            // Returns a copy, so callers may register or unregister providers while enumerating
            // it.
            get { return providers.ToArray(); }
        }

        public static void RegisterProvider(IResultsProvider provider)
        {
            if (providers.Contains(provider))
                return;
            providers.Add(provider);
            ProviderRegistered?.Invoke(null, new ProvidersManagerEventArgs(provider));
        }

        public static void UnRegisterProvider(IResultsProvider provider)
        {
            // The event fires only when the provider was actually in the list. Removing an unknown
            // provider is silent.
            if (providers.Remove(provider))
                ProviderUnRegistered?.Invoke(null, new ProvidersManagerEventArgs(provider));
        }
    }
}

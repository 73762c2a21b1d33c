/*
 * Keeps one lazily created dependency-injection container, with only ForgeClientDelegatingHandler
 * registered (as transient), and resolves client objects from it by type.
 */
using Microsoft.Extensions.DependencyInjection;

namespace Autodesk.CoordinationModelDB.ForgeUtils
{
    public class ClientServicesProxy
    {
        static ClientServicesProxy _instance = null;
        ServiceCollection _services = null;
        public ServiceProvider Provider { get; private set; }

        public static ClientServicesProxy Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new ClientServicesProxy();
                }
                return _instance;
            }
        }

        internal ClientServicesProxy()
        {
            _services = new ServiceCollection();
            _services.AddTransient<ForgeClientDelegatingHandler>();
            // The provider is built once here, so it only knows the registration made above.
            Provider = _services.BuildServiceProvider();
        }

        public static T GetClient<T>()
            where T : class
        {
            T client = default(T);
            try
            {
                // Types that aren't registered come back null, and an InvalidOperationException
                // during resolution is swallowed, so callers also get null in that case.
                client = Instance.Provider.GetService<T>();
            }
            catch(System.InvalidOperationException)
            {
            }
            return client;
        }
    }
}

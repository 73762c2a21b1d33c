using LightboxCore;
using LightboxCoreImpl.MemoryRepositoryImpl;

namespace LightboxCoreImpl
{
    /// <summary>
    /// Sets the engine up with this library's in-memory repositories.
    /// </summary>
    public static class DefaultLightboxServiceInitializer
    {
        public static void InitializeLightboxEngine()
        {
            Engine.RepositoryFactory = new MemoryRepositoryFactory();
        }
    }
}

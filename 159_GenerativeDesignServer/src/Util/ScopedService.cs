/*
 * Resolves a service inside a new DI scope and returns a wrapper whose Dispose ends that scope, so
 * the service and its scoped dependencies live until the caller disposes it.
 */
namespace GenerativeDesignServer.Util;

/// <summary>A service resolved in its own scope; disposing it ends the scope.</summary>
public interface IScopedService<out T> : IDisposable
{
    T Value { get; }
}

public static class ScopedServiceExtensions
{
    public static Task<IScopedService<T>> GetScopedAsync<T>(this IServiceProvider services) where T : notnull
    {
        var scope = services.CreateScope();
        // GetRequiredService throws when T is not registered.
        return Task.FromResult<IScopedService<T>>(new ScopedService<T>(scope, scope.ServiceProvider.GetRequiredService<T>()));
    }

    private sealed class ScopedService<T>(IServiceScope scope, T value) : IScopedService<T>
    {
        public T Value => value;

        public void Dispose() => scope.Dispose();
    }
}

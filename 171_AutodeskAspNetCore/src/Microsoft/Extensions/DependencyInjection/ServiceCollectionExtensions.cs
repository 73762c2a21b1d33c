/*
 * Extension methods that register the application's exception response writer in the service
 * container. One method serves the synchronous interface and one the async interface, and each
 * returns the collection for chaining.
 */
using System;
using Autodesk.AspNetCore.Middleware;
using Autodesk.AspNetCore.Security;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using Autodesk.AspNetCore.ModelBinders;

namespace Microsoft.Extensions.DependencyInjection
{
    public static class ServiceCollectionExtensions
    {
        [Obsolete("Synchronous IO is deprecated. Prefer SetAsyncExceptionResponseWriter to avoid potential thread starvation.")]
        public static IServiceCollection SetExceptionResponseWriter<T>(this IServiceCollection serviceCollection)
            where T : class, IExceptionResponseWriter
        {
            // Transient lifetime gives each resolution a new writer instance; the synchronous
            // middleware resolves it once, in its constructor.
            serviceCollection.AddTransient(typeof(IExceptionResponseWriter), typeof(T));
            return serviceCollection;
        }

        public static IServiceCollection SetAsyncExceptionResponseWriter<T>(this IServiceCollection serviceCollection)
            where T : class, IAsyncExceptionResponseWriter
        {
            serviceCollection.AddTransient(typeof(IAsyncExceptionResponseWriter), typeof(T));
            return serviceCollection;
        }
    }
}

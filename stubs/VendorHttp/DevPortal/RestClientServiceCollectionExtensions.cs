// Stand-in for the vendor HTTP framework: the service registrations (AddRestClient, AddOAuth1/2ClientWithDefaults).
using System;
using Autodesk.Http.Fluent;
using Autodesk.Http.Fluent.Implementation;
using Autodesk.Http.Reflection;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Autodesk.Http.DevPortal
{
    public static class RestClientServiceCollectionExtensions
    {
        /// <summary>The services client factories take: logging, JSON settings and the client factories.</summary>
        public static IServiceCollection AddRestClient(this IServiceCollection services)
        {
            services.AddLogging();
            services.AddJsonExtensions();
            services.TryAddSingleton<Reflection.IReflectedRestClientFactory, Reflection.ReflectedRestClientFactory>();
            services.TryAddSingleton<Fluent.IFluentRestClientFactory, Fluent.Implementation.FluentRestClientFactory>();
            return services;
        }

        /// <summary>Registers TClient as a singleton built by TFactory with the defaults and their OAuth2 pipeline changes.</summary>
        public static IServiceCollection AddOAuth2ClientWithDefaults<TClient, TFactory>(this IServiceCollection services, Func<IServiceProvider, ClientDefaultsOptions> defaults)
            where TFactory : IOAuth2ClientFactoryPattern<TClient> =>
            services.AddClient<TClient, TFactory>(defaults, true);

        public static IServiceCollection AddOAuth2ClientWithDefaults<TClient, TFactory>(this IServiceCollection services, ClientDefaultsOptions defaults)
            where TFactory : IOAuth2ClientFactoryPattern<TClient> =>
            services.AddClient<TClient, TFactory>(_ => defaults, true);

        /// <summary>Registers TClient as a singleton built by TFactory with the defaults; OAuth2 options are not applied.</summary>
        public static IServiceCollection AddOAuth1ClientWithDefaults<TClient, TFactory>(this IServiceCollection services, Func<IServiceProvider, ClientDefaultsOptions> defaults)
            where TFactory : IClientFactoryPattern<TClient> =>
            services.AddClient<TClient, TFactory>(defaults, false);

        public static IServiceCollection AddOAuth1ClientWithDefaults<TClient, TFactory>(this IServiceCollection services, ClientDefaultsOptions defaults)
            where TFactory : IClientFactoryPattern<TClient> =>
            services.AddClient<TClient, TFactory>(_ => defaults, false);

        private static IServiceCollection AddClient<TClient, TFactory>(this IServiceCollection services, Func<IServiceProvider, ClientDefaultsOptions> defaults, bool oauth2)
            where TFactory : IClientFactoryPattern<TClient>
        {
            if (defaults == null)
                throw new ArgumentNullException(nameof(defaults));
            services.AddSingleton(typeof(TClient), sp =>
            {
                var options = defaults(sp);
                var builder = ClientDefaultsPipeline.CreateBuilder(options, sp, oauth2);
                return sp.GetRequiredService<TFactory>().CreateBare(options.RestClientOptions, builder);
            });
            return services;
        }
    }
}

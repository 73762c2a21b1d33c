// Stand-in for the vendor HTTP framework: UriFragment, the scheme, host, port and base path of a service.
using System;

namespace Autodesk.Http
{
    public class UriFragment
    {
        public string Scheme { get; set; } = "https";

        public string Host { get; set; }

        /// <summary>No port: the scheme's default.</summary>
        public int? Port { get; set; }

        /// <summary>Base path that every request path is appended to.</summary>
        public string Path { get; set; }

        /// <summary>The base address, always ending in '/', so relative request paths append to it.</summary>
        public Uri ToUri()
        {
            var builder = new UriBuilder(Scheme ?? "https", Host) { Port = Port ?? -1 };
            var path = (Path ?? string.Empty).Trim('/');
            builder.Path = path.Length == 0 ? "/" : "/" + path + "/";
            return builder.Uri;
        }

        public override string ToString() => ToUri().ToString();
    }
}

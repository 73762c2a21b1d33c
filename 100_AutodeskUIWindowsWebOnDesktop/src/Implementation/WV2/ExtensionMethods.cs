/*
 * Converts between WebView2 resource requests and CustomizeRequestEventArgs in both directions.
 * ToCustomizeRequestEventArgs copies the URI, method, headers and readable body into new args.
 * Apply writes a handler's values back onto the request: it sets every header the args contain and
 * replaces the body with PostData, emptying an existing body when PostData is null.
 */
using System;
using System.IO;

namespace Autodesk.UI.Windows.WebOnDesktop.Implementation.WV2;

internal static class ExtensionMethods
{
    internal static Controls.CustomizeRequestEventArgs ToCustomizeRequestEventArgs(this Microsoft.Web.WebView2.Core.CoreWebView2WebResourceRequest request)
    {
        var args = new Controls.CustomizeRequestEventArgs(request.Uri)
        {
            Method = request.Method
        };

        if (request.Headers is null == false)
        {
            foreach (var header in request.Headers)
            {
                args.Headers.Add(header.Key, header.Value);
            }
        }

        // The body is copied out so handlers see it as a byte array; absent or unreadable content
        // leaves PostData null.
        if (request.Content is not null && request.Content.CanRead)
        {
            using MemoryStream ms = new MemoryStream();
            request.Content.CopyTo(ms);
            ms.Position = 0;
            args.PostData = ms.ToArray();
        }

        return args;
    }

    internal static void Apply(this Microsoft.Web.WebView2.Core.CoreWebView2WebResourceRequest request,
        Controls.CustomizeRequestEventArgs args)
    {
        request.Uri = args.Address;
        request.Method = args.Method;

        if (request.Headers is null == false)
        {
            foreach (var key in args.Headers.AllKeys)
            {
                request.Headers.SetHeader(key!, args.Headers[key]!);
            }
        }

        if (request.Content is not null)
        {
            // An existing body is emptied in place when the stream allows it. Otherwise it is
            // closed and replaced by an empty stream sized for PostData, so old bytes never mix
            // with new ones.
            if (request.Content.CanWrite && request.Content.CanSeek)
            {
                request.Content.Position = 0;
                request.Content.SetLength(0);
            }
            else
            {
                request.Content.Close();
                request.Content = new MemoryStream(args.PostData?.Length ?? 0);
            }
        }

        if (args.PostData is not null)
        {
            if (request.Content is null)
                request.Content = new MemoryStream(args.PostData.Length);
            request.Content.Write(args.PostData, 0, args.PostData.Length);
            // Rewinds so the body is read from its start.
            request.Content.Seek(0, SeekOrigin.Begin);
        }
    }
}

/*
 * Converts WebView2 resource requests to and from CustomizeRequestEventArgs so handlers can
 * inspect and rewrite them. ToCustomizeRequestEventArgs copies the URI, method, headers and a
 * readable body into new args. Apply writes the possibly edited args back onto the same request.
 * It sets only the headers present in the args, so other request headers remain, and it empties or
 * replaces the existing body before writing any new post data.
 */
using Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Controls;
using Microsoft.Web.WebView2.Core;
using System.Collections.Generic;
using System.IO;

namespace Autodesk.Revit.Issues.Management.Browsing.WebOnDesktop.Implementation.WV2;

/// <summary>
/// Extension methods to assist with WebView2-specific operations.
/// </summary>
internal static class ExtensionMethods
{
    /// <summary>
    /// Converts CoreWebView2WebResourceRequest to CustomizeRequestEventArgs.
    /// </summary>
    internal static CustomizeRequestEventArgs ToCustomizeRequestEventArgs(this CoreWebView2WebResourceRequest request)
    {
        var args = new CustomizeRequestEventArgs(request.Uri)
        {
            Method = request.Method
        };

        // Copy headers
        if (request.Headers is not null)
        {
            foreach (var header in request.Headers)
            {
                args.Headers.Add(header.Key, header.Value);
            }
        }

        // Copy post data if available
        if(request.Content is not null && request.Content.CanRead)
        {
            using var ms = new MemoryStream();
            // Reads the body from the stream's current position, so that position has moved when
            // this returns.
            request.Content.CopyTo(ms);
            ms.Position = 0;
            args.PostData = ms.ToArray();
        }

        return args;
    }

    /// <summary>
    /// Applies CustomizeRequestEventArgs to CoreWebView2WebResourceRequest.
    /// </summary>
    internal static void Apply(this CoreWebView2WebResourceRequest request, CustomizeRequestEventArgs args)
    {
        request.Uri = args.Address!;
        request.Method = args.Method!;

        if(request.Headers is not null)
        {
            foreach (var header in args.Headers.AllKeys)
            {
                request.Headers.SetHeader(header, args.Headers[header]);
            }
        }

        if(request.Content is not null)
        {
            // A writable, seekable body is truncated in place, so the new data does not leave old
            // bytes after it.
            if (request.Content.CanWrite && request.Content.CanSeek)
            {
                request.Content.Position = 0;
                request.Content.SetLength(0);
            }
            else
            {
                // A body that cannot be truncated is closed and swapped for a new stream whose
                // capacity is the post data length.
                request.Content.Close();
                request.Content = new MemoryStream(args.PostData!.Length);
            }
        }

        // handle post data changes
        if (args.PostData is not null)
        {
            if (request.Content is null)
            {
                request.Content = new MemoryStream(args.PostData.Length);
            }

            request.Content.Write(args.PostData, 0, args.PostData.Length);
            // Rewinds the stream so WebView2 reads the body from its start.
            request.Content.Seek(0, SeekOrigin.Begin);
        }
    }
}

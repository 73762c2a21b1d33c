/*
 * Customizes individual resource requests for CefSharp from the control's request settings and
 * events. Before a request is sent, it rewrites headers, method and optional post data from the
 * CustomizeRequestEventArgs given at construction. When CEF asks for a resource handler, the
 * control may answer the request from a local file instead. The other hooks return neutral values
 * so CEF behaves as usual.
 */
using CefSharp;
using Autodesk.UI.Windows.WebOnDesktop.Controls;
using System.IO;

namespace Implementation.CefSharp
{
    class ResourceRequestHandler : IResourceRequestHandler
    {
        /// <summary>
        /// Applied to every request this instance handles; nothing here modifies it.
        /// </summary>
        private Autodesk.UI.Windows.WebOnDesktop.Controls.CustomizeRequestEventArgs m_customizeArgs;
        private WebBrowserControl m_control;
        public ResourceRequestHandler(Autodesk.UI.Windows.WebOnDesktop.Controls.CustomizeRequestEventArgs args, WebBrowserControl control)
        {
            m_customizeArgs = args;
            m_control = control;
        }
        public void Dispose()
        {
            return;
        }

        public ICookieAccessFilter GetCookieAccessFilter(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request)
        {
            // Null keeps CEF's default cookie handling.
            return null;
        }

        public IResponseFilter GetResourceResponseFilter(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response)
        {
            // Null means the response body is not filtered.
            return null;
        }

        public IResourceHandler GetResourceHandler(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request)
        {
            // With no URL no event is raised; null tells CEF to load the resource as usual.
            if (string.IsNullOrEmpty(request?.Url))
            {
                return null;
            }

            ResourceHandlerRequestedEventArgs evtArg = new ResourceHandlerRequestedEventArgs(request.Url);
            m_control.RaiseResourceHandlerRequested(evtArg);

            // Subscribers signal that a local file should answer by setting Handled and
            // ResourcePath.
            if (!evtArg.Handled)
            {
                return null;
            }

            // The MIME type follows the extension, e.g. "index.html" gives ".html" and then
            // "text/html". The file must exist and be readable, since File.OpenRead throws
            // otherwise, and the handler closes the stream after serving it.
            string ext = Path.GetExtension(evtArg.ResourcePath);
            string mime = ResourceHandler.GetMimeType(ext);

            return ResourceHandler.FromStream(File.OpenRead(evtArg.ResourcePath), mime, autoDisposeStream: true);
        }

        public CefReturnValue OnBeforeResourceLoad(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IRequestCallback callback)
        {
            if (request == null)
                return CefReturnValue.Continue;

            // Headers and method are replaced, not merged, so the request carries exactly the
            // customize args' headers.
            request.Headers = m_customizeArgs.Headers;
            request.Method = m_customizeArgs.Method;
            // A body is set only when post data is supplied; otherwise the request keeps its own.
            if (m_customizeArgs.PostData != null)
            {
                request.PostData = new PostData();
                request.PostData.AddData(m_customizeArgs.PostData);
            }

            return CefReturnValue.Continue;
        }

        public bool OnProtocolExecution(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request)
        {
            // True lets CEF hand an unknown URL scheme to the operating system's protocol handler.
            return true;
        }

        public void OnResourceLoadComplete(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response, UrlRequestStatus status, long receivedContentLength)
        {
            return;
        }

        public void OnResourceRedirect(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response, ref string newUrl)
        {
            return;
        }

        public bool OnResourceResponse(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IRequest request, IResponse response)
        {
            // False lets the response proceed without a redirect or restart.
            return false;
        }
    }
}

// Stand-in for the CAD host's native core as part 118 calls it: APIUtil, the converters between host proxies and public API objects.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalData;
using Autodesk.Revit.Proxy;
using Autodesk.Revit.Proxy.DB;
using Autodesk.Revit.Proxy.DB.ExternalData;

/// <summary>
/// Proxy-to-public: value proxies (ids, points, colours) are copied into new public values; the
/// others are turned into their public object by the creator registered for their proxy type in
/// <see cref="PublicAPIRuntimeMap"/>. Public-to-proxy: each public object gives back the proxy it
/// stands over. A null in gives a null out.
/// </summary>
internal static class APIUtil
{
    internal static void hd(DocumentProxy proxy, ref Document result) => result = ToPublic<Document>(proxy);

    internal static void hi(ViewProxy proxy, ref View result) => result = ToPublic<View>(proxy);

    internal static void hb(ExternalDataTypeProxy proxy, ref ExternalDataType result) => result = ToPublic<ExternalDataType>(proxy);

    internal static void hk(CoordinationModelLinkOptionsProxy proxy, ref CoordinationModelLinkOptions result) => result = ToPublic<CoordinationModelLinkOptions>(proxy);

    internal static void gy(TransformProxy proxy, ref Transform result) => result = ToPublic<Transform>(proxy);

    internal static void gz(ElementIdProxy proxy, ref ElementId result) => result = proxy == null ? null : new ElementId(proxy.Value);

    internal static void hg(XYZProxy proxy, ref XYZ result) => result = ToXyz(proxy);

    internal static void hj(ColorProxy proxy, ref Color result) => result = proxy == null ? null : new Color(proxy.Red, proxy.Green, proxy.Blue);

    /// <summary>Object keys from the host, copied into a list of the add-in's own.</summary>
    internal static void gn(IList<int> proxyList, ref IList<int> result, _api_publictype_tag_ilist tag) => result = proxyList?.ToList();

    /// <summary>Object keys from the add-in, copied into a list for the host.</summary>
    internal static void go(IList<int> publicList, ref IList<int> result, _api_publictype_tag_ilist tag) => result = publicList?.ToList();

    internal static void gs(IList<UVProxy> proxyList, ref IList<UV> result, _api_publictype_tag_ilist tag) =>
        result = proxyList?.Select(uv => uv == null ? null : new UV(uv.U, uv.V)).ToList();

    internal static void gt(IList<IList<XYZProxy>> proxyLists, ref IList<IList<XYZ>> result, _api_publictype_tag_ilist tag) =>
        result = proxyLists?.Select(loop => (IList<XYZ>)loop?.Select(ToXyz).ToList()).ToList();

    internal static void gr(IList<ExternalDataPropertyInfo> publicList, ref IList<ExternalDataPropertyInfoProxy> result, _api_publictype_tag_ilist tag) =>
        result = publicList?.Select(info => (ExternalDataPropertyInfoProxy)info?.getProxy()).ToList();

    private static XYZ ToXyz(XYZProxy proxy) => proxy == null ? null : new XYZ(proxy.X, proxy.Y, proxy.Z);

    private static T ToPublic<T>(object proxy) where T : class =>
        proxy == null ? null : PublicAPIRuntimeMap.getPublicAPICreator(proxy)?.Invoke(proxy) as T;
}

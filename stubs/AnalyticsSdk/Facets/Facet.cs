// Stand-in for the desktop analytics SDK: Facet, one named part of a data set, kept as a JSON object inside the data set's core.
namespace Autodesk.ADPDesktopSDK.Facets
{
    public abstract class Facet
    {
        /// <summary>The facet's own JSON object.</summary>
        public JsonValue Data { get; internal set; } = new JsonValue();

        /// <summary>The facet's member name in the data set.</summary>
        protected internal abstract string Name { get; }
    }
}

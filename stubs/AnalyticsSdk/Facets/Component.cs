// Stand-in for the desktop analytics SDK: Component, the facet naming the component a data set is about and its attributes.
namespace Autodesk.ADPDesktopSDK.Facets
{
    public class Component : Facet
    {
        protected internal override string Name => "component";

        public string ComponentName
        {
            get => Data["name"]?.AsString();
            set => Data["name"] = value;
        }

        public string ComponentType
        {
            get => Data["type"]?.AsString();
            set => Data["type"] = value;
        }

        public void SetComponentAttribute(string name, string value)
        {
            JsonValue attributes = Data["attributes"];
            if (attributes == null)
                Data["attributes"] = attributes = new JsonValue();
            attributes[name] = value;
        }
    }
}

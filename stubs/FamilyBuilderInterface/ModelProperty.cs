// Stand-in for the family builder's interface library: ModelProperty, a named property of a part, in a group.
using System.Xml.Serialization;

[XmlInclude(typeof(ModelPropertyBool)), XmlInclude(typeof(ModelPropertyString)), XmlInclude(typeof(ModelPropertyInt)), XmlInclude(typeof(ModelPropertyDecimal)),
 XmlInclude(typeof(ModelPropertyDateTime)), XmlInclude(typeof(ModelPropertyDouble)), XmlInclude(typeof(ModelPropertyParameter))]
public abstract class ModelProperty
{
    public string Name { get; set; }
    public string GroupName { get; set; }
}

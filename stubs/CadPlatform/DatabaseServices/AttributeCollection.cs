// Stand-in for the CAD platform's data-model API: the attributes of a block reference.
namespace Autodesk.AutoCAD.DatabaseServices
{
    public class AttributeCollection : System.Collections.Generic.List<ObjectId>
    {
        public ObjectId AppendAttribute(AttributeReference attribute)
        {
            Add(attribute.ObjectId);
            return attribute.ObjectId;
        }
    }
}

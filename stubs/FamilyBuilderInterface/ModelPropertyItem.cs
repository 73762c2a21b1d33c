// Stand-in for the family builder's interface library: ModelPropertyItem, one entry of a part's property list: the key it is known by and the property.
public class ModelPropertyItem
{
    public string Name { get; set; }
    public ModelProperty ModelProperty { get; set; }
}

// Stand-in for the family builder's interface library: ModelPropertyString, a part property holding a string.
public class ModelPropertyString : ModelProperty
{
    public string Value { get; set; }
}

// Stand-in for the family builder's interface library: ModelPropertyBool, a part property holding a bool.
public class ModelPropertyBool : ModelProperty
{
    public bool Value { get; set; }
}

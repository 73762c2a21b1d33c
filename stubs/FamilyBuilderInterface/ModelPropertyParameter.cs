// Stand-in for the family builder's interface library: ModelPropertyParameter, a part property holding a Parameter.
public class ModelPropertyParameter : ModelProperty
{
    public Parameter Value { get; set; }
}

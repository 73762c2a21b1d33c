// Stand-in for the family builder's interface library: ModelPropertyDouble, a part property holding a double.
public class ModelPropertyDouble : ModelProperty
{
    public double Value { get; set; }
}

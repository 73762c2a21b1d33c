// Stand-in for the family builder's interface library: ModelPropertyInt, a part property holding a int.
public class ModelPropertyInt : ModelProperty
{
    public int Value { get; set; }
}

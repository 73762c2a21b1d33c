// Stand-in for the family builder's interface library: ModelPropertyCollection, a part's properties.
using System.Collections.Generic;

public class ModelPropertyCollection : List<ModelPropertyItem>
{
}

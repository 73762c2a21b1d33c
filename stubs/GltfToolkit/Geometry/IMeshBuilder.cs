// Stand-in for the glTF toolkit library: IMeshBuilder, a mesh under construction.
using System.Collections.Generic;

namespace SharpGLTF.Geometry
{
    public interface IMeshBuilder<TMaterial>
    {
        string Name { get; set; }

        IReadOnlyCollection<IPrimitiveReader<TMaterial>> Primitives { get; }
    }
}

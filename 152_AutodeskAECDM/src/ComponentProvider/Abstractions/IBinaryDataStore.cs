using System.Collections.Generic;

namespace Autodesk.AECDM.ComponentProvider.Abstractions;

/// <summary>
/// An abstraction that allows abstracting binary data
/// store from component and entity composers in the obj generation
/// case. Since GLB files store binary data separately from simple components,
/// we need to abstract this away for composers and associated elements.
/// </summary>
public interface IBinaryDataStore
{
    /// <summary>
    /// A method to store bytes in the underlying Buffer of data
    /// in the current batch registered for storage.
    /// </summary>
    /// <param name="data"></param>
    /// <returns></returns>
    public BinaryReference StoreBytes(IReadOnlyList<byte> data, string alternateHashOrNull);
}

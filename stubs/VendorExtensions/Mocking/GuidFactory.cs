// Stand-in for the vendor's helper library: GuidFactory, new random GUIDs.
using System;

namespace Autodesk.Extensions.Mocking
{
    public class GuidFactory : IGuid
    {
        public Guid NewGuid() => Guid.NewGuid();
    }
}

// Stand-in for the vendor's helper library: IGuid, new GUIDs behind an interface so tests can set them.
using System;

namespace Autodesk.Extensions.Mocking
{
    public interface IGuid
    {
        Guid NewGuid();
    }
}

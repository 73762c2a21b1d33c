// Stand-in for the vendor's helper library: ITime, the clock behind an interface so tests can set it.
using System;

namespace Autodesk.Extensions.Mocking
{
    public interface ITime
    {
        DateTime UtcNow { get; }
    }
}

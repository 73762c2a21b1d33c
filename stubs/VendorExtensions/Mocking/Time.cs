// Stand-in for the vendor's helper library: Time, the system clock.
using System;

namespace Autodesk.Extensions.Mocking
{
    public class Time : ITime
    {
        public DateTime UtcNow => DateTime.UtcNow;
    }
}

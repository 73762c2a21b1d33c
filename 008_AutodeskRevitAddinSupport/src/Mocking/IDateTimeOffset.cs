/*
 * Exposes the current UTC time so a clock can be substituted in tests.
 */
using System;

namespace Autodesk.Revit.Addin.Support.Mocking
{
    public interface IDateTimeOffset
    {
        DateTimeOffset UtcNow { get; }
    }
}

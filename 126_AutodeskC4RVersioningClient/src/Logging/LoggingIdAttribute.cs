/*
 * Attribute carrying a string value for enum members, used when naming log events.
 */
namespace Autodesk.C4R.Versioning.Client.Logging
{
    using Extensions;

    public class LoggingIdAttribute : EnumStringValueAttribute
    {
        public LoggingIdAttribute(string value) : base(value) { }
    }
}

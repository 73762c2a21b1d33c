// Stand-in for the vendor's logging extensions: ConciseLogFormatterFactory, makes ConciseLogFormatter.
namespace Autodesk.Serilog.Extensions
{
    public class ConciseLogFormatterFactory : IConciseLogFormatterFactory
    {
        public IConciseLogFormatter Create() => new ConciseLogFormatter();
    }
}

// Stand-in for the vendor's logging extensions: IConciseLogFormatterFactory, makes concise formatters.
namespace Autodesk.Serilog.Extensions
{
    public interface IConciseLogFormatterFactory
    {
        IConciseLogFormatter Create();
    }
}

// Stands in for the STEP toolkit's base of simple, defined and enumeration values.
namespace EbInstanceModel
{
    public abstract class BaseType : P21Base
    {
    }
}

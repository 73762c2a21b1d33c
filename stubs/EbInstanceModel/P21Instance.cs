// Stands in for the STEP toolkit's record (entity instance) base: an instance with its number.
namespace EbInstanceModel
{
    public abstract class P21Instance : P21Base
    {
        /// <summary>Entity instance number, written as "#EIN".</summary>
        public uint EIN { get; set; }
    }
}

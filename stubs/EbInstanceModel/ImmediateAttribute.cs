// Stands in for the STEP toolkit's marker of an explicit (written) attribute.
using System;

namespace EbInstanceModel
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class ImmediateAttribute : Attribute
    {
    }
}

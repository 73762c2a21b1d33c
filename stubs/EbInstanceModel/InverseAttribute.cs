// Stands in for the STEP toolkit's marker of an inverse attribute (not written, not read).
using System;

namespace EbInstanceModel
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class InverseAttribute : Attribute
    {
        public InverseAttribute()
        {
        }

        public InverseAttribute(string forAttribute)
        {
        }
    }
}

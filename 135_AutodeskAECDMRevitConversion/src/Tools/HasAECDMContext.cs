using System;

namespace Autodesk.AECDM.RevitConversion
{
    /// <summary>
    /// Base of everything that converts within one conversion context.
    /// </summary>
    public abstract class HasAECDMContext
    {
        protected HasAECDMContext(AECDMContext context)
        {
            Context = context ?? throw new ArgumentNullException(nameof(context));
        }

        public AECDMContext Context { get; }
    }
}

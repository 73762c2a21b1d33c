using System;

namespace Autodesk.Revit
{
    internal partial class WeakPointerHolder
    {
        // True while the weak pointer still reaches its native object
        internal unsafe bool isValid()
        {
            bool result = m_weakPtr != null && global::Module1.ProxyLink_get((global::ProxyLink*)m_weakPtr) != null;
            GC.KeepAlive(this);
            return result;
        }

        // The native object, or an InvalidObjectExceptionProxy when it is gone
        internal unsafe global::ColumnAttachment* getValidPtr()
        {
            global::Module1.validateManagedInstance(m_weakPtr);
            global::ColumnAttachment* result = (global::ColumnAttachment*)global::Module1.ProxyLink_get((global::ProxyLink*)m_weakPtr);
            global::Module1.validateNativeInstance(result);
            GC.KeepAlive(this);
            return result;
        }
    }
}

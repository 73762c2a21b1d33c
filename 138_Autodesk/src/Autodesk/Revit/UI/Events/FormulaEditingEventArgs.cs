/*
 * Holds a FormulaEditingEventArgsProxy cast from the constructor argument; other object types
 * leave the field null.
 */
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Proxy.UI.Events;

namespace Autodesk.Revit.UI.Events
{
    public class FormulaEditingEventArgs : RevitAPISingleEventArgs
    {
        internal FormulaEditingEventArgsProxy m_proxy;

        internal FormulaEditingEventArgs(object proxy)
        {
            m_proxy = proxy as FormulaEditingEventArgsProxy;
        }
    }
}

/*
 * COM exception whose HRESULT is ASErrorCodes.CancelRuleCode, narrowed to int under checked.
 */
using System.Runtime.InteropServices;

namespace ASBaseLibrary
{
    public class CancelRuleException : COMException
    {
        public CancelRuleException() : base("", checked((int)ASErrorCodes.CancelRuleCode)) { }
        public CancelRuleException(string message) : base(message, checked((int)ASErrorCodes.CancelRuleCode)) { }
    }
}

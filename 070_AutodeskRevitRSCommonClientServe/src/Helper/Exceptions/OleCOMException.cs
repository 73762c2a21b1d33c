using System.Runtime.InteropServices;

namespace Autodesk.Revit.RS.Common.ClientServer.Helper.Exceptions
{
    /// <summary>
    /// OleCOMException warp extended COM exception that hold information of OLE entry in it.
    /// OleCOMException could be safely serialized, since they are strongly typed exception and will not be lost in network.
    /// All Ole error codes are directly mapped to DataStorageException;
    /// New OleCOMException type could be available
    /// </summary>
    public class OleCOMException : COMException
    {
        public string Name = string.Empty;
        public OleCOMException(string name, COMException comException)
            : base(comException.Message, comException)
        {
            this.Name = name;
        }

        public OleCOMException(string name, string message, COMException comException)
            : base(message + " : " + comException.Message, comException)
        {
            this.Name = name;
        }

        /// <summary>
        /// The error code comes from the wrapped COMException, since base construction does not
        /// carry the inner HRESULT; callers compare against it.
        /// </summary>
        public override int ErrorCode
        {
            get
            {
                return ((COMException)InnerException).ErrorCode;
            }
        }

        public override string Message
        {
            get
            {
                // The name of the OLE entry and the inner error code are appended, so the text
                // differs from base.Message.
                return string.Format("{0} ; Name : {1}; Error Code : {2}", base.Message, this.Name, this.ErrorCode);
            }
        }

    }
}

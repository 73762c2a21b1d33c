// Stand-in for the cloud model storage client: EditingPermissionNotFoundException.
using System;

namespace DataStorageClient.Exceptions
{
    public class EditingPermissionNotFoundException : Exception
    {
        public EditingPermissionNotFoundException() { }

        public EditingPermissionNotFoundException(string message) : base(message) { }

        public EditingPermissionNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }
}

// Stand-in for the cloud model storage client: CentralModelVersionArchivedException.
using System;

namespace DataStorageClient.Exceptions
{
    public class CentralModelVersionArchivedException : Exception
    {
        public CentralModelVersionArchivedException() { }

        public CentralModelVersionArchivedException(string message) : base(message) { }

        public CentralModelVersionArchivedException(string message, Exception innerException) : base(message, innerException) { }
    }
}

// Stand-in for the central-model server's storage services: GUIDValue, a GUID as the server passes it.
using System;

namespace DataStorageServices
{
    public class GUIDValue
    {
        public GUIDValue(Guid value)
        {
            Value = value;
        }

        public Guid Value { get; }
    }
}

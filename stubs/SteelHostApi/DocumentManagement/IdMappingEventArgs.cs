// Stand-in for the steel host's document API: the copied objects' ids mapped to the pasted ones, raised on paste.
using System;
using System.Collections.Generic;

namespace Autodesk.AdvanceSteel.DocumentManagement
{
    public class IdMappingEventArgs : EventArgs
    {
        public Dictionary<Guid, Guid> UidMapping { get; } = new Dictionary<Guid, Guid>();
    }
}

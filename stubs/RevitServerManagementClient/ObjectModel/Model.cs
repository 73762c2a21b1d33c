// Stand-in for the older model-management server's client: Model, a model and who changed it last.
using System;
using Autodesk.Bcg;

namespace Autodesk.RevitServer.Management.Client.ObjectModel
{
    public class Model : RestServiceResponse
    {
        public Guid Id { get; set; }

        public DateTime LastTimeModified { get; set; }

        public string LastUserEdited { get; set; }
    }
}

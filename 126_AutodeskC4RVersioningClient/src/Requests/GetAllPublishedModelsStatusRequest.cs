/*
 * Request naming the project whose published models' status is wanted.
 */
namespace Autodesk.C4R.Versioning.Client.Requests
{
    using System;

    public class GetAllPublishedModelsStatusRequest : BaseRequest
    {
        public Guid ProjectId { get; set; }
    }
}

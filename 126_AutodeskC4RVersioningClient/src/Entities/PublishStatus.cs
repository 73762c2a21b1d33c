/*
 * Two-valued flag telling whether something is published or not.
 */
namespace Autodesk.C4R.Versioning.Client.Entities
{
    public enum PublishStatus
    {
        Published,
        NotPublished
    }
}

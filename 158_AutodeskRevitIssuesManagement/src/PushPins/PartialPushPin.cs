/*
 * Push pin for a 2D view. It requires a raw issue with viewable data, a non-blank model URN, and
 * an Is3D flag that is present and false. The data must also pass IsValidPartialPin. It keeps only
 * the model URN beyond what PushPin stores.
 */
using Autodesk.Extensions;

namespace Autodesk.Revit.Issues.Management.PushPins
{
    public class PartialPushPin : PushPin, IPartialPushPin
    {
        public PartialPushPin(PushPinData data) : base(data)
        {
            Check.IsNotNull(data, nameof(data));
            Check.IsNotNull(data.RawIssue, nameof(data));
            Check.IsNotNull(data.RawIssue.ViewableData, nameof(data));
            Check.IsNotNullOrWhitespace(data.RawIssue.ModelUrn, nameof(data));
            Check.IsNotNull(data.RawIssue.ViewableData.Is3D, nameof(data));
            Check.IsFalse(data.RawIssue.ViewableData.Is3D.Value, nameof(data));
            Check.IsTrue(data.IsValidPartialPin(), nameof(data));

            ModelUrn = data.RawIssue.ModelUrn;
        }

        public string ModelUrn { get; }
    }
}

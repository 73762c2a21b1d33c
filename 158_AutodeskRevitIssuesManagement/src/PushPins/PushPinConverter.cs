/*
 * Turns a JSON string into one of three pin kinds: it deserializes into PushPinData, then tries
 * the full perspective, full orthographic and partial checks in that order.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Autodesk.Revit.Issues.Management.Extensions;

namespace Autodesk.Revit.Issues.Management.PushPins
{
    /// <summary>
    /// Provides the ability to convert JSON strings into <see cref="IPushPin"/>.
    /// </summary>
    public class PushPinConverter : IPushPinConverter
    {
        /// <inheritdoc />
        public bool TryCreatePushPinFromJson(string pushPinJson, [NotNullWhen(true)] out IPushPin pushPin)
        {
            PushPinData pushPinData;

            try
            {
                // A parse exception and a null result both end in false with a null pin, so
                // malformed input never throws to the caller.
                pushPinData = pushPinJson.ParseJson<PushPinData>();

                if (pushPinData == null)
                {
                    pushPin = null;
                    return false;
                }
            }
            catch (Exception)
            {
                pushPin = null;
                return false;
            }

            // Order matters here: data that passes a full check is never built as a partial pin,
            // even when it also meets the partial rules.
            if (pushPinData.IsValidFullPerspectivePin())
            {
                pushPin = new FullPerspectivePushPin(pushPinData);
                return true;
            }

            if (pushPinData.IsValidFullOrthographicPin())
            {
                pushPin = new FullOrthographicPushPin(pushPinData);
                return true;
            }

            if (pushPinData.IsValidPartialPin())
            {
                pushPin = new PartialPushPin(pushPinData);
                return true;
            }

            // For example, IsOrthographic false with no FieldOfView and no 2D raw issue fails all
            // three checks and ends up here.
            pushPin = null;
            return false;
        }
    }
}

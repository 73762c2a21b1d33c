/*
 * Validates push pin data read from JSON, draws the stored pins on the active Revit view, and
 * defines how pins are compared and frozen for drawing. The extension methods sort a PushPinData
 * into a full perspective, full orthographic or partial shape, and each path ends in the shared
 * Guid and color check. PushPinDrawingCoordinator takes a snapshot of visible pins from the pin
 * coordinator, converts it for the view and hands it to the drawer. It then reports whether
 * anything was drawn through the host object, when one is available. PushPinEqualityComparer
 * treats pins as equal by Guid alone, and PushPinToDrawOnView pairs a pin's Guid and color with a
 * position on the view.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Autodesk.Extensions;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.Issues.Management.Browsing;
using Autodesk.Revit.Issues.Management.Helpers;

namespace Autodesk.Revit.Issues.Management.PushPins
{
    /// <summary>
    /// Plain property bag that the converter deserializes JSON into; nothing is checked on
    /// assignment, so every rule lives in the validation extensions below.
    /// </summary>
    public class PushPinData : IPushPinData
    {
        public string Identifier { get; set; }

        public string ExternalId { get; set; }

        /// <summary>
        /// Full pins need Location, Eye, Target, Up and WorldUpVector, each holding two or three
        /// coordinates.
        /// </summary>
        public double[] Location { get; set; }

        public double[] Eye { get; set; }

        public double[] Target { get; set; }

        public double[] Up { get; set; }

        /// <summary>
        /// A null value keeps the pin from passing either full check; true or false then selects
        /// the orthographic or the perspective check.
        /// </summary>
        public bool? IsOrthographic { get; set; }

        public double? FieldOfView { get; set; }

        public double[] WorldUpVector { get; set; }

        public double? OrthographicHeight { get; set; }

        public string Color { get; set; }

        /// <summary>
        /// Partial pins are judged through this object: they need a viewable that reports Is3D as
        /// false and a model URN.
        /// </summary>
        public RawIssueData RawIssue { get; set; }
    }
    public static class PushPinDataExtensions
    {
        /// <summary>
        /// True only for a full pin whose IsOrthographic is false and whose FieldOfView is set;
        /// OrthographicHeight is ignored here.
        /// </summary>
        public static bool IsValidFullPerspectivePin(this IPushPinData data)
        {
            Check.IsNotNull(data, nameof(data));

            if (!IsValidFullPin(data))
            {
                return false;
            }

            // Reading Value cannot fail here because IsValidFullPin has already rejected a null
            // IsOrthographic.
            if (data.IsOrthographic.Value)
            {
                return false;
            }

            if (!data.FieldOfView.HasValue)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Mirror of the perspective check: IsOrthographic must be true and OrthographicHeight set,
        /// while FieldOfView is ignored; since both checks read the same flag, no pin passes both.
        /// </summary>
        public static bool IsValidFullOrthographicPin(this IPushPinData data)
        {
            Check.IsNotNull(data, nameof(data));

            if (!IsValidFullPin(data))
            {
                return false;
            }

            if (!data.IsOrthographic.Value)
            {
                return false;
            }

            if (!data.OrthographicHeight.HasValue)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Checks the camera fields that both full kinds share, then applies the shared identity
        /// and color rules.
        /// </summary>
        private static bool IsValidFullPin(this IPushPinData data)
        {
            Check.IsNotNull(data, nameof(data));

            if (data.Eye is null ||
                !data.IsOrthographic.HasValue ||
                data.Location is null ||
                data.Target is null ||
                data.Up is null ||
                data.WorldUpVector is null)
            {
                return false;
            }

            // The && operator binds tighter than ||, so each line rejects a length other than 2 or
            // 3; an Eye of length 4, or an empty Location, fails the whole pin.
            if (data.Eye.Length != 2 && data.Eye.Length != 3 ||
                data.Location.Length != 2 && data.Location.Length != 3 ||
                data.Target.Length != 2 && data.Target.Length != 3 ||
                data.Up.Length != 2 && data.Up.Length != 3 ||
                data.WorldUpVector.Length != 2 && data.WorldUpVector.Length != 3)
            {
                return false;
            }

            return IsValidShared(data);
        }

        /// <summary>
        /// The camera fields are not examined here; a null Is3D is rejected just like a true one.
        /// </summary>
        public static bool IsValidPartialPin(this IPushPinData data)
        {
            Check.IsNotNull(data, nameof(data));

            // The null-conditional chain turns a missing RawIssue or ViewableData into null, so
            // the Value access on the right runs only when Is3D exists.
            if (data.RawIssue?.ViewableData?.Is3D is null || data.RawIssue.ViewableData.Is3D.Value)
            {
                return false;
            }

            if (data.RawIssue?.ModelUrn is null)
            {
                return false;
            }

            return IsValidShared(data);
        }

        private static bool IsValidShared(this IPushPinData data)
        {
            Check.IsNotNull(data, nameof(data));

            // The identifier must parse as a Guid, and the color must be a string that
            // ColorTranslator.FromHtml accepts; parse failures surface as ArgumentException or FormatException.
            if (data.Color is null || data.Identifier is null || !Guid.TryParse(data.Identifier, CultureInfo.InvariantCulture, out _))
            {
                return false;
            }

            // Only whether parsing succeeds matters; the resulting Color is discarded, and any
            // exception other than these two propagates to the caller.
            try
            {
                ColorTranslator.FromHtml(data.Color);
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (FormatException)
            {
                return false;
            }

            return true;
        }
    }
    /// <summary>
    /// Provides the ability to hide/clear the currently shown Push Pins.
    /// </summary>
    public class PushPinDrawingCoordinator : IPushPinDrawingCoordinator
    {
        private readonly IPushPinCoordinator _pushPinCoordinator;
        private readonly IPushPinDrawer _pushPinDrawer;
        private readonly ICustomViewManager _customViewManager;
        private readonly IVisibleToDrawablePushPinConverter _visibleToDrawablePushPinConverter;
        private readonly IIssuesHostObjectAccessor _issuesHostObjectAccessor;

        /// <summary>
        /// Initializes a new instance of the <see cref="PushPinDrawingCoordinator"/> class.
        /// </summary>
        /// <param name="pushPinCoordinator">Retreives the Push Pin data.</param>
        /// <param name="pushPinDrawer">Draws the Push Pins.</param>
        /// <param name="customViewManager">Retreives the name of the custom issues View.</param>
        /// <param name="visibleToDrawablePushPinConverter">Converts the Visible PushPins to Drawable ones.</param>
        /// <param name="issuesHostObjectAccessor">Provides access to Host Objects in the Issue Management experience.</param>
        public PushPinDrawingCoordinator(
            IPushPinCoordinator pushPinCoordinator,
            IPushPinDrawer pushPinDrawer,
            ICustomViewManager customViewManager,
            IVisibleToDrawablePushPinConverter visibleToDrawablePushPinConverter,
            IIssuesHostObjectAccessor issuesHostObjectAccessor)
        {
            Check.IsNotNull(pushPinCoordinator, nameof(pushPinCoordinator));
            Check.IsNotNull(pushPinDrawer, nameof(pushPinDrawer));
            Check.IsNotNull(customViewManager, nameof(customViewManager));
            Check.IsNotNull(visibleToDrawablePushPinConverter, nameof(visibleToDrawablePushPinConverter));
            Check.IsNotNull(issuesHostObjectAccessor, nameof(issuesHostObjectAccessor));

            _pushPinCoordinator = pushPinCoordinator;
            _pushPinDrawer = pushPinDrawer;
            _customViewManager = customViewManager;
            _visibleToDrawablePushPinConverter = visibleToDrawablePushPinConverter;
            _issuesHostObjectAccessor = issuesHostObjectAccessor;
        }

        /// <inheritdoc/>
        public void DrawPushPinsOnActiveView(IDocument document)
        {
            Check.IsNotNull(document, nameof(document));

            IView view = document.ActiveView;

            // With no active view, or a view Revit reports as no longer valid, nothing is drawn
            // and no completion event is raised.
            if (view is null or { IsValidObject: false })
            {
                return;
            }

            // The custom issues view, recognized only by its name, shows every 3D pin whatever
            // view it belongs to; any other view gets only the pins tied to it.
            VisiblePushPinsSnapshot pushPinsSnapshot = view.Name == _customViewManager.GetCustomIssuesViewName(document) ?
                _pushPinCoordinator.GetAllVisible3DPushPins() :
                _pushPinCoordinator.GetVisiblePushPinsForView(view);
            // The converted set is both drawn and inspected below for the two completion flags.
            DrawablePushPinsSnapshot drawablePushPins = _visibleToDrawablePushPinConverter.Convert(view, pushPinsSnapshot);
            _pushPinDrawer.Draw(document, drawablePushPins);

            bool pushPinsDrawn = drawablePushPins.DrawablePushPins.Any();

            // Loading counts as complete when no drawn pin is inaccurate, so an empty set gives
            // pushPinsDrawn false but loadingComplete true.
            bool loadingComplete = !drawablePushPins.DrawablePushPins.Any(x => !x.IsAccurate);

            // Raising the event is optional: when there is no host object, or it cannot raise the
            // event, the pins are still drawn and nothing is reported.
            if (_issuesHostObjectAccessor.TryGetPushPins(out IPushPinModificationHostObject pushPins) && pushPins.CanRaisePushPinDrawingCompleted)
            {
                pushPins.RaisePushPinDrawingCompleted(pushPinsDrawn, loadingComplete);
            }
        }

        /// <inheritdoc/>
        public void ClearPushPins(IDocument document)
        {
            Check.IsNotNull(document, nameof(document));

            _pushPinDrawer.Reset(document);

            // After a reset the host is always told that nothing is drawn and loading is not
            // complete, whatever was on screen before.
            if (_issuesHostObjectAccessor.TryGetPushPins(out IPushPinModificationHostObject pushPins) && pushPins.CanRaisePushPinDrawingCompleted)
            {
                pushPins.RaisePushPinDrawingCompleted(false, false);
            }
        }
    }
    /// <summary>
    /// Identity is the Guid alone, so two pins with the same Guid are equal even when their colors
    /// or positions differ.
    /// </summary>
    public class PushPinEqualityComparer : IEqualityComparer<IPushPin>
    {
        public bool Equals(IPushPin x, IPushPin y)
        {
            // Two nulls are equal through this reference check, while a single null is unequal
            // below.
            if (ReferenceEquals(x, y))
            {
                return true;
            }

            if (x == null || y == null)
            {
                return false;
            }

            return x.Guid == y.Guid;
        }

        /// <summary>
        /// Unlike Equals, this method rejects null with an exception.
        /// </summary>
        public int GetHashCode(IPushPin pushPin)
        {
            if (pushPin is null)
            {
                throw new ArgumentNullException(nameof(pushPin));
            }

            // Guid.Empty maps explicitly to 0 and any other Guid uses its own hash, so equal Guids
            // always give equal codes.
            int guidHashCode = pushPin.Guid == Guid.Empty ? 0 : pushPin.Guid.GetHashCode();
            return guidHashCode;
        }
    }
    /// <summary>
    /// Guid and Color are value types copied at construction, so later changes to the source pin do
    /// not show here.
    /// </summary>
    public class PushPinToDrawOnView : IPushPinToDrawOnView
    {
        /// <summary>
        /// isAccurate defaults to true; a false value makes DrawPushPinsOnActiveView report loading
        /// as incomplete.
        /// </summary>
        public PushPinToDrawOnView(IPushPin pushPin, IXYZ positionOnView, bool isAccurate = true)
        {
            Check.IsNotNull(pushPin, nameof(pushPin));
            Check.IsNotNull(positionOnView, nameof(positionOnView));

            Guid = pushPin.Guid;
            Color = pushPin.Color;
            PositionOnView = positionOnView;
            IsAccurate = isAccurate;
        }

        public Guid Guid { get; }

        public Color Color { get; }

        public IXYZ PositionOnView { get; }

        public bool IsAccurate { get; }
    }
}

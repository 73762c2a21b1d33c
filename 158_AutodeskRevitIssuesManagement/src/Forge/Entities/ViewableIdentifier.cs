/*
 * Identifies a viewable by guid, id and name plus a phase flag, and rejects null or blank text for
 * all three strings.
 */
using System;

namespace Autodesk.Revit.Issues.Management.Forge.Entities
{
    [Serializable]
    public class ViewableIdentifier
    {
        public ViewableIdentifier(string viewableGuid, string viewableId, string viewableName, bool isRevitPhase)
        {
            // Null arguments throw ArgumentNullException here; text that is only whitespace passes
            // these checks and then throws ArgumentException below, whose message is the parameter
            // name.
            ViewableGuid = viewableGuid ?? throw new ArgumentNullException(nameof(viewableGuid));
            ViewableId = viewableId ?? throw new ArgumentNullException(nameof(viewableId));
            ViewableName = viewableName ?? throw new ArgumentNullException(nameof(viewableName));
            IsRevitPhase = isRevitPhase;

            if (string.IsNullOrWhiteSpace(ViewableGuid))
            {
                throw new ArgumentException(nameof(viewableGuid));
            }

            if (string.IsNullOrWhiteSpace(ViewableId))
            {
                throw new ArgumentException(nameof(viewableId));
            }

            if (string.IsNullOrWhiteSpace(ViewableName))
            {
                throw new ArgumentException(nameof(viewableName));
            }
        }

        public string ViewableGuid { get; }
        public string ViewableId { get; }

        public string ViewableName { get; }


        /// <summary>
        /// The only settable property, so the phase flag can change after construction while the
        /// three strings cannot.
        /// </summary>
        public bool IsRevitPhase { get; set; }
    }
}

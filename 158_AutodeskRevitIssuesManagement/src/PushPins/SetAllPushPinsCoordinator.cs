/*
 * Replaces the whole set of known pushpins from JSON strings and gets them drawn. Full and partial
 * entries are parsed, deduplicated, handed to the pushpin coordinator and drawn once. Partial pins
 * then have their 2D positions requested for the project, and drawing is triggered again after
 * that request completes so newly available positions can be used. Entries that fail to parse are
 * dropped without error.
 */
using System;
using System.Collections.Generic;
using Autodesk.Extensions;
using Autodesk.Extensions.Collections;
using Autodesk.Revit.Issues.Management.Forge.Entities;

namespace Autodesk.Revit.Issues.Management.PushPins;

using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

public class SetAllPushPinsCoordinator : ISetAllPushPinsCoordinator
{
    private readonly IPushPin2DAccPositionProvider _pushPin2DAccPositionProvider;
    private readonly ILogger<SetAllPushPinsCoordinator> _logger;
    private readonly IPushPinConverter _pushPinConverter;
    private readonly IPushPinCoordinator _pushPinCoordinator;
    private readonly IDrawPushPinsSequencer _drawPushPinsSequencer;

    public SetAllPushPinsCoordinator(
        IPushPin2DAccPositionProvider pushPin2DAccPositionProvider,
        ILogger<SetAllPushPinsCoordinator> logger,
        IPushPinConverter pushPinConverter,
        IPushPinCoordinator pushPinCoordinator,
        IDrawPushPinsSequencer drawPushPinsSequencer)
    {
        Check.IsNotNull(pushPin2DAccPositionProvider, "pushPin2DAccPositionProvider");
        Check.IsNotNull(logger,"logger");
        Check.IsNotNull(pushPinConverter,"pushPinConverter");
        Check.IsNotNull(pushPinCoordinator,"pushPinCoordinator");
        Check.IsNotNull(drawPushPinsSequencer,"drawPushPinsSequencer");
        _pushPin2DAccPositionProvider = pushPin2DAccPositionProvider;
        _logger = logger;
        _pushPinConverter = pushPinConverter;
        _pushPinCoordinator = pushPinCoordinator;
        _drawPushPinsSequencer = drawPushPinsSequencer;
    }

    public async Task SetAllPushPinsAsync(
        Guid projectId,
        string[] fullPushPinDataArray,
        string[] partialPushPinDataArray)
    {
        Check.IsNotEqual(projectId, Guid.Empty, "projectId");
        Check.IsNotNull(fullPushPinDataArray, "fullPushPinDataArray");
        Check.IsNotNull(partialPushPinDataArray, "partialPushPinDataArray");

        var allPushPinData = ArrayExtensions.Concat(fullPushPinDataArray, partialPushPinDataArray);
        // With no input at all, the method returns before SetAllPushPins, so existing pins stay.
        // Input that only fails to parse still replaces them with an empty set.
        if (!allPushPinData.Any())
        {
            return;
        }

        // HashSet.Add ignores later entries the comparer deems equal. Because full entries are
        // concatenated first, the full entry is kept on such a duplicate.
        var parsedPushPins = new HashSet<IPushPin>(new PushPinEqualityComparer());
        foreach (var jsonPushPinData in allPushPinData)
        {
            if (_pushPinConverter.TryCreatePushPinFromJson(jsonPushPinData, out var newPushPin))
            {
                parsedPushPins.Add(newPushPin);
            }
        }

        _pushPinCoordinator.SetAllPushPins(parsedPushPins.ToList());
        // This first draw runs before any positions are requested, so pins that depend on them may
        // be skipped until the second trigger below.
        _drawPushPinsSequencer.TriggerPushPinDrawing();

        var partialPushPins = parsedPushPins.OfType<IPartialPushPin>().ToList();
        if (partialPushPins.Count == 0)
        {
            return;
        }

        List<Acc2DIssueItem> issueItems = partialPushPins.Select(p => new Acc2DIssueItem { IssueId = p.Guid, LineageUrn = p.ModelUrn }).ToList();
        await _pushPin2DAccPositionProvider.EnsureAllPositionsAreRequested(projectId, issueItems).ConfigureAwait(false);
        _drawPushPinsSequencer.TriggerPushPinDrawing();
    }
}

/*
 * Wraps a Revit Phase with the shared element behaviour and adds no members of its own.
 */
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.API.Wrappers.DB.Impl;

[ExcludeFromCodeCoverage]
public class PhaseAdapter(Phase instance) : ElementAdapterBase<Phase>(instance), IPhase;

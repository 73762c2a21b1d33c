using Autodesk.Revit.API.Wrappers.DB.ExtensibleStorage;

namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.Element" />
/// </summary>
public interface IElement : IRevitAdapter
{
    /// <summary>
    ///     Document returns the document of the element in which the element is located.
    /// </summary>
    IDocument Document { get; }

    /// <summary>
    ///     Returns the bounding box of the element in the active view of this document.
    /// </summary>
    IBoundingBoxXYZ get_BoundingBox(IView view);

    /// <summary>
    ///     System-assigned identifier of an element.
    /// </summary>
    IElementId Id { get; }

    /// <summary>
    ///     Determine if this element is valid.
    /// </summary>
    bool IsValidObject { get; }

    /// <summary>
    ///     Optional name assigned by the user.
    /// </summary>
    string Name { get; set; }

    /// <summary>
    ///     Returns the UniqueId string associated with the element.
    /// </summary>
    string UniqueId { get; }
    /// <summary>
    ///     Gets a single entity associated with the element based on a given schema.
    /// </summary>
    /// <param name="schema">
    ///     The schema. This parameter is used to define the entity to retrieve. 
    /// </param>
    /// <returns>
    ///     Returns the entity of the specified Schema.If there is no such entity found in the element, an invalid Entity will
    ///     be returned that has IsValid() return False. 
    /// </returns>
    IEntity GetEntity(ISchema schema);

    /// <summary>
    ///     Set a data storage to the at most one entity for its associated Schema.
    /// </summary>
    /// <param name="entity">
    ///     The entity. At most one entity is allowed to associate the element for any Schema. 
    /// </param>
    void SetEntity(IEntity entity);

    /// <summary>
    ///     Indicates if the element has phasesding. 
    /// </summary>
    /// <returns>
    ///     True if this element has phasing, false otherwise.
    /// </returns>
    bool HasPhases();

    /// <summary>
    ///     The id of the phase in which the element appeared.
    /// </summary>
    IElementId CreatedPhaseId { get; }
    /// <summary>
    ///     The phase in which the element was demolished.
    /// </summary>
    IElementId DemolishedPhaseId { get; }
}

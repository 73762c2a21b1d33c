namespace Autodesk.Revit.Issues.Management.ModelProvision;

/// <summary>
/// Validates that a captured (documentHash, viewUniqueId) pair still reflects the
/// current active document and view, to protect against shifting user context
/// during async issue creation workflows.
/// </summary>
public interface IDocumentViewContextValidator
{
    /// <summary>
    /// Synchronously checks whether the captured document hash and view unique ID
    /// still match the active document and view. Must be called on the main thread.
    /// </summary>
    /// <param name="capturedDocumentHash">The document hash captured at workflow start.</param>
    /// <param name="capturedViewUniqueId">The view unique ID captured at workflow start.</param>
    /// <returns>True if the captured values still match the active context; false otherwise.</returns>
    bool IsStillValid(int capturedDocumentHash, string capturedViewUniqueId);
}

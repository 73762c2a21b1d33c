using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.Issues.Management.ModelProvision;

public sealed record IssuesContext
{
    /// <summary>
    /// Gets the issue model properties when they are successfully loaded.
    /// Non-null when <see cref="IsReady"/> is true.
    /// </summary>
    public IssueModelProps? Model { get; init; }

    /// <summary>
    /// Gets the exception that occurred during context preparation, if any.
    /// Non-null when <see cref="HasError"/> is true.
    /// </summary>
    public Exception? Error { get; init; }

    /// <summary>
    /// Gets the document hash code that identifies the context's document.
    /// This hash is used to guard against context preparation races when switching between documents.
    /// Hash is not persisted and should not be used as a long-term identifier.
    /// </summary>
    public int DocumentHash { get; init; }

    /// <summary>
    /// Gets a value indicating whether the context is ready for issue operations.
    /// Returns <c>true</c> when <see cref="Model"/> is non-null (model data loaded successfully).
    /// </summary>
    [MemberNotNullWhen(true, nameof(Model))]
    [MemberNotNullWhen(false, nameof(Error))]
    public bool IsReady => Model != null;

    /// <summary>
    /// Gets a value indicating whether an error occurred during context preparation.
    /// Returns <c>true</c> when <see cref="Error"/> is non-null.
    /// </summary>
    [MemberNotNullWhen(true, nameof(Error))]
    [MemberNotNullWhen(false, nameof(Model))]
    public bool HasError => Error != null;

    /// <summary>
    /// Initializes a new instance of the <see cref="IssuesContext"/> record
    /// with either a ready model or an error.
    /// </summary>
    /// <param name="model">The issue model properties when loaded successfully, or <c>null</c> if an error occurred.</param>
    /// <param name="error">The exception when an error occurred, or <c>null</c> if the model loaded successfully.</param>
    /// <param name="documentHash">The document hash code that identifies the context's document.</param>
    private IssuesContext(IssueModelProps? model, Exception? error, int documentHash)
    {
        // Exactly one of model or error must be set, so IsReady and HasError are always opposites.
        if (model is null && error is null || model is not null && error is not null)
        {
            throw new ArgumentException($"Exactly one of {nameof(Model)} or {nameof(Error)} must be non-null.");
        }
        Model = model;
        Error = error;
        DocumentHash = documentHash;
    }

    /// <summary>
    /// Creates a ready <see cref="IssuesContext"/> with loaded model data.
    /// </summary>
    /// <param name="model">The successfully loaded issue model properties.</param>
    /// <param name="documentHash">The document hash code that identifies the context's document.</param>
    /// <returns>A new <see cref="IssuesContext"/> instance representing a ready state.</returns>
    public static IssuesContext CreateReady(IssueModelProps model, int documentHash)
    {
        return new IssuesContext(Ensure.IsNotNull(model, nameof(model)), null, documentHash);
    }

    /// <summary>
    /// Creates an error <see cref="IssuesContext"/> that captures the exception.
    /// </summary>
    /// <param name="error">The exception that occurred during context preparation.</param>
    /// <param name="documentHash">The document hash code that identifies the context's document.</param>
    /// <returns>A new <see cref="IssuesContext"/> instance representing an error state.</returns>
    public static IssuesContext CreateError(Exception error, int documentHash)
    {
        return new IssuesContext(null, Ensure.IsNotNull(error, nameof(error)), documentHash);
    }

    /// <summary>
    /// Determines whether the specified <see cref="IssuesContext"/> instance is equal to
    /// the current instance by comparing their key properties.
    /// </summary>
    /// <param name="other">The other <see cref="IssuesContext"/> instance to compare with.</param>
    /// <returns>True if the specified instance is equal to the current instance; otherwise, false.</returns>
    public bool Equals(IssuesContext? other)
    {
        if (ReferenceEquals(this, other))
        {
            return true;
        }

        if (other is null)
        {
            return false;
        }

        if (DocumentHash != other.DocumentHash)
        {
            return false;
        }

        if (!ReferenceEquals(Error, other.Error))
        {
            return false;
        }

        // Both models null means both hold the same error instance, already checked above.
        if (Model is null && other.Model is null)
        {
            return true;
        }

        if (Model is null || other.Model is null)
        {
            return false;
        }

        return Model.PermanentId == other.Model.PermanentId;
    }

    /// <summary>
    /// Returns the hash code for this instance based on the key properties
    /// that are used by <see cref="Equals(IssuesContext)"/>.
    /// </summary>
    public override int GetHashCode()
    {
        // Uses the same fields as Equals so equal contexts hash alike.
        return HashCode.Combine(Model?.PermanentId, Error, DocumentHash);
    }
}

using System.Diagnostics.CodeAnalysis;
using Autodesk.Extensions;
using Autodesk.Revit.API.Wrappers.DB;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.APIUI.Wrappers.Impl;
using Autodesk.Revit.APIUI.Wrappers.Extensions;
using System.Text;

namespace Autodesk.Revit.Addin.Support;

/// <summary>
/// A Revit command adapter which interfaces to the Revit API but invokes
/// a .net Core style command.
/// </summary>
/// <example>
/// This is an example of transaction management with the IMPLICIT transaction option:
/// <code>
/// public class CommandTest : Command&lt;TransactionMode.Implicit&gt;
/// {
///     protected override Result Execute(ITransactionHandler handler, string? previousState, StringBuilder stringBuilder, ILogger logger, CancellationToken cancellationToken)
///     {
///         if(cancellationToken.IsCancellationRequested)
///         {
///             return Result.Cancelled;
///         }
/// 
///         // The transaction has already been started, so we can directly
///         // interface with the Revit API calls. If you want the command
///         // object to explicitly start a transaction use Explicit instead.
///         using var logScope = logger.Scope($"Call to logger {1}",1);
///         var activeUi = GetApplicationAccessor().ActiveUIDocument;
///         // Do stuff.
///         
///         // Change the return type of the method to handle the
///         // elements, e.g. "ValueTupe&lt;Result,string,IDocument&gt;"
///         // if required and return the element
/// 
///         return Result.Succeeded;
///     }
/// }
/// 
/// [Transaction(TransactionMode.Manual)]
/// public class CommandEntryPoint : RevitCommandAdapter&lt;RevitApplicationAdapterForAutofac, CommandTest&gt;
/// {
///     protected override string CommandName { get; } = nameof(CommandTest);
/// }
/// </code>
/// This is an example of transaction management with the EXPLICIT transaction option:
/// <code>
/// public class CommandTest : Command&lt;TransactionMode.Explicit&gt;
/// {
///     protected override Result Execute(ITransactionHandler handler, string? previousState, StringBuilder stringBuilder, ILogger, CancellationToken cancellationToken)
///     {
///         if(cancellationToken.IsCancellationRequested)
///         {
///             return Result.Cancelled;
///         }
/// 
///         // The transaction has not been started, so we've to explicitly start a transaction
///
///         using var logScope = logger.Scope($"Call to logger {1}",1);
///         
///         var activeUi = GetApplicationAccessor().ActiveUIDocument;
///         
///         if(!handler.CanStart())
///         {
///             return Result.Failed;
///         }
///         using var transaction = new Transaction(activeUi.Document,"Revit easy command Transaction");
/// 
///         if(handler.ConfigureAndStart(transaction, (options) => options.WithClearAfterRollback()) == Autodesk.Revit.DB.TransactionStatus.Error)
///         {
///             return Result.Failed;
///         }
///     
///         try{
///         // Do stuff.
///         
///         // Change the return type of the method to handle the
///         // elements, e.g. "ValueTupe&lt;Result,string,IDocument&gt;" and return the element
///         // if required
///     
///         transaction.Commit();
///         return Result.Succeeded
///         }
///         catch
///         {
///             transaction.RollBack();
///             return Result.Failed;
///         }
///     }
/// }
/// 
/// [Transaction(TransactionMode.Manual)]
/// public class CommandEntryPoint : RevitCommandAdapter&lt;RevitApplicationAdapterForAutofac, CommandTest&gt;
/// {
///     protected override string CommandName { get; } = nameof(CommandTest);
/// }
/// </code>
/// </example>
/// <typeparam name="TApplicationType">The application adapter which you construct in your AddIn startup</typeparam>
/// <typeparam name="TCommand">The adapted command which does the work for Revit using .net Core conventions. The constructor of this command
/// can use Microsoft.Extensions.DependencyInjection constructor injection to get any services because it is
/// created with a scoped service provider</typeparam>
[ExcludeFromCodeCoverage]
public abstract class RevitCommandAdapter<TApplicationType, TCommand> : IExternalCommand
    where TApplicationType : IRevitApplication where TCommand : IRevitCommandAdapter
{

    /// <summary>
    /// The command name which you need to derive to identify this command implementation
    /// uniquely
    /// </summary>
    protected abstract string CommandName { get; }

    /// <summary>
    /// OUTSIDE API: Required method for IExternalCommand
    /// </summary>
    /// <param name="commandData">Handle to the command data</param>
    /// <param name="message">Result message</param>
    /// <param name="elements">Result elements</param>
    /// <returns>The result of command execution</returns>
    public Autodesk.Revit.UI.Result Execute(
        Autodesk.Revit.UI.ExternalCommandData commandData,
        ref string message,
        Autodesk.Revit.DB.ElementSet elements)
    {
        Check.IsNotNull(commandData, nameof(commandData));
        Check.IsNotNull(elements, nameof(elements));

        // This fails quietly when the owning application cannot be found, instead of throwing back
        // into Revit.
        if (commandData.Application.GetOurApplication<TApplicationType>() is not IRevitApplication application)
        {
            return UI.Result.Failed;
        }
        // Disposing the scoped object when this method ends also ends the command's DI scope.
        using var commandReference = application.CreateCommand<TCommand>(commandData);
        TCommand command = commandReference.Object;
        // On the first run the key is absent and previousCommandState stays null.
        commandData.JournalData.TryGetValue(CommandKey, out var previousCommandState);

        StringBuilder currentCommandState = new StringBuilder();
        List<IElement> elementsToReport = new List<IElement>();
        try
        {
            var (status, reportedMessage) = command.Execute(previousCommandState, currentCommandState, elementsToReport);
            // The message is passed back even when the command does not succeed.
            message = reportedMessage;
            // Elements are copied into Revit's set only when the command succeeds.
            if (status == Revit.APIUI.Wrappers.Result.Succeeded)
            {
                foreach (var element in elementsToReport)
                {
                    elements.Insert(element.ToRevit<Autodesk.Revit.DB.Element>());
                }
            }

            // If the command throws, the exception still reaches Revit, but the finally block runs
            // first.
            return status.ToRevit();
        }
        finally
        {
            // We always persist the current command state
            commandData.JournalData[CommandKey] = currentCommandState.ToString();
        }
    }

    /// <summary>
    /// Computes an unique command key from the command name
    /// </summary>
    protected string CommandKey => $"CommandJournal{this.CommandName}";

}

using System;
using System.Collections.Generic;
using Autodesk.EnergyModelGuide.Application.Constants;
using Autodesk.EnergyModelGuide.Application.Models;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.UI;
using AddInJournalClient;

namespace Autodesk.EnergyModelGuide.Application.Revit.Transactions;

/// <summary>
/// Runs queued model changes one at a time, each inside its own Revit transaction, and raises
/// started, committed or rolled back events by transaction name.
/// </summary>
public class RevitTransactionManager
{
    #region Properties

    /// <summary>
    /// gets or sets the transaction queue
    /// </summary>
    public Queue<RevitTransaction> TransactionQueue { get; }

    //Event Properties
    public Action<string> TransactionStarted { get; set; }

    public Action<string> TransactionCommited { get; set; }

    public Action<string> TransactionRolledBack { get; set; }

    public Action EnergyModelCreated { get; set; }

    public Action AnalyticalViewsCreated { get; set; }

    public UIApplication Application { get; set; }

    public Document Document { get; set; }

    /// <summary>
    /// gets or sets the List of current open documents - currently wrapped as a custome FPDocument class
    /// </summary>
    public List<FPDocument> Documents { get; set; }

    /// <summary>
    /// a private member to set whether we are currently running a transaction
    /// </summary>
    public bool IsTransactionRunning { get; private set; }
    #endregion

    // Logger
    static readonly JournalLogger _logger = new();
    /// <summary>
    /// Document and Application are not set here; they must be assigned before RunSingleTransaction
    /// runs, or the transaction cannot start.
    /// </summary>
    public RevitTransactionManager()
    {
        TransactionQueue = new Queue<RevitTransaction>();
    }

    /// <summary>
    /// adds a transaction to the transaction queue for the app instance
    /// </summary>
    /// <param name="transaction">a <see cref="RevitTransaction"/> object containing the transaction information</param>
    public void AddToTransactionQueue(RevitTransaction transaction)
    {
        TransactionQueue?.Enqueue(transaction);
    }

    /// <summary>
    /// runs the transaction on the queue
    /// </summary>
    public void RunSingleTransaction()
    {
        // Dequeue throws on an empty queue, so callers must check that an item is queued before
        // calling.
        var trans = TransactionQueue.Dequeue();

        JournalWriter.WriteAsyncEvent($"Transaction initiated - {trans.Name}", () =>
        {
            // The flag is set inside the journal callback, so it only reflects work actually
            // running, not work waiting in the queue.
            IsTransactionRunning = true;

            using (var transaction = new Transaction(Document, trans.Name))
            {
                var status = TransactionStatus.Uninitialized;
                try
                {
                    transaction.Start();
                    TransactionStarted?.Invoke(trans.Name);
                    // Any exception thrown by the delegate skips Commit and lands in the catch
                    // below, which rolls back the whole step.
                    trans.Delegate(Application);
                    if (transaction.Commit() == TransactionStatus.Committed)
                    {
                        TransactionCommited?.Invoke(trans.Name);
                    }
                }
                catch (Exception ex)
                {
                    //if the transaction has started, but not finished, roll it back
                    if (transaction.HasStarted() && !transaction.HasEnded())
                    {
                        // Rolling back only when started and not ended covers failures in both the
                        // delegate and Commit itself; calling RollBack on an ended transaction
                        // would throw.
                        transaction.RollBack();
                    }

                    // This event fires for any exception, even one thrown before Start succeeded,
                    // when nothing was rolled back.
                    TransactionRolledBack?.Invoke(trans.Name);

                    _logger.Exception(ex.Message);
                }
                finally
                {
                    // Status is read before the using block disposes the transaction, since
                    // disposal ends it.
                    status = transaction.GetStatus();
                }

                //After all transaction stuff is finished: do notification
                if (status == TransactionStatus.Committed)
                {
                    // Notifications fire only after a confirmed commit, so listeners never react
                    // to a rolled back change.
                    HandleNotifications(trans.Name);
                }
                else
                {
                    // something on transaction did not work ouput the transactionqueue
                    TransactionQueue.Clear();
                }
            }

            // If the journal callback lets an exception escape outside the try, this reset is
            // skipped and the flag stays true.
            IsTransactionRunning = false;
        });
    }

    /// <param name="name">name of the Transaction</param>
    void HandleNotifications(string name)
    {
        //check for common transactions and if they match run associated code
        if (name.CompareTo(Global.Transaction_CreateEam) == 0)
        {
            EnergyModelCreated?.Invoke();
        }
        else if (name.CompareTo(Global.Transaction_CreateAnalyticalView) == 0)
        {
            AnalyticalViewsCreated?.Invoke();
        }
    }

}
